/*
 * Drives the equipment-detail popup for one slot of the hero held by HeroDetailPanel. setHeroEquip
 * finds the slot's equipment in the hero's rank table, fills the labels and stat rows with their
 * fumo bonuses, and turns a status code into the button caption. DealHeroEquip then branches on
 * that caption text: it sends an equip request, closes the popup, or opens the synthesis panel.
 * EquipToHeroRet applies a successful equip to the local data and refreshes the panels. The static
 * status helpers share equippos and isLevelOK with the instance code, and they write isLevelOK as
 * a side effect.
 */
using UnityEngine;

public class HeroDetail_Equip : MonoBehaviour {
	private string PREFAB_HEROTEXT = "HeroDetail_Text";

	public UILabel btn_lab;
	public UILabel lab_tips;
	public UILabel lab_content;
	public UILabel lab_count;
	public UILabel lab_name;

	public UITexture equip_icon;
	public UISprite equip_color;
	public UISprite btn;
	public UISprite btn_quit;
	public GameObject EquipList;
	public GameObject fumoList;
	public GameObject EquipHecheng;
	/// <summary>
	/// The status methods write this as a side effect, and setHeroEquip reads it right after
	/// calling GetHeroEquipStatus_Select.
	/// </summary>
	public static bool isLevelOK;
    public UISprite equip_shuxing_bg;

	private uint equipID;
	/// <summary>
	/// This is static because GetHeroEquipStatus_Select compares against it, so setHeroEquip must
	/// assign it before calling that method.
	/// </summary>
	public  static int equippos;
    private TweenScale CloseAnimation;

	/// <summary>
	/// Stat rows are laid out from (-130, 90), and each following row sits 20 lower (lengthY).
	/// </summary>
	private int strPosX = -130;
	private int strPosY = 90;
	private int lengthY = -20;

	
	public static HeroDetail_Equip instance_;

	/// <summary>
	/// These are the status codes returned by the helpers below, and setHeroEquip maps each one to
	/// a caption string.
	/// </summary>
	public static int EQUIP_EQUIP = 1;
	public static int EQUIP_HAVE = 2;
	public static int EQUIP_HAVEHECHENG = 3;
	public static int EQUIP_NO = 4;
	public static int EQUIP_NOSOURCE = 5;
	
	
	/// <summary>
	/// DealHeroEquip compares the captions, so HAVEHECHENG and NO, which share the same text, both
	/// lead to synthesis.
	/// </summary>
	public static string  EQUIP_STRING_EQUIP = "确定";
	public static string  EQUIP_STRING_HAVE = "装备";
	public static string  EQUIP_STRING_HAVEHECHENG = "合成公式";
	public static string  EQUIP_STRING_NO = "合成公式";
	public static string  EQUIP_STRING_NOSOURCE = "获得途径";

	// Use this for initialization
	void Start () {
		EquipHecheng.SetActive (false);
		instance_ = this;

		// Listeners are registered by the full transform path of each button.
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), Quit, 0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn.transform), DealHeroEquip, 0);

	}

	public void DealHeroEquip(CtrlEventAcceptor acceptor, int flag, object obj)
	{

		// The caption was chosen by setHeroEquip, so it stands for the status computed there.
		if (btn_lab.text == EQUIP_STRING_HAVE) {


			// The level check relies on lab_tips holding the green tip text, which setHeroEquip
			// writes only when isLevelOK is true; any other tip blocks equipping.
			if(lab_tips.text !="装备后会与该英雄绑定")
			{
				UtilManager.IsNullTips(null,"等级不足无法装备");
				return;
			}
			//装备
			
			BinaryStream bs = new BinaryStream((ushort)509);
			// The payload order is the equipment id, then the hero id, then the slot as a byte.
			bs.WriteUint(equipID);
			
			CEquipInfo  ceqi = DataManager.GetEquipInfo(equipID);
			UtilManager.Log("需要装备的装备名：" + ceqi.name);
			UtilManager.Log ("装备的位置：" + equippos);
			bs.WriteUint(HeroDetailPanel.instance_.heroinfo.heroId);
			bs.WriteByte((byte)equippos);
			GameCenter.instance_.network_.StreamToServer(bs);
		}
		else if (btn_lab.text == EQUIP_STRING_EQUIP){
			//quit
			Quit(null,0,null);
		}
		else if (btn_lab.text == EQUIP_STRING_HAVEHECHENG || btn_lab.text == EQUIP_STRING_NO || btn_lab.text == EQUIP_STRING_NOSOURCE){
			//合成
	
			OpenEquipHecheng();

			HeroDetail_Hecheng hdh = EquipHecheng.GetComponent<HeroDetail_Hecheng>();

			CHeroInfo hero_info =DataManager.GetHeroInfo(HeroDetailPanel.instance_.heroinfo.heroId);

			// The id taken from the hero's rank table for this slot is passed to the synthesis
			// panel.
			hdh.ClickEquipHecheng(null,(int)hero_info.jie[HeroDetailPanel.instance_.heroinfo.jie][equippos],null);
			
		}

		
	}

	/// <summary>
	/// Slides this panel with its own tween while activating the synthesis panel and playing it
	/// forward.
	/// </summary>
	private void OpenEquipHecheng(){
		TweenPosition tweenPosition = transform.GetComponent<TweenPosition> ();
		tweenPosition.gameObject.SetActive (true);
		tweenPosition.PlayForward ();
		EquipHecheng.SetActive (true);

		TweenPosition heccheng_tweenPosition = EquipHecheng.GetComponent<TweenPosition> ();
		heccheng_tweenPosition.PlayForward ();


	}
	public void CloseEquipHecheng(){
		TweenPosition tweenPosition = transform.GetComponent<TweenPosition> ();
		tweenPosition.gameObject.SetActive (true);
		tweenPosition.PlayReverse ();
		TweenPosition heccheng_tweenPosition = EquipHecheng.GetComponent<TweenPosition> ();
		heccheng_tweenPosition.PlayReverse ();
		// The synthesis panel is deactivated only after its reverse tween finishes.
		heccheng_tweenPosition.AddOnFinished (CloseHechengAnimationFinished);

	}
	void CloseHechengAnimationFinished()
	{
		EquipHecheng.SetActive (false);
		TweenPosition heccheng_tweenPosition = EquipHecheng.GetComponent<TweenPosition> ();
		// Unregisters the handler that CloseEquipHecheng added.
		heccheng_tweenPosition.RemoveOnFinished (new EventDelegate (CloseHechengAnimationFinished));
	}

	/// <summary>
	/// On a successful equip, one copy is removed from inventory, the equipment is recorded on the
	/// hero, the hero list and detail panels are refreshed, and the equip animations play.
	/// </summary>
	public void EquipToHeroRet()
	{
		UtilManager.IsNullTips(null,"装备成功！");

		PlayerManager pm = UtilManager.GetPlayerManager();
		pm.RemoveEquipList(equipID,1);

		// first = equipment id and fourth = slot, the same pair that setHeroEquip and the status
		// methods match on.
		FourthStr fs = new FourthStr();
		fs.first = equipID;
		fs.fourth = equippos;

		
		HeroDetailPanel.instance_.heroinfo.equips.Add(fs);
		
		
		HeroManager hm = UtilManager.GetHeroManager();
		hm.RefreshHeroList(HeroDetailPanel.instance_.heroinfo);
		

		// Quit only starts the close tween, so the refreshes below run at once, not after the
		// animation.
		Quit(null,0,null);
		
		HeroDetailPanel.instance_.setHeroDetail(HeroDetailPanel.instance_.heroinfo);
		HeroPanel.instance_.RefreshHeroList (null,HeroPanel.instance_.curShowHero,null);

		HeroDetailPanel.instance_.PlayEquipHeroAni ();
		HeroDetailPanel.instance_.PlayAddEquipAni (equippos);
		HeroDetailPanel.instance_.UpJieTipPlay ();

	}

	public void setHeroEquip(int equipPos){
		equippos = equipPos;
		CHeroInfo cei = DataManager.GetHeroInfo(HeroDetailPanel.instance_.heroinfo.heroId);
		// jie is indexed by the hero's current rank and then by the slot, which gives the
		// equipment id for this slot.
		uint equip_id = (uint)cei.jie[HeroDetailPanel.instance_.heroinfo.jie][equipPos];

		equipID = equip_id;

		CEquipInfo ceqi = DataManager.GetEquipInfo(equip_id);
		
		lab_name.text = ceqi.name;
		lab_count.text = GameCenter.instance_.playerMgr_.GetEquipCount(equip_id).ToString();
		
		equip_icon.mainTexture = ResourceManager.GetItemTexture(ceqi.iconId.ToString());
		equip_color.spriteName = UtilManager.color_EquipName + ceqi.pingzhi;
		// Set only when the hero wears this id in this slot; its second value drives the fumo
		// markers and bonuses below.
		FourthStr heroEquip = null;

        foreach (FourthStr fs in HeroDetailPanel.instance_.heroinfo.equips)
        {
            if (fs.first == equip_id && fs.fourth == equipPos)
            {
                heroEquip = fs;
                break;
            }
        }
		
		// Shows the first `second` children of fumoList: with second 2 and 5 children, children
		// 0-1 are shown and 2-4 hidden; none are shown if the equipment is not worn.
		int imax = 0;
		foreach(Transform child in fumoList.transform){
			if(heroEquip==null){
				child.gameObject.SetActive(false);
			}else{
				if((int)heroEquip.second>imax){
					child.gameObject.SetActive(true);
				}else{
					child.gameObject.SetActive(false);
				}
			}
			imax++;
		}
		// This call has to come before the isLevelOK check, because it sets that flag.
		int status = GetHeroEquipStatus_Select(equip_id);

		if (isLevelOK == true) {
			lab_tips.text = "装备后会与该英雄绑定";
			lab_tips.color = Color.green;
		}else {
			lab_tips.text =  "需求英雄等级："+ceqi.useLevel;
			lab_tips.color = Color.red;
		}
		
		if (status == EQUIP_HAVE){
			btn_lab.text = EQUIP_STRING_HAVE;
		}else if (status == EQUIP_HAVEHECHENG)
		{
			btn_lab.text = EQUIP_STRING_HAVEHECHENG;
		}
		else if (status == EQUIP_EQUIP)
		{
			// When the item is already equipped, the tip shows the level requirement instead of
			// the bind text.
			btn_lab.text = EQUIP_STRING_EQUIP;
			lab_tips.text = "需求英雄等级："+ceqi.useLevel;
		}
		else if (status == EQUIP_NO)
		{
			btn_lab.text = EQUIP_STRING_NO;
		}else if (status == EQUIP_NOSOURCE)
		{
			btn_lab.text = EQUIP_STRING_NOSOURCE;
		}

		string path_text = GamePath.S_PATH_UI + PREFAB_HEROTEXT ;
		int i = 0;
		string[] stateName = UtilManager.stateName ;
		
		// Each stat gets one row prefab whose labels are the stat name, its value and the fumo
		// bonus, in that order.
		for(int j=0;j<ceqi.addInfos.Count;j++){
			GameObject go_text = ResourceManager.CreatePrefabToParent(path_text,EquipList.transform,strPosX,strPosY + i * lengthY," ");
			UILabel[] lbs = go_text.GetComponentsInChildren<UILabel>();
			// Stat types are 1-based, so type 1 reads stateName[0].
			int k = (int)ceqi.addInfos[j].first - 1;
			lbs[0].text = stateName[k];
			lbs[1].text = ceqi.addInfos[j].second.ToString();
			// The value label's x is derived from the name length: 20 per character after the
			// first, plus 10, so a 4-character name gives 70.
			lbs[1].transform.localPosition = new Vector3((stateName[k].Length - 1) * 20 + 10,lbs[1].transform.localPosition.y,0);


			if(heroEquip==null){
				lbs[2].text = string.Empty;
			}else{
				// The returned array is aligned with addInfos by index, and an empty entry means
				// this stat has no bonus.
				string[] strs = FumoPanel.GetEquipFumo(ceqi,(ushort)heroEquip.second);
				if(strs[j]==string.Empty){
					lbs[2].text = string.Empty;
				}else{
					lbs[2].text = "+" + strs[j];
				}
				// The bonus is placed after the value label using the same 20-per-character rule.
				lbs[2].transform.localPosition = new Vector3(lbs[1].transform.localPosition.x + (lbs[1].text.Length - 1) * 20 + 10,lbs[2].transform.localPosition.y,0);
			}

			i ++ ;
		}
		
		lab_content.text = ceqi.desc;

		EquipShuxingBGAutoChange(ceqi.addInfos.Count);
	}

	/// <summary>
	///装备属性条数过多或过少时的背景自动变化
	/// </summary>
	private void EquipShuxingBGAutoChange(int num)
	{
        // Height is 20 plus 22 per stat, so 3 stats give 86, and the description moves down 22 per
        // stat starting from y 75.
        equip_shuxing_bg.SetDimensions(300, 20 + 22 * num);
        lab_content.transform.localPosition = new Vector3(-150, 75 - 22 * num);
	}

	/// <summary>
	/// With no recipe sources, the result depends on the fragment: no fragment gives NOSOURCE,
	/// otherwise the fragment count decides. With sources, the recursive recipe check decides.
	/// </summary>
	public static int GetHeroEquipStatus_HeCheng(uint equipId){
		CEquipInfo ceqi = DataManager.GetEquipInfo(equipId);

		if (ceqi.sourceIds.Count == 0){
			if (ceqi.suipianId == 0){
				return EQUIP_NOSOURCE;
			}
			CSuipianInfo csi = DataManager.GetSuipianInfo(ceqi.suipianId);
			bool a = isSuipianEnough(csi);
			if (a == true){
				return EQUIP_HAVEHECHENG;
			}else{
				return EQUIP_NO;
			}
		}
		bool b = isHechengOK(ceqi);
		if (b == true){
			return EQUIP_HAVEHECHENG;
		}else{
			return EQUIP_NO;
		}	
	}
	
	/// <summary>
	/// Checks run in this order: the level flag, already worn in the static equippos, owned count
	/// above zero, then craftability.
	/// </summary>
	public static int GetHeroEquipStatus_Select(uint equipId){
		CEquipInfo ceqi = DataManager.GetEquipInfo(equipId);
		UtilManager.Log ("正在判断选择的装备名字：" + ceqi.name + "合成装备的来源数：" + ceqi.sourceIds.Count + "合成装备的碎片ID:" + ceqi.suipianId);

		if (ceqi.useLevel <= HeroDetailPanel.instance_.heroinfo.level) {
			isLevelOK = true;
		} else {
			isLevelOK = false;
		}
		for (int i = 0;i < HeroDetailPanel.instance_.heroinfo.equips.Count;i++){
			if( HeroDetailPanel.instance_.heroinfo.equips[i].first == equipId && HeroDetailPanel.instance_.heroinfo.equips[i].fourth == equippos){
				return EQUIP_EQUIP;
			}
		}
		int equipNum = GameCenter.instance_.playerMgr_.GetEquipCount(equipId);
		if (equipNum > 0){
			return EQUIP_HAVE;
		}
		
		return GetHeroEquipStatus_HeCheng(equipId);
	}

	//根据英雄状态获取
	public static int GetHeroEquipStatus(HeroInfo hero,int equipPos){
		CHeroInfo cei = DataManager.GetHeroInfo(hero.heroId);
		CEquipInfo equip_info = DataManager.GetEquipInfo((uint)cei.jie[hero.jie][equipPos]);

		if (equip_info.useLevel <= hero.level) {
			isLevelOK = true;
		} else {
			isLevelOK = false;
		}

		for (int i = 0 ;i < hero.equips.Count;i++){
			if( hero.equips[i].first == equip_info.id && hero.equips[i].fourth == equipPos){
				return EQUIP_EQUIP;
			}
		}
		int equipNum = GameCenter.instance_.playerMgr_.GetEquipCount(equip_info.id);
		if (equipNum > 0)
		{
			return EQUIP_HAVE;
		}
		return GetHeroEquipStatus_HeCheng(equip_info.id);	
	}
	
	/// <summary>
	/// Returns the hero's entry for that slot's equipment, or null if it is not worn.
	/// </summary>
	public static FourthStr GetHeroEquip(HeroInfo hero,int equipPos){
		CHeroInfo cei = DataManager.GetHeroInfo(hero.heroId);
		CEquipInfo equip_info = DataManager.GetEquipInfo((uint)cei.jie[hero.jie][equipPos]);
		
		for (int i = 0 ;i < hero.equips.Count;i++){
			if( hero.equips[i].first == equip_info.id && hero.equips[i].fourth == equipPos){
				return hero.equips[i];
			}
		}
		return null;
	}

	static bool isSuipianEnough(CSuipianInfo csi){
		// Enough when the player's fragment count is at least the required count; equal counts
		// pass.
		int suipianCount = (int)csi.count;
		int playerSuipianCount = GameCenter.instance_.playerMgr_.GetSuipianCount(csi.id);
		if (playerSuipianCount < suipianCount){
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sources the player owns enough of are skipped. At the first one that falls short, that
	/// source alone decides the result: its own recipe recursively, else its fragment count, else
	/// false. If every source is met, the result is true.
	/// </summary>
	static bool isHechengOK(CEquipInfo cei){

		foreach(Save2DBStr s2d in cei.sourceIds){
			uint source_id = (uint)s2d.first;
			int source_count = (int)s2d.second;

			CEquipInfo csource_ei = DataManager.GetEquipInfo(source_id);
			int player_equip_count = GameCenter.instance_.playerMgr_.GetEquipCount(source_id);
			if (player_equip_count < source_count){

				if (csource_ei.sourceIds.Count > 0){

					return isHechengOK(csource_ei);

				}else{

					if (csource_ei.suipianId != 0){
						CSuipianInfo csi = DataManager.GetSuipianInfo(csource_ei.suipianId);
						return isSuipianEnough(csi);
					}else{
						return false;
					}
				}

			}
		}
		return true;
	}

	/// <summary>
	/// 退出(注意：不能用同一个动画，这样造成混乱。。)
	/// </summary>
	void Quit(CtrlEventAcceptor acceptor, int flag, object obj){ 
		
		// Reverses the parent's scale tween; when it finishes, the parent is destroyed and the
		// hero animation is shown.
		CloseAnimation = transform.parent.GetComponent<TweenScale>();
		CloseAnimation.PlayReverse();
		CloseAnimation.AddOnFinished(QuitAnimationFinished);
		CloseAnimation.AddOnFinished(HeroDetailPanel.instance_.ShowHeroAni);
	}
	
	void QuitAnimationFinished()
	{
		CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
		Destroy (transform.parent.gameObject);
	}


}
