/*
 * Sets up one hero selection cell from jie, star, hero id and optional state text.
 */
using UnityEngine;

public class SelectItem : MonoBehaviour {

    public UISprite Jie;
    public UISprite Star;          //星级属性展示
    public UITexture SelectItem_Img;
    public UILabel State;             //状态
    public void Init(uint jie, uint star, uint heroId, string state = "")
    {
        // An empty state hides the State label, and nothing here shows it again, so a reused cell
        // stays hidden.
        if (string.IsNullOrEmpty(state))
        {
            NGUITools.SetActive(State.gameObject, false);
        }
        // jie and star become sprite names directly, e.g. jie 3 gives "color_3" and star 4 gives
        // "4".
        Jie.spriteName = "color_" + jie;
        Star.spriteName = star + "";
        SelectItem_Img.mainTexture = ResourceManager.GetHeroHeadTexture(heroId.ToString(), false);
        State.text = state;
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
