/*
 * Routes the guild button by player state: below OpenGuildLevel a tip is shown and this object is
 * destroyed; with gonghuiId 0 it requests the list of joinable guilds, otherwise the player's own
 * guild data. Start picks the prefab path, and the matching Ret method creates that prefab beside
 * this object, passes on the reply data and destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartyTransitPanel : MonoBehaviour {

    private const string PREFAB_PARTYPANEL = "PartyPanel";
    private const string PREFAB_JOINPARTYPANEL = "JoinPartyPanel";

    private string path;

    public ushort OpenGuildLevel = 10;

    public static PartyTransitPanel Instance_;

    // Use this for initialization
    void Start()
    {
        Instance_ = this;
        if (UtilManager.GetPlayerInfo().level < OpenGuildLevel)
        {
            UtilManager.IsNullTips(null, "需要等级达到10级才可加入公会");
            Destroy(gameObject);
            return;
        }
        if (UtilManager.GetPlayerInfo().gonghuiId == 0)
        {
            //进入申请公会面板
            UtilManager.IsNullTips(null, "获取可申请进入公会列表中");
            path = GamePath.S_PATH_UI + PREFAB_JOINPARTYPANEL;
            JoinPartyPanelInitSen();
        }
        else
        {
            UtilManager.Log("intoPartyPanel");
            path = GamePath.S_PATH_UI + PREFAB_PARTYPANEL;
            //进入公会主界面
            PartyPanelInitSen();
        }
    }

    //执法队列表请求发送（公会）
    void PartyPanelInitSen()
    {
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GET_PARTY_INFO);
        GameCenter.instance_.network_.StreamToServer(bs);
    }

    //执法队列表请求接收（公会）
    public void PartyPanelInitRet(party_info_t partyInfo, string partyName, string partyTips, byte position)
    {
        // Fills in the player's guild name from the reply only when none is stored.
        if (string.IsNullOrEmpty(UtilManager.GetPlayerInfo().gonghuiName))
        {
            UtilManager.GetPlayerInfo().gonghuiName = partyName;
        }
        // path was set in Start to the PartyPanel prefab for this branch.
        GameObject prefab = ResourceManager.GetPrefabInstance(path, transform.parent, 0, 0, " ");
        PartyPanel partyPanel = prefab.GetComponent<PartyPanel>();
        partyPanel.Init(partyInfo, partyName, partyTips, position);
        Destroy(gameObject);
    }

    //加入公会面板请求发送
    void JoinPartyPanelInitSen()
    {
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GET_PARTIES);
        GameCenter.instance_.network_.StreamToServer(bs);
    }

    //加入公会面板请求接收
    public void JoinPartyPanelInitRet(List<JoinPartyInfo> infos)
    {
        // path was set in Start to the JoinPartyPanel prefab for this branch.
        GameObject prefab = ResourceManager.GetPrefabInstance(path, transform.parent, 0, 0, " ");
        JoinPartyPanel joinPartyPanel = prefab.GetComponent<JoinPartyPanel>();
        joinPartyPanel.Init(infos);
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
