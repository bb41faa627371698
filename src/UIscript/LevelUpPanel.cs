/*
 * Shows the level-up summary: old and new values for player level, hero level, stamina and the max
 * value from the player exp table. Each is laid out left to right as a label, an arrow and a
 * second label. Init also adds the stamina earned for the levels gained, lists features whose
 * unlock level was reached, and completes level-based grow tasks. Closing plays ts_Bg_Content
 * forward; when it finishes, DestroyThis shows first-time help for certain unlocked features and
 * then removes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelUpPanel : MonoBehaviour {
    public UISprite Bg_Content;
    public Transform Btn_Quit,bg_black;

    public UILabel NowLevel;
    public Transform ToImg_Level;
    public UILabel AfterLevel;

    public UILabel NowTili;
    public Transform ToImg_Tili;
    public UILabel AfterTili;

    public UILabel NowMax;
    public Transform ToImg_Max;
    public UILabel AfterMax;

    public UILabel NowLv_Hero;
    public Transform ToImg_HeroLevel;
    public UILabel AfterLv_Hero;

    public GameObject UnLock;
    public UILabel UnLockLabel;  //解锁说明
    
    public TweenScale ts_Bg_Content;
    int Spacing = 10, RowHeight = 40;

    private bool IsNowOpenJJC = false;

    public UnLockPanel UnLockPanel_;
    /// <summary>
    /// Feature unlock table. ChangeString and ChangeSprName collect the label and sprite name of
    /// each feature unlocked by this level-up; UnLockFun fills them, and SetUnLock and
    /// isOpenStringIn read them.
    /// </summary>
    List<UnLock_LevelUP> UnLockList;
    List<string> ChangeString,ChangeSprName;
    public static LevelUpPanel instance_;
    

	/// <summary>
	/// Unity constructs the component, so the table exists before Init runs. Only these six types
	/// appear in it, so the other cases in UnLockFun are reached only if entries are added here.
	/// </summary>
	public LevelUpPanel()
    {
        List<UnLock_LevelUP> l1 = new List<UnLock_LevelUP>();
        l1.Add(new UnLock_LevelUP(UnLockType.Jingji, 10));
        l1.Add(new UnLock_LevelUP(UnLockType.Jingying, UtilManager.JYLv));
        l1.Add(new UnLock_LevelUP(UnLockType.Fumo, 13));
        l1.Add(new UnLock_LevelUP(UnLockType.Quest, 4));
        l1.Add(new UnLock_LevelUP(UnLockType.Jineng, 2));
        l1.Add(new UnLock_LevelUP(UnLockType.Shop, 3));
        this.UnLockList = l1;
        this.ChangeString = new List<string>();
        this.ChangeSprName = new List<string>();
    }
    /// <summary>
    /// nowLevel is the level before the gain and UpLevelNum is the number of levels gained; the new
    /// player level is read from PlayerInfo.
    /// </summary>
    public void Init(ushort nowLevel, ushort UpLevelNum)
    {
        string path = GamePath.S_PATH_AUDIO + "Common/LevelUp";
        AudioManager.Instance_.AddAudio(path, false, 1.0f);
        LevelUpPanel.instance_ = this;
        this.NowLevel.text =  nowLevel.ToString();
        // Each row places its arrow Spacing pixels past the current label's width, and the
        // new-value label Spacing pixels past the arrow, so longer numbers push both to the right.
        ToImg_Level.localPosition = NowLevel.transform.localPosition + Vector3.right * (NowLevel.width + Spacing);
        AfterLevel.transform.localPosition = ToImg_Level.localPosition + Vector3.right * (ToImg_Level.GetComponent<UISprite>().width + Spacing);
        AfterLevel.text =  (nowLevel + UpLevelNum).ToString();
        NowLv_Hero.text = nowLevel.ToString();
        ToImg_HeroLevel.localPosition = NowLv_Hero.transform.localPosition + Vector3.right * (NowLevel.width + Spacing);
        AfterLv_Hero.transform.localPosition = ToImg_HeroLevel.localPosition + Vector3.right * (ToImg_HeroLevel.GetComponent<UISprite>().width + Spacing);
        AfterLv_Hero.text = (nowLevel + UpLevelNum).ToString();

        PlayerInfo info = UtilManager.GetPlayerInfo();
        //升级  体力~~~  
        float expFourth=0;
        // Stamina gain is the sum of the exp table's fourth column for every level passed. Going
        // from nowLevel 5 to player level 7 adds levels 5 and 6. The sum is shown and also applied
        // to the player through RefreshTili.
        for (ushort i = nowLevel; i < info.level; i++)
        {
            FourthStr playerLevelXml = DataManager.GetPlayerExp(i);
            expFourth += playerLevelXml.fourth;
        }
        uint level = info.tili;
        this.NowTili.text = level.ToString();
        ToImg_Tili.localPosition = NowTili.transform.localPosition + Vector3.right * (NowTili.width + Spacing);
        AfterTili.transform.localPosition = ToImg_Tili.localPosition + Vector3.right * (ToImg_Tili.GetComponent<UISprite>().width + Spacing);
        AfterTili.text =  (level + expFourth).ToString();
        UtilManager.RefreshTili((int)expFourth);

        // The max row shows the exp table's third column at the old level and at the new level.
        this.NowMax.text = DataManager.GetPlayerExp(nowLevel).third.ToString();
        ToImg_Max.localPosition = NowMax.transform.localPosition + Vector3.right * (NowMax.width + Spacing);
        AfterMax.transform.localPosition = ToImg_Max.localPosition + Vector3.right * (ToImg_Max.GetComponent<UISprite>().width + Spacing);
        this.AfterMax.text = DataManager.GetPlayerExp(info.level).third.ToString();


        // ChangeString is reset so that a reused panel lists only this level-up's unlocks.
        ChangeString.Clear();
        IsNowOpenJJC = false;
        //解锁功能
        for (uint i = UpLevelNum - 1u; i>= 0; i--)
        {
            // i runs from UpLevelNum - 1 down to 0, so each level gained is checked oldest first:
            // at player level 10 with 3 levels gained, it checks levels 8, 9 and 10. An unsigned
            // counter can't drop below zero, so the break at i == 0 is what ends the loop.
            UnLock_LevelUP state = this.UnLockList.Find(a => a.Level == info.level - i);
            if (state != null)
            {
                this.UnLockFun(state.type);
            }
            if (i == 0)
            {
                break;
            }
        }
        
        // With no unlocks, the unlock row stays hidden. Otherwise the background grows by one
        // RowHeight to fit it.
        if (ChangeString.Count == 0)
        {
            NGUITools.SetActive(this.UnLock, false);
        }
        else
        {
            NGUITools.SetActive(this.UnLock, true);
            this.Bg_Content.height += RowHeight;
            SetUnLock();
        }
        
        // Marks as finished every level-type grow task whose first condition value is at or below
        // the new level.
        List<CGrowTask> tasks = DataManager.GetGrowTaskList( GrowTaskType.Level);
        foreach (CGrowTask task in tasks)
        {
            if (info.level >= task.condition[0])
            {
                GrowTaskMgr.GetInstance().FinishTask(task.id);
            }
        }
    }
    /// <summary>
    /// Joins the unlock labels with commas and drops the trailing one; Init calls this only when
    /// ChangeString has items, so there is always a comma to remove. It then opens UnLockPanel_
    /// with both lists.
    /// </summary>
    void SetUnLock()
    {
        System.Text.StringBuilder sb=new System.Text.StringBuilder();
        ChangeString.ForEach(a => {
            sb.Append(a + ",");
        });
        sb.Remove(sb.Length-1,1);
        UnLockLabel.text = sb.ToString();
        NGUITools.SetActive(this.UnLockPanel_.gameObject, true);
        UnLockPanel_.Init(this.ChangeString,ChangeSprName);
    }
    /// <summary>
    /// Adds the label and sprite name for one feature as a pair. The label texts must match the
    /// strings DestroyThis checks, or the first-time help for that feature won't show.
    /// </summary>
    void UnLockFun(UnLockType unlock)
    {
        NGUITools.SetActive(UnLock, true);
        switch (unlock)
        {
            case UnLockType.Jingji:
                //竞技场开放
                ChangeString.Add("竞技场功能");
                ChangeSprName.Add("jingjichang");
                IsNowOpenJJC = true;
                break;
            case UnLockType.Jingying:
                //精英模式
                ChangeString.Add("关卡精英模式");
                ChangeSprName.Add("jingying");
                break;
            case UnLockType.Fumo:
                //可以附魔啦
                ChangeString.Add("装备附魔");
                ChangeSprName.Add("fumo");
                break;
            case UnLockType.Party:
                //公会
                ChangeString.Add("公会");
                ChangeSprName.Add("gonghui");
                break;
            case UnLockType.HeroFight:
                //英雄模拟战
                ChangeString.Add("英雄模拟战");
                ChangeSprName.Add("yingxiongmoni");
                break;
            case UnLockType.PartyFight:
                //公会资源战
                ChangeString.Add("公会资源战");
                ChangeSprName.Add("gonghuiziyuan");
                break;
            case UnLockType.Yuanzheng:
                //世界挑战
                ChangeString.Add("世界挑战");
                ChangeSprName.Add("shijietiaozhan");
                break;
            case UnLockType.Quest:
                //每日任务
                ChangeString.Add("日常任务");
                ChangeSprName.Add("quest");
                break;
            case UnLockType.Shop:
                //商店
                ChangeString.Add("商店");
                ChangeSprName.Add("shop");
                break;
            case UnLockType.Jineng:
                //技能
                ChangeString.Add("技能");
                ChangeSprName.Add("jineng");
                break;
            default:
                break;
        }
    }

	// Use this for initialization
	void Start () {
        // The close button and the dark backdrop both start the closing tween.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit), QuitLevelUP);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(bg_black), QuitLevelUP);
	}
    void QuitLevelUP(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Destruction waits for the tween's finish callback, so the panel animates out first.
        ts_Bg_Content.AddOnFinished(DestroyThis);
        ts_Bg_Content.PlayForward();
    }
    void DestroyThis()
    {
        // First-time help is skipped while a quest or activity panel instance is open; the panel
        // is destroyed either way.
        if (GameObject.Find("QuestPanel(Clone)") == null && GameObject.Find("ActivityPanel(Clone)") == null)
        {
            if(isOpenStringIn("商店")){
                FirstHelpManager.setFirstHelp(FirstHelpManager.OPENSHOP,transform);
            }
            if(isOpenStringIn("关卡精英模式")){
                FirstHelpManager.setFirstHelp(FirstHelpManager.OPENHADRGATE,transform);
            }
            if(isOpenStringIn("竞技场功能")){
                FirstHelpManager.setFirstHelp(FirstHelpManager.OPENARENA,transform);
            }
            if(isOpenStringIn("装备附魔")){
                FirstHelpManager.setFirstHelp(FirstHelpManager.OPENFUMO,transform);
            }
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Linear, exact-text lookup in this level-up's unlock labels.
    /// </summary>
    bool isOpenStringIn(string name)
    {
        foreach (string str in ChangeString)
        {
            if (name == str)
                return true;
        }
        return false;
    }
  
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Pairs a feature with the player level at which it unlocks; Init matches Level against each
    /// level gained.
    /// </summary>
    class UnLock_LevelUP
    {
        internal UnLockType type;
        internal uint Level;

        internal UnLock_LevelUP(UnLockType unlock,uint lv)
        {
            this.Level = lv;
            this.type = unlock;
        }
    }
    /// <summary>
    /// Numbering starts at 1.
    /// </summary>
    enum UnLockType
    {
        Jingji = 1,
        Jingying,
        Fumo,
        Party,
        HeroFight,
        PartyFight,
        Yuanzheng,
        Quest,
        Jineng,
        Shop,
    }

}
