/*
 * Builds a hero cell on a settlement screen. It shows the level-up tips and a one-shot frame
 * animation when isLevelUp is set, fills the exp bar and labels the gain. It then spawns a
 * HeroHeadItem prefab scaled to 80%.
 */
using UnityEngine;

public class Sett_HeroItem : MonoBehaviour {

    private const string LevelUpID = "LevelUp";

    public UILabel ExpAddNum;
    public UISlider ExpSlider;
    public GameObject LevelUpTips;

    /// <summary>
    /// 初始化函数
    /// </summary>
    public void Init(HeroInfo info, uint ExpAdd, bool isLevelUp, string MaxLevelStr = "")
    {
        // On a level-up, MaxLevelStr is cleared before the label is chosen, so the label always
        // shows the EXP gain.
        if (isLevelUp)
        {
            MaxLevelStr = string.Empty;
        }
        NGUITools.SetActive(LevelUpTips, isLevelUp);
        if (isLevelUp)
        {
            // The animation key joins "LevelUp" with the hero id, so each hero's animation gets
            // its own key for Play.
            GameObject LevelUpAni = AnimationFrameManager.CreateAnimationSprite(LevelUpID + info.heroId, "other/LevelUp_a", transform, 0, 0, 1, 30);
            LevelUpAni.GetComponent<UIPanel>().depth = 10;
            AnimationFrameManager.Play(LevelUpID + info.heroId, AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 8);
        }
        // The bar fill is current exp over the second value of GetHeroExp for the hero's level,
        // e.g. 50 of 200 gives 0.25.
        ExpSlider.value = (float)info.exp / DataManager.GetHeroExp(info.level).second;
        if (string.IsNullOrEmpty(MaxLevelStr))
        {
            ExpAddNum.text = "EXP+" + ExpAdd;
        }
        else
        {
            ExpAddNum.text = MaxLevelStr;
        }
        
        string Headprefab = GamePath.S_PATH_UI + "HeroHeadItem";
        GameObject hero = ResourceManager.CreatePrefabToParent(Headprefab, transform, 0, 0, " ");
        hero.transform.localScale *= 0.8f;
        hero.GetComponent<HeroHeadItem>().setHeroHead(info, false, false);
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
