/*
 * Draws one tutorial step: a pointer over a target, an optional talk bubble, and a click handler
 * that moves to the next step through FirstHelpManager. The three setFirstHelpItem overloads
 * differ only in where the pointer goes. They use a transform's summed local offsets, a given
 * position, or the step's own coordinates. Update polls FirstHelpManager.isGetNewBtn each frame
 * and calls GetNewBtn when it is set.
 */
using UnityEngine;

public class FirstHelpPanel : MonoBehaviour
{	
	public UISprite black;
	public UISprite btn_point;
	
	public GameObject talk;
	public UISprite talk_bg;
	public UILabel talk_lab;	
	
	void Start () {
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_point.transform),ClickFirstHelp);
	}
	
	void Update () {
		if(FirstHelpManager.isGetNewBtn)
			FirstHelpManager.GetNewBtn();
	}

	public void setFirstHelpItem(CFirstHelp unit,Transform trans)
	{
		Transform tempTrans = trans;
		Vector3 pos;
		pos = new Vector3();
		// Adds localPosition up the parent chain until it reaches the object named like the UI
		// camera, so that object must be an ancestor; scale and rotation are not applied.
		while(tempTrans.name != UICamera.mainCamera.name)
		{
			pos += tempTrans.localPosition;
			tempTrans = tempTrans.parent;
		}
		btn_point.transform.localPosition = pos;
		
		if (unit.talk == string.Empty)
			talk.SetActive(false);
		else
		{
			talk_lab.text = unit.talk;
			talk.transform.localPosition = new Vector3(unit.talkX,unit.talkY);
			talk.SetActive(true);
		}
		
		// When the pointer is hidden, a click on the dark overlay advances the step instead.
		if (!unit.isShowPoint)
		{
			btn_point.gameObject.SetActive(false);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(black.transform),ClickFirstHelp);
		}
	}
	public void setFirstHelpItem(CFirstHelp unit,Vector3 pos)
	{
		btn_point.transform.localPosition = pos;
		
		if (unit.talk == string.Empty)
			talk.SetActive(false);
		else
		{
			talk_lab.text = unit.talk;
			talk.transform.localPosition = new Vector3(unit.talkX,unit.talkY);
			talk.SetActive(true);
		}
		
		if (!unit.isShowPoint)
		{
			btn_point.gameObject.SetActive(false);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(black.transform),ClickFirstHelp);
		}
	}
	public void setFirstHelpItem(CFirstHelp unit)
	{
		btn_point.transform.localPosition = new Vector3(unit.pointX,unit.pointY);
		if (unit.talk == string.Empty)
			talk.SetActive(false);
		else
		{
			talk_lab.text = unit.talk;
			talk.transform.localPosition = new Vector3(unit.talkX,unit.talkY);
			talk.SetActive(true);
		}
		
		if (!unit.isShowPoint)
		{
			btn_point.gameObject.SetActive(false);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(black.transform),ClickFirstHelp);
		}
	}
	public void ClickFirstHelp(CtrlEventAcceptor acceptor,int flag,System.Object obj)
	{
		// Removes the overlay's click listener first, so it can't fire during the next step.
		CtrlEventManager.RemoveCallBack(UtilManager.GetFullName(black.transform),CtrlEventId.ON_CLICK);
		btn_point.gameObject.SetActive(false);
		FirstHelpManager.NextFirstHelp();
	}
}
