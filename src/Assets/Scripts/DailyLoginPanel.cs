/*
 * Monthly sign-in calendar. Start registers click handlers, loads this month's rewards by server
 * time and requests the sign-in state. InitRet then builds one DailyItem per reward in a
 * five-column grid. Clicking today's unclaimed slot sends the sign-in request once, and
 * ReceivedRet grants the reward locally and shows the received popup. todayItem and ShowingFlag
 * record which detail popup is open, so the shared dark backdrop can close the right one.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyLoginPanel : MonoBehaviour {
	public static DailyLoginPanel Instance_;
	
	public Transform Bg_Black;
	public Transform Btn_Quit;	
	public Transform Btn_Details;	
	public UILabel TotalNum;
	public UILabel Title;
	public UISprite Content_bg;
	public Transform Content_Border;
	
	public Transform Detail_Black;
	public TweenScale MainDetails;
	public TweenScale ItemDetails;	
	public UISprite Details_bg;
	public UISprite HeadBorder;
	
	public TweenScale ZSDetails;
	public TweenScale ReceivedDetails;
	public UISprite Received_HeadBorder;
	public UILabel ZSNeedTotal;
	
	public Transform AboutHead;
	public UILabel Name;
	public UITexture Head;
	public UILabel SomeNeed;
	public UISprite DetailsLabel_Bg;
	public UILabel DetailsLabel;
	public UILabel NeedTotal;
	public Transform Btn_Back;
	
	public UITexture GoodsIcon;
	public GameObject ZSIcon;
	public UILabel GoodsNum;	
	public UILabel DoubleTips;
	public GameObject GetGoods;
	public UILabel VipDouble;
	
	/// <summary>
	/// This is the item whose popup is open or whose sign-in is pending. It is null while the main
	/// or received popup is open, and DetailsHide relies on that to choose which tween to reverse.
	/// </summary>
	private DailyItem todayItem;
	
	private int totalNumInt;
	/// <summary>
	/// Setting the count also rewrites the label, so InitRet's assignment and the increment in
	/// ReceivedRet both refresh the display.
	/// </summary>
	private int TotalNumInt
	{
		get
		{
			return totalNumInt;
		}
		set
		{
			totalNumInt = value;
			TotalNum.text = "[d3c270]本月已签到[-] [ffffff]"+value+"[-] [d3c270]次";
		}
	}
	
	/// <summary>
	/// True once today's reward is claimed; together with the count it decides whether a slot is
	/// claimable.
	/// </summary>
	private bool IsReceived;
	/// <summary>
	/// Set while a sign-in request is outstanding, so repeated clicks on today's slot don't call
	/// ReceivedSen again.
	/// </summary>
	private bool IsSending;
	
	private List<CQiandao> AllGoods;
	
	/// <summary>
	/// Item clicks pass their index as the flag, so these two values stay distinct only while a
	/// month has fewer than 100 rewards.
	/// </summary>
	private int ClickNum_MainDetails = 100;
	private int ClickNum_ReceivedDetails = 101;
	private int ShowingFlag;
	
	private string PREFAB_DAILYITEM = "DailyItem";
	
	private int Spacing = 5;
	private int smallSpacing = 1;
	
	private List<CQiandao> GetThisMonthsGoods()
	{
		// The month, and so the title and the reward set, follows server time rather than the
		// device clock.
		System.DateTime dt = UtilManager.GetServerTime();
		Title.text = dt.Month+"月签到奖励";
		return DataManager.GetMonthQiandao((ushort)dt.Month);
	}
	
	void Start () 
	{
		Instance_ = this;
		UtilManager.SetClipPanelWork(transform);
		
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(Bg_Black),Quit);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit),Quit);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(Detail_Black),DetailsHide);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Details),DetaisShow,ClickNum_MainDetails);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Back),HideReceivedDetails);

		AllGoods = GetThisMonthsGoods();
		
		InitSen();
	}
	
	private void HideReceivedDetails(CtrlEventAcceptor acceptor,int flag,System.Object obj)
	{
		NGUITools.SetActive(Detail_Black.gameObject,false);
		ReceivedDetails.PlayReverse();
	}
	
	private void TestFun()
	{
		TotalNumInt = 2;//已签到次数
		IsReceived = false;
		
		string path = GamePath.S_PATH_UI + PREFAB_DAILYITEM;
		int height = 0;
		for (int i=0;i<AllGoods.Count;i++)
		{
			GameObject go = ResourceManager.CreatePrefabToParent(path,Content_Border.transform,0,0," ");
			go.name = "DailyItem"+i;
			DailyItem goDI = go.GetComponent<DailyItem>();
			
			byte flag;
				if(i<TotalNumInt)
					flag = 1;
				else if(i==TotalNumInt && !IsReceived)
					flag = 3;
				else
					flag = 2;
			goDI.Init(AllGoods[i],flag);
				
			go.GetComponent<UIDragScrollView>().scrollView = Content_Border.parent.GetComponent<UIScrollView>();
			
			UISprite itemSprite = go.GetComponent<UISprite>();
			int width = itemSprite.width;
			height = itemSprite.height;
			go.transform.localPosition = new Vector3((i%5-2)*(width+smallSpacing),-(Spacing+width/2)-(i/5)*(height+smallSpacing),0);
			
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(go.transform),DetaisShow,i);
		}
		int RowNum = (AllGoods.Count-1)/5+1;
		Content_bg.height = Spacing+RowNum*(height+smallSpacing)+Spacing;
		Content_bg.transform.localPosition = Vector3.down*(float)Content_bg.height/2;
		Content_Border.GetComponent<UISprite>().height = Content_bg.height;
	}
	
	private void InitSen()
	{
		BinaryStream mBS = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GET_QIANDAO);
		GameCenter.instance_.network_.StreamToServer(mBS);
	}
	/// <summary>
	/// Reply to GET_QIANDAO: QiandaoCount is this month's sign-in count, and qf tells whether
	/// today's reward is already taken.
	/// </summary>
	public void InitRet(ushort QiandaoCount,QiandaoFlag qf)
	{
		TotalNumInt = QiandaoCount;//已签到次数
		IsReceived = qf==QiandaoFlag.Had;

		string path = GamePath.S_PATH_UI + PREFAB_DAILYITEM;
		int height = 0;
		for (int i=0;i<AllGoods.Count;i++)
		{
			GameObject go = ResourceManager.CreatePrefabToParent(path,Content_Border.transform,0,0," ");
			go.name = "DailyItem"+i;
			DailyItem goDI = go.GetComponent<DailyItem>();
			
			byte flag;
				// Indexes below the count get flag 1, the index equal to the count gets 3 while
				// unclaimed, and the rest get 2. For example, a count of 4 with nothing claimed
				// gives 0-3 → 1, 4 → 3 and 5+ → 2.
				if(i<TotalNumInt)
					flag = 1;
				else if(i==TotalNumInt && !IsReceived)
					flag = 3;
				else
					flag = 2;
			goDI.Init(AllGoods[i],flag);
				
			// Each cell forwards drags to the enclosing scroll view, so the list still scrolls
			// when a drag starts on an item.
			go.GetComponent<UIDragScrollView>().scrollView = Content_Border.parent.GetComponent<UIScrollView>();
			
			UISprite itemSprite = go.GetComponent<UISprite>();
			int width = itemSprite.width;
			height = itemSprite.height;
			// Five columns centred on x=0: column i%5 maps to -2..2 steps of width+1, and row i/5
			// steps down by height+1 after a first offset of Spacing+width/2. For example, i=7
			// lands in the middle column of the second row.
			go.transform.localPosition = new Vector3((i%5-2)*(width+smallSpacing),-(Spacing+width/2)-(i/5)*(height+smallSpacing),0);
			
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(go.transform),DetaisShow,i);
		}
		// The row count rounds up: 12 rewards give 11/5+1 = 3 rows, and an empty list gives -1/5+1
		// = 1 in C# integer division.
		int RowNum = (AllGoods.Count-1)/5+1;
		Content_bg.height = Spacing+RowNum*(height+smallSpacing);
		// The background is centred half its height below the border's origin, so it grows
		// downward; the border gets one extra Spacing.
		Content_bg.transform.localPosition = Vector3.down*(float)Content_bg.height/2 + Vector3.right;
		Content_Border.GetComponent<UISprite>().height = Content_bg.height + Spacing;
	}
	
	/// <summary>
	/// Backdrop click: with todayItem null it reverses the main or received popup named by
	/// ShowingFlag; otherwise it reverses the diamond or item popup, depending on the item's first
	/// reward type.
	/// </summary>
	private void DetailsHide(CtrlEventAcceptor acceptor,int flag,System.Object obj)
	{
		NGUITools.SetActive(Detail_Black.gameObject,false);
		if(todayItem ==null)
		{
			if(ShowingFlag == ClickNum_MainDetails)
				MainDetails.PlayReverse();
			else if(ShowingFlag == ClickNum_ReceivedDetails)
				ReceivedDetails.PlayReverse();
		}
		else if ((int)todayItem.item.reward[0].first == (int)ShopType.Player)
			ZSDetails.PlayReverse();
		else
			ItemDetails.PlayReverse();
	}
	
	/// <summary>
	/// Copies the clicked item's picture, name, description and quality frame into the popup. It
	/// then stacks the layout bottom-up: the requirement label, the description box above it and
	/// the head block above that. The background height is the sum of these pieces plus the gaps.
	/// </summary>
	private void ItemDetailsShow(CtrlEventAcceptor acceptor, int flag)
	{
		DailyItem thisItem = acceptor.GetComponent<DailyItem>();
		NGUITools.SetActive(Detail_Black.gameObject,true);	
		Head.mainTexture = thisItem.ItemImg.mainTexture;
		ItemDetails.PlayForward();
		
		NeedTotal.text = "本月第"+(flag+1)+"次签到可领取此奖励";
		DetailsLabel.text = thisItem.itemDesc;
		DetailsLabel_Bg.height = Spacing+DetailsLabel.height+Spacing;
		Name.text = thisItem.itemName;
		HeadBorder.atlas = thisItem.Pinzhi.atlas;
		HeadBorder.spriteName = thisItem.Pinzhi.spriteName;
		SomeNeed.text = string.Empty;
		
		Details_bg.height = 2*Spacing+NeedTotal.height+Spacing+DetailsLabel_Bg.height+Spacing+Head.height+2*Spacing;
		DetailsLabel_Bg.transform.localPosition-= Vector3.down*(Details_bg.height/2);
		NeedTotal.transform.localPosition = new Vector3(NeedTotal.transform.localPosition.x,-Details_bg.height/2+Spacing,0);
		DetailsLabel_Bg.transform.localPosition = new Vector3(DetailsLabel_Bg.transform.localPosition.x,NeedTotal.transform.localPosition.y+SomeNeed.height+Spacing,0);
		AboutHead.localPosition = DetailsLabel_Bg.transform.localPosition + Vector3.up*(DetailsLabel_Bg.height+Spacing);
	}
		
	/// <summary>
	/// Flag 100 opens the rules popup; any other flag is a grid index. Clicking today's slot while
	/// it is unclaimed and no request is pending claims the reward instead of showing details.
	/// </summary>
	private void DetaisShow(CtrlEventAcceptor acceptor,int flag,System.Object obj)
	{
		if(flag == ClickNum_MainDetails)
		{
			NGUITools.SetActive(Detail_Black.gameObject,true);
			MainDetails.PlayForward();
			todayItem = null;
			ShowingFlag = ClickNum_MainDetails;
		}
		else
		{
			todayItem = acceptor.GetComponent<DailyItem>();
			CQiandao item = todayItem.item;
			if ((int)item.reward[0].first == (int)ShopType.Player)//如果是钻石
			{
				if(!IsReceived && flag==totalNumInt && !IsSending)
					{ReceivedSen();return;}
				
				NGUITools.SetActive(Detail_Black.gameObject,true);
				
				ZSNeedTotal.text = "本月第"+(flag+1)+"次签到可领取此奖励";
				ZSDetails.PlayForward();
			}
			else
			{
				if(!IsReceived && flag==totalNumInt && !IsSending)
					{ReceivedSen();return;}
				
				//如果当日已领取但是有加成
				if(flag == totalNumInt-1 && item.doubleVip>0)
				{
					// Only the most recently signed slot (index count-1) with a VIP doubling level
					// shows this note; with a count of 5 that is index 4.
					DoubleTips.text = "当日签到奖励已领取。\r\nVIP"+item.doubleVip+"可领取双倍奖励。";
					
					NGUITools.SetActive(Detail_Black.gameObject,true);
					NGUITools.SetActive(DoubleTips.gameObject,true);
					NGUITools.SetActive(GetGoods,false);
					ReceivedDetails.PlayForward();
					ShowingFlag = ClickNum_ReceivedDetails;
					todayItem = null;
					return;
				}
				
				ItemDetailsShow(acceptor,flag);
			}
		}
	}
	
	private void ReceivedSen()
	{
		IsSending = true;
		BinaryStream mBS = new BinaryStream((ushort)MSGTYPE_C2LOGIC.QIANDAO);
		GameCenter.instance_.network_.StreamToServer(mBS);
	}
	/// <summary>
	/// Reply to the sign-in request; it uses the todayItem that DetaisShow stored when the claim
	/// was clicked.
	/// </summary>
	public void ReceivedRet()
	{
		IsSending = false;
		IsReceived = true;
		
		MainPanel.instance_.Qiandao_NewMsgLight.SetActive(false);
		UtilManager.qiandaoFlag = 0;		
		
		CQiandao item = todayItem.item;
		// The amount doubles when the player's VIP level is at least doubleVip. A base of 50 with
		// doubleVip 3 gives 100 at VIP 4 and stays 50 at VIP 2.
		int num = item.doubleVip<=UtilManager.GetPlayerInfo().vip?(int)item.reward[0].third*2:(int)item.reward[0].third;

		// Grants by the type of the first reward entry; each branch also sets the popup's icon and
		// name.
		switch ((ShopType)(int)item.reward[0].first)
		{
			case ShopType.Item:
			{
				UtilManager.Log("往item中添加id为"+(uint)item.reward[0].second+",数量为"+num+"的物品");
				UtilManager.GetPlayerManager().AddItemList((uint)item.reward[0].second,num);
				
				CItemInfo ciInfo = DataManager.GetItemInfo((uint)item.reward[0].second);
				GoodsIcon.mainTexture = ResourceManager.GetItemTexture(ciInfo.iconId.ToString());			
				GoodsNum.text = ciInfo.name;						
				break;
			}	
			case ShopType.Suipian:
			{
				UtilManager.Log("往suipian中添加id为"+(uint)item.reward[0].second+",数量为"+num+"的物品");
				UtilManager.GetPlayerManager().AddSuipianList((uint)item.reward[0].second,num);
				
				CSuipianInfo SuipianInfo = DataManager.GetSuipianInfo((uint)item.reward[0].second);
				SuipianType type = (SuipianType)SuipianInfo.type;
				switch (type)
				{
					case SuipianType.Hero:
					{
						CHeroInfo HeroInfo = DataManager.GetHeroInfo(SuipianInfo.changeId);
						GoodsIcon.mainTexture = ResourceManager.GetHeroHeadTexture(SuipianInfo.changeId.ToString(),false);
						GoodsNum.text = UtilManager.SuipianHeroName + HeroInfo.name;
						break;
					}
				}
				break;
			}
			case ShopType.Hero:
			{
				UtilManager.Log("往hero中添加id为"+(uint)item.reward[0].second+",数量为"+num+"的物品");
				CHeroInfo heroInfo = DataManager.GetHeroInfo((uint)item.reward[0].second);
				HeroInfo hInfo=new HeroInfo();
				hInfo.heroId=(uint)item.reward[0].second;
				hInfo.playerId=UtilManager.GetPlayerInfo().id;
				hInfo.level=1 ;
				hInfo.star=heroInfo.defaultStar;
				hInfo.jie=0 ;
				hInfo.skills=new List<Save2DBStr>();
				// A granted hero gets skill entries 1 to 4; the first has second value 1 and the
				// rest 0.
				for(int i=0;i<4;i++)
				{
					Save2DBStr sInfo=new Save2DBStr();
					sInfo.first=i + 1 ;
					sInfo.second=i==0?(int)1:(int)0;
					hInfo.skills.Add(sInfo);
				}			
				
				UtilManager.GetHeroManager().AddHero(hInfo);
				
				GoodsIcon.mainTexture = ResourceManager.GetHeroHeadTexture(heroInfo.id.ToString(),false);			
				GoodsNum.text = heroInfo.name;						
				break;
			}
			case ShopType.Player:
			{
				UtilManager.RefreshMoney(num);
				
				UtilManager.Log("添加宝石" + num);				
				GoodsNum.text = string.Empty;
				NGUITools.SetActive(GoodsIcon.gameObject,false);
				NGUITools.SetActive(ZSIcon,true);
				break;
			}
		}
		GoodsNum.text = "  x"+item.reward[0].third;
		// A doubleVip of 100 is treated as no doubling offer and leaves the text empty.
		VipDouble.text = item.doubleVip==100?string.Empty:"VIP" +item.doubleVip+ "可领取双倍奖励";

		
		NGUITools.SetActive(Detail_Black.gameObject,true);
		NGUITools.SetActive(DoubleTips.gameObject,false);
		NGUITools.SetActive(GetGoods,true);

		// With the count raised and IsReceived set, later clicks on this slot no longer match the
		// claim condition in DetaisShow.
		TotalNumInt++;
		NGUITools.SetActive(todayItem.Received,true);
		todayItem.ItemSelf.color = Color.white;
		
		Received_HeadBorder.atlas = todayItem.Pinzhi.atlas;
		Received_HeadBorder.spriteName = todayItem.Pinzhi.spriteName;
		
		ReceivedDetails.PlayForward();
		ShowingFlag = ClickNum_ReceivedDetails;
		todayItem = null;
	}
	
	private void Quit(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		Destroy(gameObject);
	}
	void Update () 
	{
	
	}
}
