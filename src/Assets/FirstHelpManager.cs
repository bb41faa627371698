/*
 * Drives the step-by-step tutorial guide from static CFirstHelp records. setFirstHelp picks a step
 * while the player's guide state for it is still HELP_NULL and sends FINISH_GUIDE to the server.
 * FinishFirstHelpRet then records the step locally, builds FirstHelpPanel, and either shows the
 * step or sets isGetNewBtn so that GetNewBtn can locate the target button. NextFirstHelp clicks
 * that button for the player and moves on until nextID is 0. All state is static, so one guide is
 * tracked at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FirstHelpManager:MonoBehaviour
{
    /// <summary>
    /// These are compared with PlayerManager.GetGuideState; setFirstHelp acts only on HELP_NULL,
    /// and any other value skips the step.
    /// </summary>
    public static int HELP_NULL = 0;
    public static int HELP_FINISH = 1;

    /// <summary>
    /// Help type ids passed to setFirstHelp and looked up with DataManager.GetFirstHelp.
    /// </summary>
    public static int FIRSTENTER = 1;                          //第一次登陆，来到主页面
    public static int FIRSTFIGHT = 2;                          //第一次背景战斗
    public static int FIRSTGETEQUIP = 3;                       //第一次背景战斗胜利
    public static int FIRSTGETQUEST = 4;                       //第一次任务满足可领取
    public static int OPENSKILLPOINT1 = 5;                     //开启技能点按钮
    public static int FIRSTGETHEROBYSP1 = 6;                   //第一次使用技能点抽卡
    public static int OPENHADRGATE = 7;                        //开启困难之门
    public static int FIRSTJINJIE = 8;                         //第一次英雄进阶
    public static int OPENSKILLPOINT = 9;                      //开启技能点
    public static int OPENSHOP = 10;                           //开启神秘商店
    public static int OPENARENA = 12;                          //开启对战
    public static int OPENTIMEGATE = 13;                       //开启时间之门
    public static int OPENHEROGATE = 14;                       //开启英雄之门
    public static int OPENFUMO = 15;                           //开启附魔
    public static int OPENYUANZHENG = 16;                      //开启远征
    public static int FIRSTJINHUA = 17;                        //第一次装备进阶
    public static int FIRSTNEWSHOP1 = 18;                      //开启限时打折
    public static int FIRSTNEWSHOP2 = 19;                      //开启限定商品
    public static int FIRSTCHANGEFIGHTMAP = 21;                //切换战场
    public static int FIRSTEQUIPFULL = 22;                     //当装备栏全部装满时
    public static int FIRSTHEROSPFULL = 23;                    //当技能栏全满时
    public static int FIRSTGETHEROBYSP = 24;                   //当技能栏全满，技能抽卡后

    /// <summary>
    /// Step ids that repeat once for each entry left in curDynamicTargetList before the guide moves
    /// on; see NextFirstHelp.
    /// </summary>
    private static int[] DynamicHelpID = new int[]{53};
              	

    public static CFirstHelp curExcuteFirstHelp;               //当前提示信息	
    public static CtrlEventAcceptor curClickBtn;               //当前按钮信息
    private static FirstHelpPanel curFirstHelpPanel;           //当前提示图片
    public static GameObject curDyanamicTarget;                //当前动态按钮
    public static List<GameObject> curDynamicTargetList;       //当前动态按钮队列

    public static bool isGetNewBtn = false;
    // Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// The step runs when the given target's name equals the record's targetName, or when the
    /// record is isAutoTurn, whatever the target is.
    /// </summary>
    public static void setFirstHelp(int helpType, Transform target, Transform dynamicTarget = null)
    {
        CFirstHelp fh = DataManager.GetFirstHelp(helpType);
        byte isHelp = UtilManager.GetPlayerManager().GetGuideState(fh.targetID);
        if(isHelp == HELP_NULL)
        {     
            if (fh.targetName == target.name)
            {
                curExcuteFirstHelp = fh;
                if(dynamicTarget != null)
                { curDyanamicTarget = dynamicTarget.gameObject;}
                FinishFirstHelpSen();
            }
            else if (fh.isAutoTurn)
            {
                curExcuteFirstHelp = fh;
                FinishFirstHelpSen();
            }
        }
    }

    /// <summary>
    /// Needs curFirstHelpPanel to exist when the step is not isShowPoint, since the panel is then
    /// used directly.
    /// </summary>
    private static void setNextFirstHelp(uint id)
    {
        CFirstHelp fh = DataManager.GetFirstHelp(id);
        curExcuteFirstHelp = fh;
        if(curExcuteFirstHelp.isShowPoint)
        { isGetNewBtn = true; }
        else
        { curFirstHelpPanel.setFirstHelpItem(curExcuteFirstHelp);}
    }

    /// <summary>
    /// Dynamic steps take the next queued target first, then the stored dynamic target, and fall
    /// back to a scene search by clickName.
    /// </summary>
    public static void GetNewBtn()
    {
        GameObject btn = null;
        if (!curExcuteFirstHelp.isDynamic)
        {
            btn = GameObject.Find(curExcuteFirstHelp.clickName);
        }
        else
        {
            if (curDynamicTargetList != null && curDynamicTargetList.Count > 0)
            { 
                curDyanamicTarget = curDynamicTargetList[0];
                curDynamicTargetList.Remove(curDynamicTargetList[0]);
            }
            
            if (curDyanamicTarget != null)
            {  
                btn = curDyanamicTarget;
            }
            else
            {
                btn = GameObject.Find(curExcuteFirstHelp.clickName);
            }
        }

        if (btn != null)
        {
            // If Main_bg under Btn_Main's parent is inactive, Btn_Main is clicked to open it
            // before the hint points at the button.
            if (curExcuteFirstHelp.isAutoDrag)
            {
                CtrlEventAcceptor mainBtn = GameObject.Find("Btn_Main").GetComponent<CtrlEventAcceptor>();
                bool isDragUp = mainBtn.transform.parent.Find("Main_bg").gameObject.activeSelf;
                if (!isDragUp)
                { mainBtn.OnClick(); }         
            }

            curFirstHelpPanel.btn_point.gameObject.SetActive(true);        
            curClickBtn = btn.GetComponent<CtrlEventAcceptor>();
            // A target whose clickName contains MainPanel but not MainDragPanel(Clone) is brought
            // into view by scrolling DragBG to the button's name first. Dynamic targets pass their
            // transform so the hint can be placed on them.
            if (curExcuteFirstHelp.clickName.Contains("MainPanel") && (!curExcuteFirstHelp.clickName.Contains("MainDragPanel(Clone)")))
            {//在底部
                DragBG.instance.MoveToItem(btn.name);             
                curFirstHelpPanel.setFirstHelpItem(curExcuteFirstHelp);           
            }
            else 
            {//不在底部
                if (curExcuteFirstHelp.isDynamic)
                {
                    curFirstHelpPanel.setFirstHelpItem(curExcuteFirstHelp, btn.transform);               
                }
                else
                {
                    curFirstHelpPanel.setFirstHelpItem(curExcuteFirstHelp);
                }
            }

            // Cleared only when a button was found, so while none exists isGetNewBtn stays true
            // for a later call.
            isGetNewBtn = false;
            
            
        }
        
    }

    public static void SetDynamicTarget(GameObject btn)
    {
        curDyanamicTarget = btn;
    }

    /// <summary>
    /// GetNewBtn consumes this list, removing its first element each time.
    /// </summary>
    public static void SetDynamicTargetList(List<GameObject> list)
    {
        curDynamicTargetList = list;
    }

    private static void FinishFirstHelpSen()
    {
        // Only the step's targetID is sent; the local guide state changes in FinishFirstHelpRet.
        BinaryStream blog = new BinaryStream((UInt16)MSGTYPE_C2LOGIC.FINISH_GUIDE);
        blog.WriteUint(curExcuteFirstHelp.targetID);

        GameCenter.instance_.network_.StreamToServer(blog);
    }


    public static void FinishFirstHelpRet()
    {
        UtilManager.GetPlayerManager().FinishGuide(curExcuteFirstHelp.targetID);
        // For auto-turn steps, the target panel is created under the default parent and every
        // other child there is destroyed, leaving that panel as the only one open.
        if (curExcuteFirstHelp.isAutoTurn)
        {
            string path = GamePath.S_PATH_UI + curExcuteFirstHelp.targetName;
            GameObject go = ResourceManager.GetPrefabInstance(path, ResourceManager.GetDefaultParent(), 0.0f, 0.0f, curExcuteFirstHelp.targetName);
            go.SetActive(true);

            foreach (Transform child in ResourceManager.GetDefaultParent())
            {
                if (child.name != curExcuteFirstHelp.targetName)
                {
                    GameObject.Destroy(child.gameObject);
                }
            }
        }    
        // EnterFirstHelp must run before the branch below, which uses curFirstHelpPanel.
        EnterFirstHelp();
        if (curExcuteFirstHelp.isShowPoint)
        { isGetNewBtn = true; }
        else
        { curFirstHelpPanel.setFirstHelpItem(curExcuteFirstHelp); }
    }

    static private bool isInDynamicID(int id)
    {
        foreach (int itemid in DynamicHelpID)
        {
            if (id == itemid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Instantiates FirstHelpPanel under the default parent and keeps its component for later
    /// steps.
    /// </summary>
    private static void EnterFirstHelp()
    {
        string path = GamePath.S_PATH_UI + "FirstHelpPanel";
        Transform transform = ResourceManager.GetDefaultParent();
        GameObject go = ResourceManager.GetPrefabInstance(path, transform, 0.0f, 0.0f, " ");
        curFirstHelpPanel = go.GetComponent<FirstHelpPanel>();
    }

    public static void CancelcurFirstHelp()
    {
        if (curFirstHelpPanel != null)
        {
            GameObject.Destroy(curFirstHelpPanel.gameObject);
        }
    }

    public static void NextFirstHelp()
    {
        // The guided button is clicked on the player's behalf before the step is marked finished.
        if (curClickBtn != null)
        {
            curClickBtn.OnClick();
        }

        UtilManager.GetPlayerManager().FinishGuide(curExcuteFirstHelp.targetID);
        if (curExcuteFirstHelp.nextID == 0)
        {
            GameObject.Destroy(curFirstHelpPanel.gameObject);
            curFirstHelpPanel = null;
        }
        else
        {
            // A step listed in DynamicHelpID is shown again while targets remain; otherwise the
            // guide advances to nextID.
            if (isInDynamicID((int)curExcuteFirstHelp.id) && curDynamicTargetList.Count > 0)
            {
                setNextFirstHelp(curExcuteFirstHelp.id);
            }
            else
            {
                setNextFirstHelp(curExcuteFirstHelp.nextID);
            }
        }
    }
}
