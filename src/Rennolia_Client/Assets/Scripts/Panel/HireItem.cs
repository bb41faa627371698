using UnityEngine;

public class HireItem : MonoBehaviour {
	public UITexture HeroImg;
	public UISprite HeroJie;
	public UILabel HeroLv;
	public UISprite Star;

	public UILabel PlayerName;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Init(uint HeroImgName,uint jie,uint heroLevel,uint star,string Name)
	{		
		//设置英雄头像
		HeroImg.mainTexture = ResourceManager.GetHeroHeadTexture(HeroImgName.ToString(), false);
		//设置英雄等阶

		HeroJie.spriteName = "color_" + jie;
		HeroLv.text = heroLevel.ToString();//等级
		Star.spriteName = "star";	   //星级暂时是默认的

		PlayerName.text = Name;
	}
}
