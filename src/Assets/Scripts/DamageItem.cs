/*
 * Shows one row of a damage list. Init loads the hero's head, rank frame, level and stars from the
 * hero manager, and sets the bar to this hero's share of the maximum damage. It then shows the
 * damage number with thousands separators.
 */
using UnityEngine;

public class DamageItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
  public UITexture Head;
  public UISprite Jie;
  public UILabel Level;
  public Transform[] Stars;
  public UISlider Damage;
	public UILabel DamageNum;  // 伤害数量
  // Update is called once per frame
  void Update () {
	
	}
  public void Init(uint heroId, uint damageNum, uint MaxDamageNum) {
    HeroInfo heroInfo = UtilManager.GetHeroManager().GetHeroInfo(heroId);
    Head.mainTexture = ResourceManager.GetHeroHeadTexture(heroInfo.heroId.ToString(), false);
    Jie.spriteName = "color_" + heroInfo.jie;
    Level.text = heroInfo.level.ToString();
    for (int i = 0; i < Stars.Length; i++) {
      if (heroInfo.star <= i) {
        NGUITools.SetActive(Stars[i].gameObject, false);
      }
      else {   //处理2星，4星时的位置变化
        // For an even star count the visible stars are re-centred around 0: i = 0 goes to -10, 1
        // to 10, 2 to -30 and 3 to 30. Odd counts keep their prefab positions.
        if (heroInfo.star % 2 == 0) {
          Vector3 localPos = Stars[i].localPosition;
          float localPosX = 0;
          if (i % 2 == 0) {
            localPosX = (i / 2 + 1) * -20 + 10;
          }
          else {
            localPosX = (i / 2 + 1) * 20 - 10;
          }
          Stars[i].localPosition = new Vector3(localPosX,localPos.y,localPos.z);
        }
      }
    }
    // The float cast avoids integer division, so 250 of 1000 gives 0.25.
    Damage.value = damageNum / (float)MaxDamageNum;
    SetDamageNum(damageNum);
  }

	//-------------------------- 设置伤害数量 --------------------
	private void SetDamageNum(uint damageNum){
		string temp = damageNum.ToString();
		if(temp.Length > 3){
			// Commas are inserted from the right every three digits: "1234567" becomes "1234,567"
			// at i = 4, then "1,234,567" at i = 1.
			for (int i = temp.Length - 3; i > 0; i -= 3) {
				temp=temp.Insert(i, ",");
			}
		}
		DamageNum.text = temp;
	}
}
