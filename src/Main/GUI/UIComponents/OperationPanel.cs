/*
 * Member-detail popup for guild management, built on the GuildMan base. Init takes the viewer's
 * position and the member's position and shows at most one button group: ViceSet when a president
 * views a vice president, President when a president views an ordinary member, and VicePresident
 * when a vice president views an ordinary member. Start connects the buttons to handlers. The
 * handlers open confirmation tips, record the pending position in ChangePosition and send
 * OUT_MEMBER or SET_POSITION messages with the inherited playerID. RemoveMemberRet and
 * SetPositionRet apply a result to PartyPanel.Instance_ and hide this panel.
 */
using UnityEngine;

// 家族成员详细信息界面
public class OperationPanel : GuildMan
{
    public GameObject President;
    public GameObject VicePresident;
    public GameObject ViceSet;

    public GameObject SetViceTips;
    public GameObject Appoint;
    public GameObject RemoveTips;

    public Transform Yes_RemoveTips;
    public Transform No_RemoveTips;
    public UILabel TipsLabel_RemoveTips;

    public Transform Btn_Quit_Appoint;
    public Transform Btn_AppointVice;
    public Transform Btn_Transfer;

    public Transform CantClickSprite;
    public GameObject TransferExplain;

    public Transform Yes_SetViceTips;
    public Transform No_SetViceTips;
    public UILabel TipsLabel_SetTips;

    public Transform btn_quit;
    public Transform Appoint_President;
    public Transform Remove_President;
    public Transform Remove_VicePresident;
    public Transform CancelAppoint_ViceSet;

    /// <summary>
    /// Assigned in Start, so it refers to the most recently started instance.
    /// </summary>
    public static OperationPanel Instance_;

    /// <summary>
    /// Pending position change; ShowViceTips and SetPositionSen write it, and YesClick and
    /// SetPositionRet read it.
    /// </summary>
    private byte ChangePosition;
    /// <summary>
    /// Row index of the member, passed to PartyPanel.ChangeMemberPosition after a position change.
    /// </summary>
    private int MemberIndex;

    private party_member_t nowMember;

    /// <summary>
    /// Every group and tip is hidden first, so a reused panel shows nothing from the previous
    /// member.
    /// </summary>
    public void Init(byte myPosition, party_member_t member, int memberIndex)
    {
        nowMember = member;
        MemberIndex = memberIndex;
        base.Init(member);
        NGUITools.SetActive(President, false);
        NGUITools.SetActive(VicePresident, false);
        NGUITools.SetActive(ViceSet, false);
        NGUITools.SetActive(SetViceTips, false);
        NGUITools.SetActive(RemoveTips, false); 

        if (myPosition == (byte)PartyPosition.PartyPresident)
        {
            UtilManager.Log(((PartyPosition)member.position).ToString());
            // A president viewing a president gets no buttons.
            if (member.position == (byte)PartyPosition.PartyPresident)
                return;
            else if (member.position == (byte)PartyPosition.PartyVicePresident)
            {
                NGUITools.SetActive(ViceSet, true);
            }
            else
            {
                NGUITools.SetActive(President, true);
            }
        }
        else if (myPosition == (byte)PartyPosition.PartyVicePresident)
        {
            // A vice president can act only on members below vice president; any other viewer
            // position matches no branch and shows nothing.
            if (member.position == (byte)PartyPosition.PartyPresident || member.position == (byte)PartyPosition.PartyVicePresident)
                return;
            NGUITools.SetActive(VicePresident, true); 
        }     
    }

    void Start()
    {
        Instance_ = this;
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit), Quit);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Appoint_President), ShowAppointPanel);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Yes_SetViceTips), YesClick);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(No_SetViceTips), HideViceTips);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Remove_President), ShowRemoveTips);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Remove_VicePresident), ShowRemoveTips);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Yes_RemoveTips), RemoveMemberSen);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(No_RemoveTips), HideRemoveTips);

        // Cancelling an appointment sends SET_POSITION directly with the Members position, with no
        // confirmation step.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(CancelAppoint_ViceSet), SetPositionSen, (int)PartyPosition.Members);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit_Appoint), HideAppointPanel);
        // The click flag carries the target position, which ShowViceTips stores and uses to pick
        // the prompt text.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Transfer), ShowViceTips, (int)PartyPosition.PartyPresident);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_AppointVice), ShowViceTips, (int)PartyPosition.PartyVicePresident);

        // A press on this sprite toggles the transfer explanation on and off.
        CtrlEventManager.AddPressListen(UtilManager.GetFullName(CantClickSprite),ShowCantClickTips);
    }

    void HideRemoveTips(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(RemoveTips, false);
    }

    void ShowRemoveTips(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(RemoveTips, true);
        TipsLabel_RemoveTips.text = "你确定要移除 [ff5000]" + nowMember.name + "[-] 吗?";
    }

    /// <summary>
    /// 确定转让或任命副会长
    /// </summary>
    /// <param name="acceptor"></param>
    /// <param name="flag"></param>
    /// <param name="obj"></param>
    void YesClick(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // ChangePosition values other than president or vice president do nothing.
        if (ChangePosition == (byte)PartyPosition.PartyPresident)
        {
            // A transfer sends no message; it shows a tip containing the playerID and hides the
            // panel.
            TransferPresidentSen(acceptor, ChangePosition, obj);
        }
        else if (ChangePosition == (byte)PartyPosition.PartyVicePresident)
        {
            SetPositionSen(acceptor, ChangePosition, obj);
        }
    }

    void ShowCantClickTips(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(TransferExplain, !NGUITools.GetActive(TransferExplain));
    }

    void HideAppointPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(Appoint, false);
    }

    void ShowAppointPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(Appoint, true);
    }

    void HideViceTips(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(SetViceTips, false);
    }

    void ShowViceTips(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        if(flag == (int)PartyPosition.PartyVicePresident)
        {
            // A second vice president is refused while PartyPanel.isHaveView is true; the
            // confirmation does not open.
            if (PartyPanel.Instance_.isHaveView)
            {
                UtilManager.IsNullTips(null, "已经拥有一名副会长.请先降职后重试");
                return;
            }
        }
        ChangePosition = (byte)flag;
        NGUITools.SetActive(SetViceTips, true);
        SetTipsLabel(nowMember.name,flag);

    }

    /// <summary>
    /// 设置转让或任命提示信息
    /// </summary>
    /// <param name="name"></param>
    /// <param name="flag"></param>
    void SetTipsLabel(string name, int flag)
    {
        if(flag == (int)PartyPosition.PartyPresident)
        {
            TipsLabel_SetTips.text = "你确定要让 [ff5000]" + name + "[-] 继任会长吗?";
        }
        else if(flag == (int)PartyPosition.PartyVicePresident)
        {
            TipsLabel_SetTips.text = "你确定要任命 [ff5000]" + name + "[-] 为副会长吗?";
        }
    }

    void TransferPresidentSen ( CtrlEventAcceptor acceptor, int flag, object obj)
    {
        UtilManager.IsNullTips(null, "转移会长协议需要跟李总沟通,成员资源贡献度没有获取,玩家ID为" + playerID);
        NGUITools.SetActive(this.gameObject, false);
    }

    void RemoveMemberSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The message carries only the player id; the list is updated later in RemoveMemberRet.
        BinaryStream ss = new BinaryStream((ushort)MSGTYPE_C2LOGIC.OUT_MEMBER);
        ss.WriteUint(playerID);
        GameCenter.instance_.network_.StreamToServer(ss);
    }

    public void RemoveMemberRet()
    {
        PartyPanel.Instance_.RemoveMember(nowMember);//本家族成员列表
        NGUITools.SetActive(this.gameObject, false);//细节界面隐藏
    }

    void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(this.gameObject, false);
    }

    void SetPositionSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // When this is reached from the cancel button, ChangePosition becomes Members, and
        // SetPositionRet then clears isHaveView.
        ChangePosition = (byte)flag;
        BinaryStream ss = new BinaryStream((ushort)MSGTYPE_C2LOGIC.SET_POSITION);
        ss.WriteUint(playerID);
        // Message layout: uint player id followed by the target position as one byte.
        ss.WriteByte((byte)flag);
        GameCenter.instance_.network_.StreamToServer(ss);
    }

    public void SetPositionRet()
    {
        // isHaveView is true only after an appointment to vice president; any other confirmed
        // position sets it to false.
        PartyPanel.Instance_.isHaveView = ChangePosition == (byte)PartyPosition.PartyVicePresident ? true :false;
        UtilManager.IsNullTips(null, "任命/降职成功");
        PartyPanel.Instance_.ChangeMemberPosition(ChangePosition, MemberIndex);
        NGUITools.SetActive(this.gameObject, false);
        // Also closes the appoint sub-panel, which stays open on its own once shown.
        NGUITools.SetActive(Appoint, false);
    }

    void Update() 
    {
        
    }
}
