/*
 * Runs the four-slot skill panel of the hero detail view. setSkillDetail, or setSkillDetail_Union
 * for the guild boss view without upgrades, stores the hero and unlocks slots by advancement
 * through openSkill. It then fills in names, icons, levels and costs, and refreshUpBtn greys out
 * upgrade buttons that cannot be used. The skill point, purchase, stamina exchange and upgrade
 * actions each send a BinaryStream request, and the matching public *Ret method updates PlayerInfo
 * locally and redraws. While points are zero, a one-second countdown on PlayerInfo.skillPointTime
 * runs and asks the server again when it expires.
 */
using UnityEngine;

public class HeroDetail_Skill : MonoBehaviour {
	
	public UILabel skill_point;			//技能点数量
	public UILabel skill_time;			//技能点计时器
	public UISprite btn_buySkill;		//购买技能点按钮
	public UILabel lab_buySkill;		//按钮上的文字

	public GameObject skillexplain;		//技能说明
	public GameObject titleskillpoint;		//技能点Logo

	public UILabel skill_explain1;		//技能说明1
	public UILabel skill_explain2;		//技能说明2

	public GameObject[] skill_item;		//技能格子
	public UILabel[] skill_name;		//技能名字
	public UILabel[] skill_lv;			//技能等级
	public UITexture[] skill_head;		//技能图标
	public UILabel[] skill_money;		//技能升级消耗金币
	public UILabel[] skill_lock;		//技能锁定文字
	public GameObject[] skill_unlock;	//技能解锁属性
	public UISprite[] skill_upbtn;		//升级按钮
	private HeroInfo heroinfo;			//英雄信息

	/// <summary>
	/// These place the explanation popup by slot: y = 200 + slot × -110. Slots 0 to 3 give 200, 90,
	/// -20 and -130.
	/// </summary>
	private int startY = 200;			//说明起始位置
	private int lengthY = -110;			//每个说明间距
	/// <summary>
	/// Holds the 0-based slot index set by SkillUpSen and read by SkillUpRet. Only the latest click
	/// is remembered.
	/// </summary>
	private int clickSkillID;			//要升级到技能ID
	private int useGold;				//升级技能要消耗金币
	/// <summary>
	/// Saved when the purchase prompt opens, so that BuySkillPointRet charges the same price that
	/// was shown.
	/// </summary>
	private int buySkillPointCost;		//购买技能点消耗宝石
	/// <summary>
	/// CountExplainRow divides the text length by this count, and the label height is that row
	/// count times explainRowHeight.
	/// </summary>
	private int explainTextCount = 10;	//有文字一行容纳个数
	private int explainRowHeight = 25;	//每个说明行高度
	/// <summary>
	/// SkillBtnClick compares the button label against these two strings to pick an action, so the
	/// label text and these constants must stay identical.
	/// </summary>
	private string BTN_BUY = "购买";
	private string BTN_CHANGE = "兑换体力";
	/// <summary>
	/// Both arrays are indexed by slot 0 to 3. openSkill only ever changes indexes 1 to 3, so slot
	/// 0 is always unlocked. The lock state persists on this component between heroes.
	/// </summary>
	private string[] lockExplain = new string[4]{"进阶到白色后解锁","进阶到绿色后解锁","进阶到蓝色后解锁","进阶到紫色后解锁",};
	private bool[] isSkillLock = new bool[4]{false,true,true,true};		//技能是否解锁
	public static HeroDetail_Skill instance_;

	void Start () {
		// Holds whichever instance ran Start last.
		instance_ = this;
		skillexplain.SetActive (false);
		
		// The upgrade buttons pass a 1-based flag from 1 to 4, and SkillUpSen subtracts 1.
		CtrlEventManager.AddClickListen (UtilManager.GetFullName(skill_upbtn [0].transform), SkillUpSen, 1);
		CtrlEventManager.AddClickListen (UtilManager.GetFullName(skill_upbtn [1].transform), SkillUpSen, 2);
		CtrlEventManager.AddClickListen (UtilManager.GetFullName(skill_upbtn [2].transform), SkillUpSen, 3);
		CtrlEventManager.AddClickListen (UtilManager.GetFullName(skill_upbtn [3].transform), SkillUpSen, 4);

		// Presses on the skill cells pass a 0-based flag from 0 to 3, which is used directly as
		// the slot index.
		CtrlEventManager.AddPressListen (UtilManager.GetFullName (skill_item [0].transform), OpenSkillExplain, 0);
		CtrlEventManager.AddPressListen (UtilManager.GetFullName (skill_item [1].transform), OpenSkillExplain, 1);
		CtrlEventManager.AddPressListen (UtilManager.GetFullName (skill_item [2].transform), OpenSkillExplain, 2);
		CtrlEventManager.AddPressListen (UtilManager.GetFullName (skill_item [3].transform), OpenSkillExplain, 3);

		
		CtrlEventManager.AddClickListen (UtilManager.GetFullName(btn_buySkill.transform), SkillBtnClick, 0);

		// Below player level 2 the point display and buy button are hidden, and refreshUpBtn also
		// greys every upgrade button.
		if(UtilManager.GetPlayerManager ().Info.level < 2)
		{
			titleskillpoint.SetActive(false);
			btn_buySkill.gameObject.SetActive(false);
		}
	}

	void GetSkillPointSen()
	{
		// The request carries no payload. The answer is handled in GetSkillPointRet.
		BinaryStream stream=new BinaryStream((ushort)549);
		GameCenter.instance_.network_.StreamToServer(stream);
	}

	//获得技能点信息
	public void GetSkillPointRet()
	{
		PlayerInfo player_info=UtilManager.GetPlayerInfo();
		// A timer that has already run out is not shown; the data is requested again instead.
		if(player_info.skillPointTime<=0)
		{
			GetSkillPointSen();
			return;
		}

		skill_point.text=player_info.skillPoint.ToString();
		skill_time.text=UtilManager.TimeToString((int)player_info.skillPointTime);

		//刷新按钮
		refreshUpBtn();

		//刷新计时
		CancelInvoke();
		// CancelInvoke just before stops any previous countdown on this component. With zero delay
		// the first tick runs at once, so a time of 60 is shown as 59 straight away.
		InvokeRepeating("RefreshSkillPointTime", 0, 1);

	}

	private void RefreshSkillPointTime()
	{
		PlayerInfo player_info=UtilManager.GetPlayerInfo();
		
		// Each one-second tick decrements the shared PlayerInfo value, so the countdown keeps
		// state across panels.
		player_info.skillPointTime--;
		skill_time.text=UtilManager.TimeToString((int)player_info.skillPointTime);
		
		if(player_info.skillPointTime<=0)
		{
			CancelInvoke();
			
			//请求新技能点消息
			if(player_info.skillPoint<UtilManager.MaxSkillPoint)
			{
				GetSkillPointSen();
			}
		}
	}

	//取消技能点计时
	void CancelSkillPointTime()
	{
		skill_time.text=string.Empty;
		CancelInvoke();
	}

	void SkillBtnClick(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		// The label set in setSkillDetail decides the action: "buy" at zero points, "exchange
		// stamina" otherwise.
		if(lab_buySkill.text==BTN_BUY)
		{
			BuySkillPoint();
		}else if(lab_buySkill.text==BTN_CHANGE)
		{
			ChangeTiliSen();
		}
	}

	//葫芦娃兑换体力
	void ChangeTiliSen()
	{
		BinaryStream stream=new BinaryStream((ushort)553);
		GameCenter.instance_.network_.StreamToServer(stream);
	}

	public void ChangeTiliRet()
	{
		PlayerInfo player_info=UtilManager.GetPlayerInfo();
		// The exchange applies locally here: one point is removed and one stamina added. The
		// redraw may switch the label to "buy" and start the countdown request when points reach
		// zero.
		player_info.skillPoint--;
		UtilManager.RefreshTili(1);
		//刷新技能详细信息
		setSkillDetail (heroinfo);	
		UtilManager.IsNullTips(null,"您消耗了1点技能点成功兑换了1点体力");
	}

	//购买技能点
	void BuySkillPoint()
	{
		PlayerInfo player_info=UtilManager.GetPlayerInfo();
		// The price tier is looked up by today's purchase count. A null result means no tier
		// exists, so buying stops for the day.
		CSkillPoint above=DataManager.GetSkillPoint(player_info.buySkillPointCount);
		if(above==null)
		{
			UtilManager.IsNullTips(null,"本日可购买次数已满，不能再买了");
			return;
		}

		//宝石是否足够
		if(player_info.baoshi<above.cost)
		{
			UtilManager.IsNullTips(null,"宝石不足，无法购买");
			return;
		}
		buySkillPointCost=(int)above.cost;

		//设置Tips字
		string explain=string.Format("是否消耗{0:d}颗宝石购买技能点？", buySkillPointCost);
		// BuySkillPointSen is the confirm callback of the prompt. The lines below also enable
		// btn_buyskillpoint, place it at x -1100 on btn_ok's row and give it the same listener.
		UtilManager.SetTips_Control(string.Empty,explain,2, BuySkillPointSen);
		//初始化Tips位置
		Transform tipsTran=ResourceManager.GetDefaultParent().Find("TipsPanel_Control");  
		tipsTran.FindChild("bg_black").GetComponent<UISprite>().SetDimensions(1100,1100);
		tipsTran.FindChild("bg_black").GetComponent<UISprite>().transform.localPosition=new Vector3(0,0,0);
		Transform noBtn=tipsTran.FindChild("btn_ok");
		tipsTran.FindChild("btn_buyskillpoint").gameObject.SetActive(true);
		tipsTran.FindChild("btn_buyskillpoint").localPosition=new Vector3(-1100,noBtn.localPosition.y,0);
		//监听点击
		CtrlEventManager.AddClickListen (UtilManager.GetFullName(tipsTran.FindChild("btn_buyskillpoint")), BuySkillPointSen, 0);
	}

	void BuySkillPointSen(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		PlayerInfo player_info=UtilManager.GetPlayerInfo();
		// Buying is offered only at zero points. If points rose after the prompt opened, a tip is
		// shown and no request is sent.
		if(player_info.skillPoint > 0)
		{
			UtilManager.IsNullTips(null,"操作超时");
			return;
		}

		BinaryStream stream=new BinaryStream((ushort)550);
		GameCenter.instance_.network_.StreamToServer(stream);
		
		//关闭Tips面板
		GameObject tips=ResourceManager.GetDefaultParent().Find("TipsPanel_Control").gameObject;
		tips.GetComponent<TipPanel_Control>().CloseTips();		
	}

	//购买技能点返回
	public void BuySkillPointRet()
	{
		// Stops the countdown and advances the purchase count, so the next purchase uses the next
		// tier. It adds MaxSkillPoint (cast to byte) and passes the stored negative cost to
		// RefreshMoney.
		PlayerInfo player_info=UtilManager.GetPlayerInfo();
		
		//停止技能点计时
		CancelSkillPointTime();
		
		player_info.buySkillPointCount+=1;
		player_info.skillPoint+=(byte)UtilManager.MaxSkillPoint;
		UtilManager.RefreshMoney(-buySkillPointCost);
		
		//刷新技能点的显示
		setSkillDetail(heroinfo);	
	}

	//打开技能说明
	void OpenSkillExplain(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		// Each press toggles the popup, so a press on another cell while it is open closes it.
		bool isOp=!skillexplain.activeSelf;
		skillexplain.SetActive(isOp);
		
		//设置说明位置
		skillexplain.transform.localPosition=new Vector3(270,startY+flag*lengthY);

		//设置技能说明
		CHeroInfo cheroinfo=DataManager.GetHeroInfo (heroinfo.heroId);
		// The skill id comes from the static hero config in slot order, not from heroinfo.skills.
		SkillInfo skillinfo=SkillData.GetSkillInfo(cheroinfo.skills[flag]);
		skill_explain1.SetDimensions((int)skill_explain1.drawingDimensions.z,explainRowHeight*CountExplainRow(skillinfo.desc_));
		skill_explain1.text=skillinfo.desc_;

		// desc_2 holds the literal characters backslash-r-backslash-n, which are turned into real
		// line breaks here.
		string skillExplain=skillinfo.desc_2.Replace("\\r\\n","\r\n");
		
		//当前父类技能等级
		int curSkillLv=int.Parse(skill_lv [flag].text);
		// The level is parsed from the cell's level label, so that label must hold an integer.
		int curValue=0;
		// At level 0 the second text is cleared and given zero height, so only the base
		// description sizes the background.
		if(curSkillLv==0)
		{
			skill_explain2.text=string.Empty;
			skill_explain2.SetDimensions((int)skill_explain2.drawingDimensions.z,0);
		}else{
			// value = base + perLevel × level. Values below 1 are read as fractions and shown as
			// percentages: 0.05 + 0.01 × 3 = 0.08 gives 8. Otherwise the value is truncated: 10 +
			// 2.5 × 3 = 17.5 gives 17.
			float value=skillinfo.baseValues_[0]+skillinfo.addValueEveryLevels_[0]*curSkillLv;
			if(value<1){
				curValue=(int)(value*100); //百分比
			}else{
				curValue=(int)value;
			}
			// desc_2 uses {0} for the computed value and {1} for the level.
			string skill2=string.Format(skillExplain, curValue,curSkillLv);
			// The second label is moved by the first label's drawingDimensions.y so that it stacks
			// under the first.
			skill_explain2.transform.localPosition=new Vector3(skill_explain2.transform.localPosition.x,skill_explain1.transform.localPosition.y+skill_explain1.drawingDimensions.y,skill_explain2.transform.localPosition.z);
			skill_explain2.SetDimensions((int)skill_explain2.drawingDimensions.z,explainRowHeight*CountExplainRow(skill2));
			skill_explain2.text=skill2;
		}		

		//设置背景
		UISprite back=skillexplain.GetComponent<UISprite>();
		// The background height is the absolute sum of both labels' drawingDimensions.y. The width
		// is twice its current right edge.
		back.SetDimensions((int)back.drawingDimensions.z*2, Mathf.Abs((int)(skill_explain1.drawingDimensions.y+skill_explain2.drawingDimensions.y)));
	}

	//计算说明的行数
	int CountExplainRow(string explain)
	{
		// This is a ceiling division by character count, ignoring line breaks. 23 characters give
		// 2.3, so 3 rows; 20 give exactly 2; an empty string gives 0.
		float row=explain.Length/(float)explainTextCount;
		if(row>(int)row)
		{
			row++;
		}
		return (int)row;
	}

	//技能升级
	void SkillUpSen(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		UISprite btn=acceptor.GetComponent<UISprite>();
		// Sprite "111" is the greyed state set by refreshUpBtn, so blocked upgrades send nothing.
		if(btn.spriteName == "111" )
		{
			//显示条件差，升级按钮置灰
			return;
		}
		
		// The request carries the hero id as uint and the 1-based slot as a byte.
		clickSkillID=flag-1;
		UtilManager.Log("升级技能ID："+clickSkillID+"升级技能英雄ID："+heroinfo.heroId);
		
		BinaryStream stream=new BinaryStream((ushort)519);
		stream.WriteUint(heroinfo.heroId);
		stream.WriteByte((byte)flag);
		GameCenter.instance_.network_.StreamToServer(stream);
	}

	//技能升级返回
	public void SkillUpRet()
	{
		//更新英雄列表中等级
		heroinfo.skills[clickSkillID].second+=1;
		// The slot level was already raised in heroinfo before this refresh, so the hero list
		// receives the new level.
		HeroManager heroMgr = UtilManager.GetHeroManager();
		heroMgr.RefreshHeroList(heroinfo);

		//角色金钱扣除
		UtilManager.RefreshGold(-int.Parse(skill_money [clickSkillID].text));
		
		//技能点扣除
		PlayerInfo player_info=UtilManager.GetPlayerInfo();
		// Gold was charged from the cost label before setSkillDetail below rewrites it with the
		// next level's cost. Moving the redraw earlier would charge the new price.
		player_info.skillPoint--;

		//刷新技能点显示
		GameCenter.instance_.playerMgr_.UpdateCallBack();

		//刷新技能详细信息
		HeroDetail_Ohter.instance_.setHeroStatus (heroinfo);	//此处只刷新技能Lv、刷新多余的属性信息
		setSkillDetail (heroinfo);

		//刷新英雄基本信息
		HeroDetailPanel.instance_.refreshHeroPower ();
		//刷新技能升级按扭
		refreshUpBtn ();
		//升级播特效
		string spineName="other/SkillLevelUp";
		// The effect is attached to the upgraded slot's button and plays once, then destroys
		// itself.
		AnimationFrameManager.CreateAnimationSprite("addskill", spineName, skill_upbtn[clickSkillID].transform, 0.0f, 0.0f,0.5f,15,0);
		AnimationFrameManager.Play("addskill",AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY,30);

		//完成技能升级任务
		EveryTaskMgr.GetInstance ().FinishTask (3, 1);
	}

	private void openSkill()
	{
		// Indexes 1 to 3 below assume heroinfo.skills has four entries; only an empty list is
		// caught.
		if(heroinfo.skills.Count==0)
		{
			UtilManager.IsNullTips(null,"服务器技能数据为空！请检查数据库是否有误");
			return;
		}
		//判断第二个技能是否开启
		if(heroinfo.jie>=1 )
		{
			if(isSkillLock[1])
			{
				isSkillLock[1]=false;
				if(heroinfo.skills[1].second==0)
				{
					heroinfo.skills[1].second=1;
				}
			}
		}else{
			isSkillLock[1]=true;
		}
		
		//判断第三个技能是否开启
		if(heroinfo.jie>=3 )
		{
			if(isSkillLock[2])
			{
				isSkillLock[2]=false;
				if(heroinfo.skills[2].second==0)
				{
					heroinfo.skills[2].second=1;
				}
			}
		}else{
			isSkillLock[2]=true;
		}
		
		//判断第四个技能是否开启
		if(heroinfo.jie>=6 )
		{
			if(isSkillLock[3])
			{
				isSkillLock[3]=false;
				if(heroinfo.skills[3].second==0)
				{
					heroinfo.skills[3].second=1;
				}
			}
		}else{
			isSkillLock[3]=true;
		}
		
		HeroManager heroMgr = UtilManager.GetHeroManager();
		heroMgr.RefreshHeroList(heroinfo);
	}

	public void refreshUpBtn()
	{
		// Each slot starts with sprite "15". Any failing check sets "111": gold below cost (cost
		// also shown red), a point label of 0 or less, the level cap, or player level below 2. The
		// cost and point labels are parsed, so they must hold integers.
		for(int i = 0; i < 4; i++)
		{
			skill_upbtn[i].gameObject.SetActive(true);

			PlayerInfo playerInfo=UtilManager.GetPlayerInfo();

			useGold=int.Parse(skill_money[i].text.ToString());
			skill_upbtn[i].spriteName="15";
			if(playerInfo.gold<useGold)
			{
				skill_upbtn[i].spriteName="111";
				skill_money[i].color = Color.red;
			}
			else
				skill_money[i].color = Color.white;
			
			if(int.Parse(skill_point.text.ToString())<=0)
			{
				skill_upbtn[i].spriteName="111";
			}
			
			
			int curSkillLv=(int)heroinfo.skills[i].second;
			if(isSkillLVOver(curSkillLv,i+1))
			{
				skill_upbtn[i].spriteName="111";
			}
			
			if(playerInfo.level < 2)
			{
				skill_upbtn[i].spriteName="111";
			}
		}
	}

	/// <summary>
	/// Returns true when the skill is capped. Slots 1 and 2 cap at hero level: a level 30 hero can
	/// raise them to 30. Slot 3 allows upgrades only above hero level 22 while below hero level -
	/// 20 (level 30 allows up to 10). Slot 4 uses 42 and 40. Any other id is capped.
	/// </summary>
	private bool isSkillLVOver(int lv,int skillid)
	{
		if(skillid==1 || skillid==2)
		{
			if(heroinfo.level>lv)
				return false;
		}
		else if(skillid==3)
		{
			if(heroinfo.level>22)
			{
				if(lv<heroinfo.level-20)
					return false;
			}
		}
		else if(skillid==4)
		{
			if(heroinfo.level>42)
			{
				if (lv<heroinfo.level-40)
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 技能信息
	/// </summary>
	/// <param name="hero">Hero.</param>
	public void setSkillDetail(HeroInfo hero)
	{
		// With no skill data a tip is shown and the previous hero stays stored.
		if(hero.skills.Count==0)
		{
			UtilManager.IsNullTips(null,"服务器技能数据为空！请检查数据库是否有误");
			return;
		}
		heroinfo=hero;
		// heroinfo must be assigned before openSkill, which reads and updates it.
		openSkill();
		
		//显示技能点数量
		PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
		skill_point.text = playerInfo.skillPoint.ToString();	
		
		// Zero points switches the button to "buy" and requests the countdown. Otherwise it
		// switches to "exchange" and clears the timer text.
		if(playerInfo.skillPoint == 0)
		{
			lab_buySkill.text = BTN_BUY;
			
			//请求技能点倒计时消息
			GetSkillPointSen();
			
		}else
		{
			lab_buySkill.text = BTN_CHANGE;
			//取消技能点计时
			skill_time.text=string.Empty;
		}
		
		CHeroInfo cheroinfo=DataManager.GetHeroInfo(hero.heroId);
		int i=0;
		// i follows the config skill order and indexes hero.skills and every UI array, so the
		// config needs four or fewer skills, matched by hero.skills.
		foreach(string s in cheroinfo.skills)
		{
			SkillInfo skill=SkillData.GetSkillInfo(s);
			skill_name[i].text=skill.name_;
			skill_head[i].mainTexture=ResourceManager.GetHeroSkillTexture(skill.iconId_);
			int curSkillLv=(int)hero.skills[i].second;
			if(!isSkillLock[i])
			{
				skill_lv[i].text=curSkillLv.ToString();
				// The cost row is chosen by the current level, and the column by slot (skill1 to
				// skill4).
				CSkillCost skillCost=DataManager.GetSkillCost((byte)curSkillLv);
				if(i==0)
				{
					skill_money[i].text=skillCost.skill1.ToString();
				}else if(i==1)
				{
					skill_money[i].text=skillCost.skill2.ToString();
					skill_head[i].color=Color.white;
				}else if(i==2)
				{
					skill_money[i].text=skillCost.skill3.ToString();
					skill_head[i].color=Color.white;
				}else if(i==3)
				{
					skill_money[i].text=skillCost.skill4.ToString();
					skill_head[i].color=Color.white;
				}
				
				skill_unlock[i].gameObject.SetActive(true);
				skill_lock[i].gameObject.SetActive(false);
			}else{
				// Slot 0 has no branch here because openSkill never locks it.
				skill_unlock[i].gameObject.SetActive(false);
				skill_lock[i].gameObject.SetActive(true);
				if(i==1){
					skill_lock[i].text=lockExplain[i];
					skill_head[i].color=Color.gray;
				}else if(i==2){
					skill_lock[i].text=lockExplain[i];
					skill_head[i].color=Color.gray;
				}else if(i==3){
					skill_lock[i].text=lockExplain[i];
					skill_head[i].color=Color.gray;
				}
			}
			i++;
		}
		//刷新按钮
		refreshUpBtn();
	}

	/// <summary>
	/// 公会boss战斗信息
	/// </summary>
	/// <param name="hero">Hero.</param>
	public void setSkillDetail_Union(HeroInfo hero)
	{
		if(hero.skills.Count==0)
		{
			UtilManager.IsNullTips(null,"服务器技能数据为空！请检查数据库是否有误");
			return;
		}
		heroinfo=hero;
		// This follows setSkillDetail's flow but hides the point display, the buy button, the
		// upgrade buttons and the cost containers.
		openSkill();
		
		//清空技能点数
		skill_point.text=string.Empty;
		
		//隐藏技能点购买按钮
		btn_buySkill.gameObject.SetActive(false);
		
		CHeroInfo cheroinfo=DataManager.GetHeroInfo(hero.heroId);
		int i=0;
		
		//隐藏技能点相关信息
		skill_point.parent.gameObject.SetActive (false);
		skill_time.gameObject.SetActive (false);
		btn_buySkill.gameObject.SetActive (false);
		
		//显示技能的信息
		foreach(string s in cheroinfo.skills)
		{
			//隐藏技能升级按钮
			skill_upbtn[i].gameObject.SetActive(false);

			SkillInfo skill=SkillData.GetSkillInfo(s);
			skill_name[i].text=skill.name_;
			skill_head[i].mainTexture=ResourceManager.GetHeroSkillTexture(skill.iconId_);
			int curSkillLv=(int)hero.skills[i].second;
			if(!isSkillLock[i])
			{
				skill_lv[i].text=curSkillLv.ToString();
				if(i==0)
				{
					skill_money[i].parent.gameObject.SetActive(false);		//隐藏技能升级消耗
				}else if(i==1)
				{
					skill_money[i].parent.gameObject.SetActive(false);		//隐藏技能升级消耗
					skill_head[i].color=Color.white;
				}else if(i==2)
				{
					skill_money[i].parent.gameObject.SetActive(false);
					skill_head[i].color=Color.white;
				}else if(i==3)
				{
					skill_money[i].parent.gameObject.SetActive(false);
					skill_head[i].color=Color.white;
				}
				
				skill_unlock[i].gameObject.SetActive(true);
				skill_lock[i].gameObject.SetActive(false);
			}else{
				skill_unlock[i].gameObject.SetActive(false);
				skill_lock[i].gameObject.SetActive(true);
				if(i==1){
					skill_lock[i].text=lockExplain[i];
					skill_head[i].color=Color.gray;
				}else if(i==2){
					skill_lock[i].text=lockExplain[i];
					skill_head[i].color=Color.gray;
				}else if(i==3){
					skill_lock[i].text=lockExplain[i];
					skill_head[i].color=Color.gray;
				}
			}
			i++;
		}
	}
}
