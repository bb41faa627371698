/*
 * Builds the growth-task list on the quest panel and handles claiming a task's reward. Start hides
 * the list until the panel's open scale tween finishes. SetTaskItem then spawns one QuestItem row
 * per task type, stacked downward using the shared position counter. OpenQuestDetail claims the
 * reward for GetRewaordID and clears the rows. It then spawns RewardItem rows counted by
 * reward_position, applies the reward to local player data and rebuilds the list. Quit plays the
 * tween in reverse; when it ends, tutorial prompts fire and the panel is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestPanel : MonoBehaviour {
    public UILabel panel_name;
    public UISprite btn_quit1;
    public UISprite btn_quit2;
    public UIPanel QuestList;
    public GameObject QuestDetail;
    public GameObject QuestDetail_bg;
    public GameObject btn_ok;

    /// <summary>
    /// Set in Start to this panel; QuitAnimationFinished reads it to anchor a tutorial prompt.
    /// </summary>
    public static QuestPanel instance_;

    private string PREFAB_QUEST = "QuestItem";
    private string PREFAB_REWARD = "RewardItem";
    /// <summary>
    /// Number of growth task types; SetTaskItem queries types 1 through QuestCount.
    /// </summary>
    private int QuestCount;
    /// <summary>
    /// Number of QuestItem rows currently spawned. It gives each row its y position and name
    /// suffix, so ClearGrowTaskList must reset it before a rebuild.
    /// </summary>
    private int position;
    /// <summary>
    /// Number of RewardItem rows in the detail popup; it sizes the popup and names the rows that
    /// CloseQuestDetai destroys.
    /// </summary>
    private int reward_position;
    /// <summary>
    /// Task whose reward OpenQuestDetail claims and RefreshCoinAndItem applies; nothing in this
    /// class assigns it.
    /// </summary>
    public uint GetRewaordID;
    private TweenScale CloseAnimation;
    private int strPosY = 140;
    private int lengthY = -140;
    
    void Start() {
        instance_ = this;
        QuestCount = UtilManager.GrowTaskTypeCount;
        panel_name.text = "任 务";
        // Stays hidden until the open tween finishes, when StartAnimationFinished shows it.
        QuestList.gameObject.SetActive(false);
        CloseAnimation = gameObject.GetComponent<TweenScale>();
        CloseAnimation.AddOnFinished(StartAnimationFinished);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit1.transform),Quit);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit2.transform),Quit);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_ok.transform), CloseQuestDetai);
        SetGrowTaskList();
    }

    /// <summary>
    /// Sends message 564 with an empty body; GetGrowTaskSen sends the same message from an
    /// instance.
    /// </summary>
    public static void Init() {
        BinaryStream stream = new BinaryStream((ushort)564);
        GameCenter.instance_.network_.StreamToServer(stream);
    }

    void GetGrowTaskSen() {
        BinaryStream stream = new BinaryStream((ushort)564);
        GameCenter.instance_.network_.StreamToServer(stream);
    }
    
    public void SetGrowTaskList() {
        // Two passes, so tasks in the Finish state are listed above tasks in the Not state;
        // position carries over between the passes.
        SetTaskItem(TaskState.Finish);
        SetTaskItem(TaskState.Not);
    }

    void SetTaskItem(TaskState ts) {
        string path = GamePath.S_PATH_UI + PREFAB_QUEST;
        // For each type, only the first task whose state is 0 or 1 is considered, because the
        // break runs whether or not it matched ts. That task gets a row only when its state equals
        // ts; tasks in other states are passed over and the scan goes on.
        for(int i = 0; i < QuestCount; i++) {
            List<CGrowTask> list = DataManager.GetGrowTaskList((GrowTaskType)(i + 1));
            foreach(CGrowTask task in list) {
                byte state = GrowTaskMgr.GetInstance().GetTaskState(task.id);
                if(state == 1 || state == 0) {
                    if(state == (byte)ts) {
                        // Rows step down by 140: position 0 sits at y=140, 1 at 0 and 2 at -140.
                        // The name QuestItem plus position lets ClearGrowTaskList find the row
                        // again.
                        GameObject item = ResourceManager.CreatePrefabToParent(path, QuestList.transform, 0, (strPosY + position * (lengthY)), PREFAB_QUEST + position);
                        int settmpscore1 = 0;
                        int settmpscore2 = 0;
                        bool settmpbool = false;
                        GrowTaskType id = (GrowTaskType)(i + 1);
                        // Level tasks show player level against condition[0]; level 8 of a target
                        // of 10 shows 8/10.
                        if(id == GrowTaskType.Level) {
                            settmpscore1 = (int)task.condition[0];
                            settmpscore2 = UtilManager.GetPlayerInfo().level;
                        }else if(id == GrowTaskType.HeroJinjie) {
                            settmpscore1 = (int)task.condition[0];
                            foreach(HeroInfo hero in UtilManager.GetHeroManager().heroList){ 
                                if(hero.jie >= task.condition[1])
                                    settmpscore2 += 1;
                            }
                        }else {
                            // Other types show 0/1 while the state is 0 and 1/1 when it is 1.
                            settmpscore1 = 1;
                            if(state == 0)
                                settmpscore2 = 0;
                            else if(state == 1)
                                settmpscore2 = 1;
                        }
                        if(state == 0)
                            settmpbool = false;
                        else if(state == 1)
                            settmpbool = true;            
                        // Current progress is passed before the target, and the bool is true only
                        // for state 1.
                        item.GetComponent<QuestItem>().SetQuestItem(task.name, task.desc, settmpscore2, settmpscore1, task.icon, task.rewardCoin, task.rewardItem, settmpbool, task.id);                        
                        position++;
                    }
                    break;
                }
            }
        }
    }
    
    public void OpenQuestDetail() {
        #region 新手引导
        // Tutorial prompt tied to task 18 while hero 3 is not yet owned.
        if(GetRewaordID == 18 && UtilManager.GetHeroManager().GetHeroInfo(3) == null)
	    {
		  	FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTGETHEROBYSP1,this.transform);
	    }
        #endregion

        GrowTaskMgr.GetInstance().GetReward(GetRewaordID);
        // Rows are cleared before SetGrowTaskList rebuilds them at the end, so names and positions
        // restart from zero instead of overlapping.
        ClearGrowTaskList();
        QuestDetail.SetActive(true);
        string path = GamePath.S_PATH_UI + PREFAB_REWARD;
        CGrowTask task = DataManager.GetGrowTask(GetRewaordID);
        foreach(Save2DBStr coin in task.rewardCoin) {
            // Reward rows step down by 55 from y=-90, so index 0 sits at -90 and index 1 at -145;
            // coins come first, then items.
            GameObject item = ResourceManager.CreatePrefabToParent(path, QuestDetail.transform, 0, (-90 - 55 * reward_position), PREFAB_REWARD + reward_position);
            item.GetComponent<RewardItem>().SetRewardItem(coin);
            reward_position++;
        }
        foreach(ThirdStr tmpitem in task.rewardItem) {
            GameObject item = ResourceManager.CreatePrefabToParent(path, QuestDetail.transform, 0, (-90 - 55 * reward_position), PREFAB_REWARD + reward_position);
            item.GetComponent<RewardItem>().SetRewardItem(tmpitem);
            reward_position++;
        }
        // Sizes follow the reward count: with 3 rewards the popup is 470x330, the inner background
        // 420x220, and the OK button sits at y=-275.
        QuestDetail.GetComponent<UISprite>().SetDimensions(470, 165 + 55 * reward_position);
        QuestDetail_bg.GetComponent<UISprite>().SetDimensions(420, 55 + 55 * reward_position);
        btn_ok.transform.localPosition = new Vector3(0, -110 - 55 * reward_position, 0);
        // Credits the claimed reward to local player data, so coins and items show it straight
        // away.
        RefreshCoinAndItem();
        DragPanelManager.RefreshDragPanelStatus();
        // Rebuilds the list so the claimed task appears in its new state.
        SetGrowTaskList();
    }

    void StartAnimationFinished() {
        // Runs when the open tween ends: it enables clipping, unhooks itself and shows the list.
        UtilManager.SetClipPanelWork(transform);
        CloseAnimation.RemoveOnFinished(new EventDelegate(StartAnimationFinished));
        QuestList.gameObject.SetActive(true);
    }

    void Quit(CtrlEventAcceptor acceptor, int flag, object obj) {
        // Hides the list first so it is not drawn while the panel shrinks.
        QuestList.gameObject.SetActive(false);
        CloseAnimation = gameObject.GetComponent<TweenScale>();
        CloseAnimation.PlayReverse();
        CloseAnimation.AddOnFinished(QuitAnimationFinished);
    }

    void QuitAnimationFinished() {
    		PlayerInfo playerinfo = UtilManager.GetPlayerInfo();
        // Shows at most one level-based tutorial prompt: the first condition that holds wins.
        if(playerinfo.level >= 3) {
            FirstHelpManager.setFirstHelp(FirstHelpManager.OPENSHOP, transform);
        }else if(playerinfo.level >= UtilManager.JYLv) {
            FirstHelpManager.setFirstHelp(FirstHelpManager.OPENHADRGATE, transform);
        }else if(playerinfo.level >= 10) {
            FirstHelpManager.setFirstHelp(FirstHelpManager.OPENARENA, transform);
        }else if(playerinfo.level >= 13) {
            FirstHelpManager.setFirstHelp(FirstHelpManager.OPENFUMO, transform);
        }
        // Compares the fragments needed for hero 3 with the number the player holds.
        int suipianCount = (int)DataManager.GetSuipianInfoByChangeID(3).count;
        int currSuipianCount = GameCenter.instance_.playerMgr_.GetSuipianHeroCount(3);                        
        if(currSuipianCount >= suipianCount){
           FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTGETHEROBYSP, QuestPanel.instance_.transform);
        }            
        CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
        // Once the reverse tween has ended, the panel is removed for good, so each opening creates
        // a new one.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    void CloseQuestDetai(CtrlEventAcceptor acceptor, int flag, object obj) {
        // Destroys RewardItem0 through RewardItem(reward_position-1), then resets the counter so
        // the next popup lays out from the top.
        for(int i = 0; i < reward_position; i++) {
            Destroy(QuestDetail.transform.FindChild("RewardItem" + i).gameObject);
        }
        reward_position = 0;
        QuestDetail.SetActive(false);
    }

    void ClearGrowTaskList() {
        for(int i = 0; i < position; i++) {
            // Uses the same naming scheme for list rows; resetting position lets SetGrowTaskList
            // start again at y=140.
            Destroy(QuestList.transform.FindChild("QuestItem" + i).gameObject);
        }
        position = 0;
    }

    void RefreshCoinAndItem() {
        CGrowTask task = DataManager.GetGrowTask(GetRewaordID);
        List<Save2DBStr> tmpcoins = task.rewardCoin;
        List<ThirdStr> tmpitems = task.rewardItem;
        // A coin entry's first value is read as a player stat and its second as the amount; types
        // without a case are ignored.
        foreach(Save2DBStr tmpcoin in tmpcoins) {
            switch((PlayeInfoType)tmpcoin.first) {
                case PlayeInfoType.Tili:
                    UtilManager.RefreshTili((int)tmpcoin.second);
                    break;
                case PlayeInfoType.Gold:
                    UtilManager.RefreshGold((int)tmpcoin.second);
                    break;
                case PlayeInfoType.Baoshi:
                    UtilManager.RefreshMoney((int)tmpcoin.second);
                    break;
                case PlayeInfoType.Exp:
                    UtilManager.GetPlayerManager().AddPlayerExp((uint)tmpcoin.second);
                    break;
            }
        }

        foreach(ThirdStr tmpitem in tmpitems) {
            // An item entry's first value is read as a shop type, its second as the id and its
            // third as the count; other types are ignored.
            switch((ShopType)tmpitem.first) {
                case ShopType.Suipian:
                    UtilManager.GetPlayerManager().AddSuipianList((uint)tmpitem.second, (int)tmpitem.third);
                    break;
                case ShopType.Equip:
                    UtilManager.GetPlayerManager().AddEquipList((uint)tmpitem.second, (int)tmpitem.third);
                    break;
                case ShopType.Item:
                    UtilManager.GetPlayerManager().AddItemList((uint)tmpitem.second, (int)tmpitem.third);
                    break;
            }
        }
    }
}
