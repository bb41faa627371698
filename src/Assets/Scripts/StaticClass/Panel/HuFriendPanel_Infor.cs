/*
 * Shows the player's profile (name, level, experience, id, head texture and, when in a guild, the
 * guild name and id). It also opens the change-name, change-head and system popups, lets the
 * player leave the guild, and closes the panel. Start stores the static instance, fills the labels
 * through DataInit, hides the popups and registers the click handlers. Leaving the guild sends a
 * request to the server, and QuitPartyRet handles the reply by updating the player info and
 * closing the panel. Closing plays the panel's TweenScale backwards and destroys the object once
 * the tween finishes.
 */
using UnityEngine;
//玩家信息界面
public class InfoPanel : MonoBehaviour
{
    public UITexture hero_head;
    public UILabel  hero_name;//英雄名字
    public UILabel  hero_lv;//英雄等级
    public UILabel  hero_maxlv;
    public  UILabel hero_curexp;//英雄当前所拥有的经验
    public UILabel  hero_midexp;//中间的/
    public UILabel  hero_maxexp;//该等级所需的最大经验
    public 	UILabel hero_id;

    public UISprite btn_system;
    public UISprite btn_changename;
    public UISprite btn_changehead;
    public UISprite btn_quit1;
    public UISprite btn_quit2;
    public GameObject  tips_changehead;
    public GameObject  tips_system;
    /// <summary>
    /// Fetched from this object in Quit and kept in a field so QuitAnimationFinished can reach the
    /// same tween to unhook itself.
    /// </summary>
    TweenScale CloseAnimation;
	//公会信息
	public UILabel BelongsGuild;//展示公会名字
	public UILabel GuildID;//展示公会ID
	public Transform QuitParty;
	public GameObject QuitTips;
	public Transform Yes;
	public Transform Cancel;
    public UISprite border;
    public UISprite bg;
    public GameObject AboutGuild;
    /// <summary>
    /// Base downward offset of the system button, to which DataInit adds AboutGuildHeight when the
    /// guild block is shown.
    /// </summary>
    int NotGuildPos;
	
	/// <summary>
	/// Assigned in Start, so it holds the panel whose Start ran most recently.
	/// </summary>
	public static InfoPanel instance_;
	int AboutGuildHeight=75;
	int borderHeigh = 13;
	int spacing=10;
	string PREFAB_INFOTIPSCHANGENAME = "InfoTips_ChangeName";
	/// <summary>
	/// Write-only setters that put an NGUI colour-coded caption before the value and write it into
	/// the guild labels.
	/// </summary>
	string GuildName
	{
		set
		{
			BelongsGuild.text = "[b59351]所属公会: [ffffff]"+value;
		}
	}
	string Guildid
	{
		set
		{
			GuildID.text = "[b59351]公会ID: [ffffff]"+value;
		}
	}
    void Start()
    {
		instance_ = this;
        DataInit();       
        // Both popups start hidden, and ChangeHead and SystemSet re-enable them and play their
        // open tween.
        tips_changehead.SetActive(false);
        tips_system.SetActive(false);
		
		
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_system.transform), SystemSet, 0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_changehead.transform), ChangeHead, 0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_changename.transform), ChangeName, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit1.transform), Quit, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit2.transform), Quit, 0);
		//退出公会
		NGUITools.SetActive(QuitTips,false);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(QuitParty), ShowQuitTips, 0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(Yes), QuitPartySen, 0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(Cancel), HideQuitTips, 0);
    }
	
	void HideQuitTips(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		NGUITools.SetActive(QuitTips,false);
	}
	
	
	void ShowQuitTips(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		NGUITools.SetActive(QuitTips,true);
	}
	
	void QuitPartySen(CtrlEventAcceptor acceptor, int flag, object obj)
	{
        UtilManager.Log("发出退出公会请求");
		// The leave request carries only its message type, with no payload written.
		BinaryStream bs = new BinaryStream(MSGTYPE_C2LOGIC.LEAVE_PARTY);
		GameCenter.instance_.network_.StreamToServer(bs);
	}
	
	/// <summary>
	/// Handles the server's answer to the leave request. On success the guild id is set to 0, so a
	/// later DataInit treats the player as having no guild; on either outcome the panel closes
	/// through Quit with empty arguments.
	/// </summary>
	public void QuitPartyRet(bool isQuitSuccess)
	{
		if(isQuitSuccess)
		{
			UtilManager.GetPlayerInfo().gonghuiId = 0;
			UtilManager.IsNullTips(null,"退出公会成功");
		}
		Quit(null,0,null);
	}
    public void DataInit()
    {
        PlayerInfo _info =  UtilManager.GetPlayerInfo();
        // The body runs only when IsNullTips returns true for the fetched info, so every label
        // keeps its scene text otherwise.
        if (UtilManager.IsNullTips(_info, "InfoPanel GetPlayerInfo Fail!"))
        {
            hero_name.text = _info.name;
            // A player with an empty name gets no change-name button.
            if (_info.name == string.Empty)
            {
                btn_changename.gameObject.SetActive(false);
            }

            hero_lv.text = _info.level.ToString();
            hero_maxlv.text = _info.level.ToString();
            hero_id.text = _info.id.ToString();

            hero_head.mainTexture = ResourceManager.GetHeroHeadTexture(_info.iconId.ToString(), true);
             
            // At or above the level cap the current-exp label shows "Max" and the other two labels
            // are cleared; below the cap hero_midexp keeps its scene text and the required
            // experience is the second field that GetPlayerExp returns for the current level.
            if (_info.level >= UtilManager.MaxHeroLV)
            {
                hero_curexp.text = "Max";
                hero_midexp.text = string.Empty;
                hero_maxexp.text = string.Empty;
            }
            else
            {
                hero_curexp.text = _info.exp.ToString();
                hero_maxexp.text = DataManager.GetPlayerExp(_info.level).second.ToString();
            }
			
			// A guild id of 0 means no guild, and the early return leaves AboutGuild and the
			// layout as the scene set them.
			if(_info.gonghuiId == 0)//未加入公会番外
			{
				return;
			}
			//加入公会
            NGUITools.SetActive(AboutGuild,true);
			Guildid = _info.gonghuiId.ToString();
			GuildName = _info.gonghuiName;
            // With the guild block shown, the button sits 75 lower and the frame is sized to it.
            // Example: NotGuildPos 200, button height 60, border y 20 gives button y -275, border
            // height 20+275+30+30=355, bg height 355-26=329 and bg y -177.5.
            btn_system.transform.localPosition = Vector3.down * (NotGuildPos + AboutGuildHeight);
            border.height = (int)border.transform.localPosition.y + (int)Mathf.Abs(btn_system.transform.localPosition.y) + btn_system.height / 2 + spacing * 3;
            bg.height = border.height - borderHeigh * 2;
            bg.transform.localPosition = Vector3.down * border.height / 2;
        }
    }

    void Update()
    {

    }
    void Clear()
    {
        Destroy(gameObject);
    }
    //关闭Panel
    void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
       // The close runs the open tween in reverse, and the destroy waits for its finished
       // callback.
       CloseAnimation = gameObject.GetComponent<TweenScale>();
       CloseAnimation.PlayReverse();
       CloseAnimation.AddOnFinished(QuitAnimationFinished); 

    }
    void QuitAnimationFinished()
    {
        CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
        Clear();
    }
    void ChangeName(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        string path = GamePath.S_PATH_UI + PREFAB_INFOTIPSCHANGENAME;

        // The change-name popup is instantiated under this panel's parent as a sibling,
        // initialised with true and then scaled in.
        GameObject _infoTipsCN = ResourceManager.GetPrefabInstance(path, transform.parent, 0, 0, " ");
        _infoTipsCN.GetComponent<InfoTips_ChangeName>().Init(true);

        TweenScale ts = _infoTipsCN.GetComponent<TweenScale>();
        ts.PlayForward();

    }
    void ChangeHead(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        tips_changehead.SetActive(true);
        TweenScale ts = tips_changehead.GetComponent<TweenScale>();
        ts.PlayForward();
    }
    void SystemSet(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        tips_system.SetActive(true);
        TweenScale ts = tips_system.GetComponent<TweenScale>();
        ts.PlayForward();
    }
}
