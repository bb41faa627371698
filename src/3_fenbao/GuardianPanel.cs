/*
 * Shows the guild guardian beast and the player's own guardian beast. Init derives the guild level
 * and tier from the average progress of all members, then sets the player's own level, tier, exp
 * and type. The property setters refresh labels, reload CShouhushou rows and redraw attribute
 * rows. Button handlers send UP_SHOUHU or CHANGE_PARTY_SHOUHU requests. The replies arrive through
 * the public *Ret methods via the static Instance_, with Up_MoneyType and nowChangeType carrying
 * the request's choice over to the reply. Level and tier each run 1 to 10 and are counted as
 * (level-1)*10+(tier-1) progress steps, from 0 to 99.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GuardianPanel : MonoBehaviour
{
    const int AttributeHeight = 25;
    List<party_member_t> MemberList;
    /// <summary>
    /// The sum of progress steps across all members. SetPartyGuardian averages it to get the guild
    /// level and tier.
    /// </summary>
    int PartyGuarSum;

    #region 控件
    //Party
    public Transform Btn_Quit_Party;
    public Transform Btn_SelfGuardian;
    public GameObject PartyGuardian;
    public Transform Btn_ChangeType_Party;
    public Transform Attributes_Party;
    public UILabel ShouhuLevel_Party;
    public UILabel ShouhuJie_Party;
    public UISprite GuardianImg_Party;
    /// <summary>
    /// Data row for the player's guardian at its current level and tier. totalExp, the upgrade
    /// costs and playerAdd are read from it.
    /// </summary>
    CShouhushou CMyShouhu_; 
    CShouhushou CPartyShouhu;
    /// <summary>
    /// The level 10, tier 10 row. Both attribute lists use it as the maximum shown for each
    /// attribute.
    /// </summary>
    CShouhushou MaxShouhu_Party;
    /// <summary>
    /// 0 means the free type change is still unused. ChangePartyShouhuTypeRet treats that change as
    /// free and then sets this to 1.
    /// </summary>
    byte ShouhuCount;
    //Self
    public Transform Btn_Quit_Self;
    public Transform Btn_PartyGuardian;
    public GameObject SelfGuardian;
    public UISlider JieExp_Self;
    public UILabel ShouhuLevel_Self;
    public UILabel ShouhuJie_Self;
    public Transform Attributes_Self;
    public UISprite GuardianImg_Self;
    //Change
    public GameObject ChangeType;
    public Transform Btn_Minjie;
    public Transform Btn_Zhili;
    public Transform Btn_Liliang;
    public Transform Btn_Quit_ChangeType;
    //UpShouhu
    public Transform Btn_BaoshiUp;
    public Transform Btn_GoldUp;
    public UILabel UpGoldNum;
    public UILabel UpBaoshiNum;
    public UISprite AddDetails;
    public UILabel AddNum;
    
    #endregion

    public static GuardianPanel Instance_;

    private float shouhuExp_Self;
    byte nowChangeType;
    private float ShouhuExp_Self
    {
        get { return shouhuExp_Self; }
        // Adding exp that reaches totalExp subtracts it and advances one step: the tier goes up,
        // or at tier 10 the level goes up and the tier resets to 1. Costs and the data row are
        // then reloaded. Leftover exp above the new row's totalExp recurses for another step.
        // Example: totalExp 100, value 250, next totalExp 120 gives leftover 150; 150 > 120, so it
        // recurses and ends at 30 after two steps.
        set
        {

            // At 10/10 the incoming value is discarded, the bar is shown full and both upgrade
            // buttons are hidden.
            if (Jie_Self == 10 && Level_Self == 10)
            {
                UtilManager.IsNullTips(null, "恭喜,您的守护兽满级了");
                JieExp_Self.value = 1;
                NGUITools.SetActive(Btn_BaoshiUp.gameObject, false);
                NGUITools.SetActive(Btn_GoldUp.gameObject, false);
                return;
            }
            float shouhuExp = value;
            if (value >= CMyShouhu_.totalExp)
            {
                shouhuExp = value - CMyShouhu_.totalExp;
                // Each step of the player's own guardian is one step of the guild sum. Because the
                // guild value is an average, it moves only every MemberList.Count steps.
                PartyGuarSum++;
                SetPartyGuardian();
                CPartyShouhu = DataManager.GetShouhu(GuildType, Level_Party, Jie_Party);
                SetPartyDetails();
                
                if (Jie_Self == 10)
                {
                    //升级
                    UtilManager.IsNullTips(null, "恭喜,您的守护兽升级了");
                    Level_Self++;
                    Jie_Self = 1;
                }
                else
                {
                    //升阶
                    UtilManager.IsNullTips(null, "恭喜,您的守护兽升阶了");
                    Jie_Self++;
                }
                CMyShouhu_ = DataManager.GetShouhu(MyType, Level_Self, Jie_Self);
                SetSelfDetails();
                UpGoldNum.text = CMyShouhu_.goldValue.ToString();
                UpBaoshiNum.text = CMyShouhu_.baoshiValue.ToString();
            }
            shouhuExp_Self = shouhuExp;
            JieExp_Self.value = shouhuExp / CMyShouhu_.totalExp;
            if (Level_Self == 10 && Jie_Self == 10)
            {
                JieExp_Self.value = 1;
                NGUITools.SetActive(Btn_BaoshiUp.gameObject, false);
                NGUITools.SetActive(Btn_GoldUp.gameObject, false);
            }
            if (shouhuExp > CMyShouhu_.totalExp)
            {
                ShouhuExp_Self = shouhuExp;
            }
        }
    }
    byte level_Self, jie_Self;
    /// <summary>
    /// The Level and Jie setters only store the value and rewrite their label. The [ff5000] tag
    /// colours the number in NGUI text.
    /// </summary>
    private byte Level_Self
    {
        get { return level_Self; }
        set
        {
            level_Self = value;
            ShouhuLevel_Self.text = "我的守护兽等级: [ff5000]" + value;
        }
    }
    private byte Jie_Self
    {
        get { return jie_Self; }
        set
        {
            jie_Self = value;
            ShouhuJie_Self.text = "我的守护兽阶级: [ff5000]" + value;
        }
    }


    byte level_Party, jie_Party;
    private byte Level_Party
    {
        get { return level_Party; }
        set
        {
            level_Party = value;
            ShouhuLevel_Party.text = "公会守护兽等级: [ff5000]" + value;
        }
    }
    private byte Jie_Party
    {
        get { return jie_Party; }
        set
        {
            jie_Party = value;
            ShouhuJie_Party.text = "公会守护兽阶级: [ff5000]" + value;
        }
    }

    byte myType;
    /// <summary>
    /// Reloads the row using the current Level_Self and Jie_Self, so those must be set first. Init
    /// does this by setting MyType last. The sprite name is the enum member's name.
    /// </summary>
    private byte MyType
    {
        get { return myType; }
        set
        {
            myType = value;
            GuardianImg_Self.spriteName = ((ChengzhangType)value).ToString();
            CMyShouhu_ = DataManager.GetShouhu(value, Level_Self, Jie_Self);
            SetSelfDetails();
        }
    }

    byte guildType;
    /// <summary>
    /// Reads Level_Party and Jie_Party, so SetPartyGuardian must run before this setter. Init keeps
    /// that order. MaxShouhu_Party is loaded before SetPartyDetails because that method reads it.
    /// </summary>
    private byte GuildType {
        get { return guildType; }
        set
        {
            guildType = value;
            CPartyShouhu = DataManager.GetShouhu(value, Level_Party, Jie_Party);
            MaxShouhu_Party = DataManager.GetShouhu(value, 10, 10);
            GuardianImg_Party.spriteName = ((ChengzhangType)value).ToString();
            SetPartyDetails();
        }
    }
    

    /// <summary>
    /// Attribute ids shown for each guardian type. Entry i goes to the child named "Attribute"+i,
    /// so the containers need that many such children.
    /// </summary>
    int[] LiliangShouhu = new int[9] { 1, 7, 8, 5, 4, 13, 9, 15, 11 };
    int[] MinjieShouhu = new int[10] { 3, 4, 13, 15, 1, 2, 9, 8, 7, 5 };
    int[] ZhiliShouhu = new int[10] { 2, 7, 6, 17, 14, 1, 3, 8, 10, 5 };
    int[] SelfShouhu = new int[13] { 6, 4, 1, 2, 3, 8, 5, 7, 13, 14, 15, 9, 10 };
    int ChangeTypeBaoshi = 200;
    string AttributeStr = "Attribute";

    public void Init(List<party_member_t> memberList, party_shouhu_t myShouhu, byte guildType, byte shouhuCount,byte MyPosition)
    {
        NGUITools.SetActive(ChangeType, false);
        NGUITools.SetActive(SelfGuardian, false);
        NGUITools.SetActive(PartyGuardian, true);

        // Only positions 1 and 2 see the button for changing the guild type.
        NGUITools.SetActive(Btn_ChangeType_Party.gameObject, MyPosition == 1 || MyPosition == 2);

        MemberList = memberList;
        CMyShouhu_ = DataManager.GetShouhu(guildType, myShouhu.ShouhuLevel, myShouhu.ShouhuJie);
        UtilManager.IsNullTips(null,"公会守护兽需要公会成员都拥有守护兽后才能加上,暂用1级1阶代替");
        // The local player is skipped here and added from myShouhu below, so their progress comes
        // from myShouhu rather than from the list entry. Example: level 2, tier 3 adds 10+2 = 12
        // steps.
        for (int i = 0; i < MemberList.Count; i++)
        {
            if (MemberList[i].playerId == UtilManager.GetPlayerInfo().id)
            {
                continue;
            }
            PartyGuarSum += (MemberList[i].shouhuLevel - 1) * 10 + MemberList[i].shouhuJie - 1;
        }
        PartyGuarSum += (myShouhu.ShouhuLevel - 1) * 10 + myShouhu.ShouhuJie - 1;
        SetPartyGuardian();
        GuildType = guildType;
        MaxShouhu_Party = DataManager.GetShouhu(guildType, 10, 10);

        // Level and tier must be set before the exp, because the exp setter checks for 10/10 and
        // may advance a step.
        Level_Self = myShouhu.ShouhuLevel;
        Jie_Self = myShouhu.ShouhuJie;
        ShouhuExp_Self = myShouhu.ShouhuExp;
        MyType = guildType;

        UpGoldNum.text = CMyShouhu_.goldValue.ToString();
        UpBaoshiNum.text = CMyShouhu_.baoshiValue.ToString();

        SetPartyDetails();
        SetSelfDetails();

        ShouhuCount = shouhuCount;
    }

    void SetPartyGuardian()
    {
        // Uses integer division, and MemberList must not be empty. Example: 4 members with a sum
        // of 39 gives 9, which is level 1, tier 10. A sum of 40 gives 10, which is level 2, tier
        // 1.
        Level_Party = (byte)((PartyGuarSum / MemberList.Count) / 10 + 1);
        Jie_Party = (byte)((PartyGuarSum / MemberList.Count) % 10 + 1);
    }

    
    // Use this for initialization
    void Start()
    {
        // Instance_ is set here, so server replies can reach the panel only after Start has run.
        // Each button's flag is either a growth type or a currency type.
        Instance_ = this;
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit_Party), Quit, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit_Self), Quit, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_ChangeType_Party), ShowChangeType, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit_ChangeType), HideChangeType, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Minjie), ChangeShouhuTypeSen, (int)ChengzhangType.Minjie);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Zhili), ChangeShouhuTypeSen, (int)ChengzhangType.Zhili);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Liliang), ChangeShouhuTypeSen, (int)ChengzhangType.Liliang);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_GoldUp), UpShouhuSen, (int)PlayeInfoType.Gold);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_BaoshiUp), UpShouhuSen, (int)PlayeInfoType.Baoshi);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_SelfGuardian), ShowSelfGuardian, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_PartyGuardian), ShowPartyGuardian, 0);
    }

    void ShowPartyGuardian(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(PartyGuardian, true);
        NGUITools.SetActive(SelfGuardian, false);
    }

    void ShowSelfGuardian(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(PartyGuardian, false);
        NGUITools.SetActive(SelfGuardian, true);
    }

    void HideChangeType(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The change-type view cannot be closed until a guardian row exists.
        if (CMyShouhu_ == null)
        {
            UtilManager.IsNullTips(null, "请先选择公会守护兽类型");
            return;
        }
        
        NGUITools.SetActive(ChangeType, false);
        NGUITools.SetActive(PartyGuardian, true);
    }

    void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        Destroy(gameObject);
    }

    void SetPartyDetails()
    {
        int[] nowType;
        // Unknown types fall through to the Zhili list.
        switch ((ChengzhangType)GuildType)
        {
            case ChengzhangType.Liliang:
                nowType = LiliangShouhu;
                break;
            case ChengzhangType.Minjie:
                nowType = MinjieShouhu;
                break;
            case ChengzhangType.Zhili:
            default:
                nowType = ZhiliShouhu;
                break;
        }
        
        for (int i = 0; i < nowType.Length; i++)
        {
            Transform trans = Attributes_Party.FindChild(AttributeStr + i);
            // A missing attribute in the current row shows as 0. The maximum is looked up
            // directly, so every listed id must exist in the max row's monsterAdd.
            Save2DBStr ssss = CPartyShouhu.monsterAdd.Find(a => a.first == nowType[i]);
            float Num = ssss == null ? 0 : ssss.second;
            trans.GetComponent<AttributeItem>().Init(nowType[i], Num, MaxShouhu_Party.monsterAdd.Find(a => a.first == nowType[i]).second);
            NGUITools.SetActive(trans.gameObject, true);
        }
        // Hides children past this type's list, because the lists differ in length (9 or 10) and a
        // row from a previous type would otherwise stay visible.
        for (int i = nowType.Length; i < Attributes_Party.childCount; i++)
        {
            NGUITools.SetActive(Attributes_Party.FindChild(AttributeStr + i).gameObject, false);
        }
    }

    void SetSelfDetails()
    {
        for (int i = 0; i < SelfShouhu.Length; i++)
        {
            Transform trans = Attributes_Self.FindChild(AttributeStr + i);
            // Same as the guild rows but reads playerAdd. Its list length is fixed, so no rows
            // ever need hiding.
            Save2DBStr ssss = CMyShouhu_.playerAdd.Find(a => a.first == SelfShouhu[i]);
            float Num = ssss == null ? 0 : ssss.second;
            trans.GetComponent<AttributeItem>().Init(SelfShouhu[i], Num, MaxShouhu_Party.playerAdd.Find(a => a.first == SelfShouhu[i]).second);
            NGUITools.SetActive(trans.gameObject, true);
        }
    }

    void ShowAddDetails(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(AddDetails.gameObject, !NGUITools.GetActive(AddDetails.gameObject));
        AttributeItem AI = acceptor.GetComponent<AttributeItem>();
        // Attribute id 17 holds a fraction and is shown as a percentage, so 0.05 is shown as 5%.
        if (AI.NameIndex == 17)
        {
            AddNum.text = "当前增加" + AI.AttributeName.text + "为:" + (AI.NowNum * 100) + "%";
        }
        else
            AddNum.text = "当前增加" + AI.AttributeName.text + "为:" + AI.NowNum;
        // The popup is 30 pixels wider than its label.
        AddDetails.width = AddNum.width + 30;
    }

    void UpShouhuSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        if (JieExp_Self.value == 1 && Level_Self == 10 && Jie_Self == 10)
        {
            UtilManager.IsNullTips(null, "当前守护兽已满级");
            return;
        }
        UtilManager.Log("升级守护兽.使用的为" + ((flag == 1) ? "金币" : "宝石"));
        // Remembers the currency so UpShouhuRet can deduct the matching cost. The request itself
        // carries only this one byte.
        Up_MoneyType = flag;
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.UP_SHOUHU);
        bs.WriteByte((byte)flag);
        GameCenter.instance_.network_.StreamToServer(bs);
    }

    int Up_MoneyType;
    public void UpShouhuRet(uint exp,byte mul)
    {
        // The cost is deducted before the exp is added. A level-up replaces CMyShouhu_ with the
        // next row, whose costs would then be wrong.
        switch ((PlayeInfoType)Up_MoneyType)
        {
                case PlayeInfoType.Gold:
                    UtilManager.RefreshGold(-(int)CMyShouhu_.goldValue);
                    break;
                case PlayeInfoType.Baoshi:
                    UtilManager.RefreshMoney(-(int)CMyShouhu_.baoshiValue);
                    break;
        }
        ShouhuExp_Self += exp;
        // A mul of 1 is a normal gain; any other value is reported as a critical multiplier.
        if (mul == 1)
        {
            UtilManager.IsNullTips(null, "获得经验x" + exp);
        }
        else
            UtilManager.IsNullTips(null, "暴击x" + mul + ",获得经验x" + exp);
    }

    void ChangeShouhuTypeSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Kept until the server replies, when the *Ret methods apply it.
        nowChangeType = (byte)flag;
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.CHANGE_PARTY_SHOUHU);
        bs.WriteByte((byte)flag);
        GameCenter.instance_.network_.StreamToServer(bs);
        UtilManager.Log("修改公会守护兽类型为:" + (ChengzhangType)flag);
    }

    public void ChangeSelfShouhuTypeRet()
    {
        NGUITools.SetActive(ChangeType, false);
        NGUITools.SetActive(SelfGuardian, true);
        MyType = nowChangeType;
    }

    /// <summary>
    /// Changes both the guild type and the player's own type. When ShouhuCount is 0 this change is
    /// the free one; otherwise ChangeTypeBaoshi gems are deducted.
    /// </summary>
    public void ChangePartyShouhuTypeRet()
    {
        NGUITools.SetActive(ChangeType, false);
        NGUITools.SetActive(PartyGuardian, true);
        GuildType = nowChangeType;
        MyType = nowChangeType;
        if (ShouhuCount == 0)
        {
            UtilManager.IsNullTips(null, "修改守护兽类型成功,免费次数已用完!");
            ShouhuCount = 1;
        }
        else
        {
            UtilManager.IsNullTips(null, "修改守护兽类型成功,扣除宝石" + ChangeTypeBaoshi);
            UtilManager.RefreshMoney(-ChangeTypeBaoshi);
        }
    }

    void ShowChangeType(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The tip says the first change is free and later ones cost 200 gems, which matches
        // ChangeTypeBaoshi.
        UtilManager.IsNullTips(null, "首次修改守护兽类型免费,\r\n非首次修改则需要200宝石.");
        NGUITools.SetActive(ChangeType, true);
        NGUITools.SetActive(PartyGuardian, false);
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
