/*
 * Shows and confirms a fragment-combine dialog. SetCombinePanel fills the labels from a (fragment
 * id, owned count) pair and stores combineId. The combine button checks the label values and sends
 * the request. CombineItemRet then applies the result locally and closes the dialog. The labels
 * double as state, so SetCombinePanel must run before a click or a reply is handled.
 */
using UnityEngine;

public class CombinePanel : MonoBehaviour {
	
	public UILabel title;
	
	//合成界面
	public UILabel cur_suipian;//目前碎片数
	public UILabel need_suipian;//合成需要碎片数
	public UILabel combine_name;//要合成的名称
	public UILabel cost_lab;//合成花费
	public UISprite cost_icon;//合成花费
	public UITexture combine_suipian;//碎片图标
	public UITexture combine_item;//要合成的碎片对应的道具
	public UISprite sp_color;//左颜色框
	public UISprite combine_color;//道具框
	
	public UISprite btn_quit1;//合成关闭
	public UISprite btn_quit2;//合成关闭
	public UISprite btn_combine;//合成按钮
	
	/// <summary>
	/// Static handle assigned in Start; it points at the most recently started instance.
	/// </summary>
	public static CombinePanel instance_;
	private uint combineId;
	private string TITLE = "合成";
	private string JUANZHOU ="卷轴";
	private TweenScale CloseAnimation;
	
	void Start () 
	{
		instance_ = this;
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_combine.transform),CombineItemSen);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit1.transform),Quit);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit2.transform),Quit);
		
	}
	
	private void CombineItemSen(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		// The checks run only when IsNullIdTips returns true for combineId; they read counts back
		// from the label texts, so 3 owned against 5 needed stops with a tip before anything is
		// sent.
		if (UtilManager.IsNullIdTips(combineId,"CombinePanel GetCombineID Fail!"))
		{
			PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
			if (int.Parse(cur_suipian.text) < int.Parse(need_suipian.text))
			{
				UtilManager.IsNullTips(null, "碎片不足，无法合成");
				return;
			}
			if (int.Parse(cost_lab.text) > (int)playerInfo.gold)
			{
				UtilManager.IsNullTips(null,"金币不足，无法合成");
				return;				
			}
			// The request carries only the fragment id; counts and cost stay client-side.
			BinaryStream mBS = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HECHENG_SUIPIAN);
			Debug.Log("合成碎片ID："+combineId);
			mBS.WriteUint(combineId);
			GameCenter.instance_.network_.StreamToServer(mBS);		
		}		

	}
	public void CombineItemRet()
	{
		UtilManager.IsNullTips(null, "碎片合成成功");
		
		// Local bookkeeping mirrors the combine: it removes the needed fragment count, subtracts
		// the displayed cost from gold, and adds one of the item the fragment changes into.
		GameCenter.instance_.playerMgr_.RemoveSuipianList(combineId,int.Parse(need_suipian.text));
		UtilManager.RefreshGold(-int.Parse(cost_lab.text));
		CSuipianInfo SuipianInfo = DataManager.GetSuipianInfo(combineId);
		GameCenter.instance_.playerMgr_.AddEquipList(SuipianInfo.changeId,1);
		BagCombinePanel.instance_.CreateBagCombineItem();

		Quit(null,0,null);//关闭
	}
	
	public void SetCombinePanel(Save2DBStr sInfo)
	{
		combineId = (uint)sInfo.first;
		
		CSuipianInfo SuipianInfo = DataManager.GetSuipianInfo(combineId);
		CEquipInfo EquipInfo = DataManager.GetEquipInfo(SuipianInfo.changeId);
		title.text = TITLE + EquipInfo.name;
		
		//合成界面设置
		SuipianType suitype = (SuipianType)SuipianInfo.type;

		sp_color.spriteName = UtilManager.color_SuipianName + EquipInfo.pingzhi;
		combine_color.spriteName = UtilManager.color_EquipName + EquipInfo.pingzhi;
		switch (suitype)
		{
		case SuipianType.Equip:
			{
				combine_name.text = EquipInfo.name;
				break;
			}
	    case SuipianType.Juanzhou:
			{
				combine_name.text = EquipInfo.name + JUANZHOU;
				break;
			}
		}
		//设置碎片所对应的图片
		combine_item.mainTexture = ResourceManager.GetItemTexture(EquipInfo.iconId.ToString());
		combine_suipian.mainTexture = ResourceManager.GetItemTexture(EquipInfo.iconId.ToString());
		
		
		cur_suipian.text = sInfo.second.ToString();
		need_suipian.text = SuipianInfo.count.ToString();
		
		cost_lab.text = EquipInfo.hechengValue.ToString();
		
	} 
	
	private void Quit(CtrlEventAcceptor acceptor,int flag,System.Object obj)
	{
		// Closing plays the scale tween backwards and deactivates the object when the tween
		// finishes instead of destroying it, so a later SetCombinePanel call can reuse the panel.
		CloseAnimation = gameObject.GetComponent<TweenScale>();
		CloseAnimation.PlayReverse();
		CloseAnimation.AddOnFinished(QuitAnimationFinished);
	}

	private void QuitAnimationFinished()
	{
		CloseAnimation.RemoveOnFinished(new EventDelegate(this.QuitAnimationFinished));
		gameObject.SetActive(false);
	}
}
