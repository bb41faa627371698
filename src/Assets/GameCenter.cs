/*
 * Scene-level root that owns the network connection and the player, hero, party and mail managers,
 * reached through the static instance_. Start sets instance_, calls MyRandom.Init and the init
 * methods of the network handler and managers, then DataManager.Load. It then schedules a
 * heartbeat every HEARTBEAT_TIME seconds. Update pumps the network each frame, and after
 * setServerTime a local clock ticks serverTime once a second.
 */
using System;
using UnityEngine;

public class GameCenter : MonoBehaviour
{
    /// <summary>
    /// Server time in seconds, advanced locally by AddServerTime.
    /// </summary>
    public static UInt32 serverTime;                //服务器时间

    public static UInt32 platformFlag = 0;
    public ushort gameState_;                     //游戏状态

    public static GameCenter instance_ = null;
    public NetHandle netHandle_ = new NetHandle();
    public NetWork network_ = new NetWork();
    public PlayerManager playerMgr_ = new PlayerManager();
    public HeroManager heroMgr_ = new HeroManager();
    public PartyManager partyMgr_ = new PartyManager();
    public MailManager mailMgr_ = new MailManager();
  
    public void Start()
    {
        platformFlag = 0;
        instance_ = this;          
        MyRandom.Init();
        netHandle_.InitMsg();       
        playerMgr_.Init();    
        heroMgr_.Init();
        partyMgr_.Init();
        DataManager.Load();
     
        // A delay of 0 sends the first heartbeat immediately.
        InvokeRepeating("SendHeartbeat", 0.0f, ConstValue.HEARTBEAT_TIME);
        // Keeps the game updating while the app is in the background, so the heartbeat and clock
        // keep running.
        Application.runInBackground = true;
        UtilManager.InitSpineShader();
    }

    /// <summary>
    /// Sets serverTime from the server and starts ticking it once per second.
    /// </summary>
    public void setServerTime(uint second)
    {
        serverTime = second;
        InvokeRepeating("AddServerTime", 1.0f, 1.0f);
    }

    private void AddServerTime()
    {
        serverTime++;
    }

    private void SendHeartbeat()    //保持心跳
    {
        if (network_ == null)
            return;
        // The login and logic servers take different heartbeat message types, chosen by
        // gameState_.
        if (gameState_ == (ushort)GameState.LOGIN_STATE)    //登录界面心跳，此时不能发送最新通讯
        {
            BinaryStream blog = new BinaryStream((UInt16)MSGTYPE_C2LOGIN.HEARTBEAT);
            network_.StreamToServer(blog);
        }
        else//发送最新通讯
        {
            BinaryStream blog = new BinaryStream((UInt16)MSGTYPE_C2LOGIC.HEARTBEAT);
            network_.StreamToServer(blog);
        }
    }

    public void Update()
    {
        network_.Update();
    }

    public void Destroy()
    {
        if (network_ != null)
        {
            UtilManager.Log("dis connect");
            network_.Disconnect();
        }
    }

    public void ReloadGame(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        Transform defaultParent = ResourceManager.GetDefaultParent();     

        // Every UI object under the default parent is destroyed before LoginPanel is created
        // there.
        foreach (Transform child in defaultParent)
        {
            GameObject.Destroy(child.gameObject);
        }
        
        string path = GamePath.S_PATH_UI + "LoginPanel";
        GameObject go = ResourceManager.GetPrefabInstance(path, defaultParent, 0.0f, 0.0f, "LoginPanel");
    }

    //显示转圈
    public void WaittingServerTips()
    {
        WaittingAni();
    }

    public void WaittingServerTips_Cancel()
    {
        DestoryWaittingAni();
    }

    public void setWaittingAni(bool isRun) 
    {
        if (isRun)
        {
            StartCoroutine("WaittingAni");
        }
        else
        {
            StopCoroutine("WaittingAni");
            DestoryWaittingAni();
        }

    }

    private void WaittingAni()
    {
        string path = GamePath.S_PATH_UI + "WaittingAni";
        Transform transform = ResourceManager.GetDefaultParent();
        GameObject go = ResourceManager.GetPrefabInstance(path, transform, 0.0f, 0.0f, "WaittingAni");
        go.SetActive(true);  
    }

    private void DestoryWaittingAni()
    {
        Transform deft = ResourceManager.GetDefaultParent();
        // Found by the name WaittingAni given when it was created, and hidden rather than
        // destroyed.
        Transform wait = deft.Find("WaittingAni");
        if(wait!=null)
        {
            wait.gameObject.SetActive(false);
        }
    }

    public void QuitGame(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Disconnects the network before the application exits.
        Destroy();
        Application.Quit();
    }
}
