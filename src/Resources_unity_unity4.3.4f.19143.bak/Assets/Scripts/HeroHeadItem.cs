/*
 * Fills one hero portrait with a frame chosen by advancement, the head texture, the level and the
 * stars. Each setHeroHead* variant stores the HeroInfo, hides the object on null and otherwise
 * draws the same base. They differ in the overlays: a death marker for challenges, a team marker
 * for formation, nothing extra for the arena, and name and description text with a boss icon and
 * mirroring for setHeroHead.
 */
using UnityEngine;

/// <summary>
/// 英雄头像上的状态
/// </summary>
public class HeroHeadItem : MonoBehaviour {
	public UISprite hero_color;
	public UISprite[] hero_star;
	public UITexture hero_head;
	public UILabel hero_lv;
	public UISprite hero_biandui;
	public UILabel hero_die;
	public UISprite bossIcon;
	
	/// <summary>
	/// Set only by setHeroHead_Biandui.
	/// </summary>
	public bool isInTeam;
	public HeroInfo heroinfo;

	/// <summary>
	/// Filled only by setHeroHead.
	/// </summary>
	internal string itemDetails;
	internal string itemName;
	
	/// <summary>
	/// Sprite names for shown and hidden stars.
	/// </summary>
	private string openStar="6";
	private string closeStar="7";

	void Start () {
	
	}

	/// <summary>
	/// 三场挑战用
	/// </summary>
	/// <param name="hi">Hi.</param>
	/// <param name="isDie">If set to <c>true</c> is die.</param>
	public void setHeroHead_ChallengeInfo(HeroInfo hi, bool isDie)
	{
		// The hero is stored before the null check, so a null call also clears it.
		heroinfo = hi;
		if(hi == null) {
			gameObject.SetActive(false);
			return ;
		}
		
		gameObject.SetActive (true);

		hero_biandui.gameObject.SetActive (false);
		if (isDie) {
			hero_head.color=Color.gray;
			hero_die.gameObject.SetActive(true);
		}else{
			hero_head.color=Color.white;
			hero_die.gameObject.SetActive(false);
		}
		// The frame sprite is the prefix with the advancement appended: jie 3 gives the prefix
		// followed by "3".
		hero_color.spriteName = UtilManager.color_HeadName + hi.jie;
		CHeroInfo hero = DataManager.GetHeroInfo (hi.heroId);
		hero_head.mainTexture = ResourceManager.GetHeroHeadTexture(hero.id.ToString(),false);
		
		hero_lv.text = hi.level.ToString();
		
		// Only the first hi.star sprites stay active. With star 3 and five sprites, indexes 0 to 2
		// show.
		for (int i = 0; i < hero_star.Length; i++) {
			if(i<hi.star)
			{
				hero_star[i].spriteName=openStar;
				hero_star[i].gameObject.SetActive(true);
			}else{
				hero_star[i].spriteName=closeStar;
				hero_star[i].gameObject.SetActive(false);
			}
		}
		
	}

	/// <summary>
	/// 编队界面用
	/// </summary>
	/// <param name="hi">Hi.</param>
	/// <param name="isBiandui">If set to <c>true</c> is biandui.</param>
	public void setHeroHead_Biandui(HeroInfo hi, bool isBiandui)
	{
		isInTeam = isBiandui;
		heroinfo = hi;
		if(hi == null) {
			gameObject.SetActive(false);
			return ;
		}

		gameObject.SetActive (true);
		
		hero_die.gameObject.SetActive (false);
		hero_color.spriteName = UtilManager.color_HeadName + hi.jie;
		CHeroInfo hero = DataManager.GetHeroInfo (hi.heroId);
		hero_head.mainTexture = ResourceManager.GetHeroHeadTexture(hero.id.ToString(),false);
		
		hero_lv.text = hi.level.ToString();
		
		for (int i = 0; i < hero_star.Length; i++) {
			if(i<hi.star)
			{
				hero_star[i].spriteName=openStar;
				hero_star[i].gameObject.SetActive(true);
			}else{
				hero_star[i].spriteName=closeStar;
				hero_star[i].gameObject.SetActive(false);
			}
		}

		// Heroes already in the team get a grey head and the team marker.
		if(isBiandui)
		{
			hero_head.color = Color.gray;
			hero_biandui.gameObject.SetActive(true);
		}		
		else
		{
			hero_head.color=Color.white;
			hero_biandui.gameObject.SetActive(false);
		}	
	}

	/// <summary>
	/// 英雄头像上的状态
	/// </summary>
	/// <param name="hi">Hi.</param>
	public void setHeroHead_Arena(HeroInfo hi)
	{
		heroinfo = hi;
		if(hi == null) {
			gameObject.SetActive(false);
			return ;
		}
		
		gameObject.SetActive (true);

		// The death and team markers are left as previous calls set them.
		hero_head.color=Color.white;
		hero_color.spriteName = UtilManager.color_HeadName + hi.jie;
		CHeroInfo hero = DataManager.GetHeroInfo (hi.heroId);
		hero_head.mainTexture = ResourceManager.GetHeroHeadTexture(hero.id.ToString(),false);
		
		hero_lv.text = hi.level.ToString();
		
		for (int i = 0; i < hero_star.Length; i++) {
			if(i<hi.star)
			{
				hero_star[i].spriteName=openStar;
				hero_star[i].gameObject.SetActive(true);
			}else{
				hero_star[i].spriteName=closeStar;
				hero_star[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 英雄头像上的状态
	/// </summary>
	/// <param name="hi">Hi.</param>
	public void setHeroHead(HeroInfo hi, bool isBoss = false, bool isFaceLeft = false)
	{
		heroinfo = hi;
		if(hi == null) {
			gameObject.SetActive(false);
			return ;
		}
		
		gameObject.SetActive (true);
		
		hero_die.gameObject.SetActive (false);
		hero_biandui.gameObject.SetActive (false);
		
		hero_head.color=Color.white;
		hero_color.spriteName = UtilManager.color_HeadName + hi.jie;
		CHeroInfo hero = DataManager.GetHeroInfo (hi.heroId);
		hero_head.mainTexture = ResourceManager.GetHeroHeadTexture(hero.id.ToString(),false);

		hero_lv.text = hi.level.ToString();
		
		for (int i = 0; i < hero_star.Length; i++) {
			if(i<hi.star)
			{
				hero_star[i].spriteName=openStar;
				hero_star[i].gameObject.SetActive(true);
			}else{
				hero_star[i].spriteName=closeStar;
				hero_star[i].gameObject.SetActive(false);
			}
		}		

		itemDetails = hero.desc;
		itemName = hero.name;
		// The suffix uses NGUI colour tags: jie 2 gives green +1, jie 4 to 5 blue +1 to +2, and
		// jie 7 to 9 purple +1 to +3. jie 0, 1, 3, 6 and anything above 9 get no suffix.
		if(hi.jie==2)
		{
			itemName+="[00ff00]"+"+1";
		}else if(hi.jie>3 && hi.jie<=5)
		{
			itemName+="[0000ff]"+"+"+(hi.jie-3);
		}
		else if(hi.jie>6 && hi.jie<=9)
		{
			itemName+="[D888E4]"+"+"+(hi.jie-6);
		}

		bossIcon.gameObject.SetActive (isBoss);

		// The rotation is only ever set here, so a later call with false keeps an earlier flip.
		if (isFaceLeft) {
			hero_head.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
		}
	}
}
