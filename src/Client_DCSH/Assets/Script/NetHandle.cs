/*
 * Turns server replies into client state and UI calls. InitMsg registers one callback,
 * ProcessNetMsg, with NetMsgCenter for a fixed set of message ids. ProcessNetMsg switches on the
 * id and hands the BinaryStream to one private handler per id. Most handlers read a ushort result
 * code first; a non-zero code shows a text tip through UtilManager.IsNullTips and stops. A zero
 * code leads the handler to read the rest of the payload in a fixed field order and pass the
 * values to a panel singleton or to a manager on GameCenter. The login, enter-game and hero-list
 * handlers also send a new request stream to the server when they finish.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds no fields. Every handler works only on the incoming stream and on static singletons such
/// as GameCenter.instance_, UtilManager and the panels' instance_ members, so several NetHandle
/// objects would all act on the same shared state.
/// </summary>
public class NetHandle
{
    /// <summary>
    /// Does nothing. No handler receives messages until InitMsg is called on the instance.
    /// </summary>
    public NetHandle()
    {
    }

    /// <summary>
    /// Registers the same delegate, bound to this instance, for each id that the switch in
    /// ProcessNetMsg can route. Registration order does not affect routing, because ProcessNetMsg
    /// chooses the handler by id. A new message needs both a line here and a case in ProcessNetMsg:
    /// a case with no line here is never registered with NetMsgCenter, and an id registered here
    /// with no case is accepted and ignored.
    /// </summary>
    public void InitMsg()
    {
        NetMsgCenter.AddProcessNetMsgs(1573, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(302, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1502, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1503, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1504, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1505, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1506, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1507, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1511, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1508, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1510, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1514, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1513, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1512, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1515, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1516, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1527, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1519, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1526, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1518, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1517, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1509, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1533, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1540, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1536, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1530, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1535, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1532, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1529, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1531, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1541, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1538, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1539, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1528, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1542, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1520, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1534, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1543, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1544, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1547, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1548, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1521, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1549, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1546, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1545, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1550, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1537, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1551, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1552, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1553, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1554, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1555, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1522, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1524, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1525, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1558, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1559, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1557, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1562, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1560, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1574, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1575, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1561, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1563, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1564, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1565, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1566, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1567, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1568, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1569, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1571, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1570, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1572, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1573, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1576, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1577, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1578, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1579, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
        NetMsgCenter.AddProcessNetMsgs(1523, new NetMsgCenter.ProcessNetMsg(this.ProcessNetMsg));
    }

    /// <summary>
    /// Single entry point for every registered id. Each handler consumes the stream with sequential
    /// reads, starting from wherever the stream stands when it is handed over. The method returns
    /// true on every path, including ids that have no case, so its result never signals whether a
    /// handler ran or whether the server reported success.
    /// </summary>
    public bool ProcessNetMsg(ushort msgId, BinaryStream msg)
    {
        // An id with no matching case falls out of the switch without reading anything from the
        // stream.
        switch (msgId)
        {
            case 302:
                {
                    this.OnLoginRet(msg);
                    break;
                }
            case 1502:
                {
                    this.OnEnterGame(msg);
                    break;
                }
            case 1503:
                {
                    this.OnRefreshPlayer(msg);
                    break;
                }
            case 1504:
                {
                    this.OnUseItem(msg);
                    break;
                }
            case 1505:
                {
                    this.OnSellItem(msg);
                    break;
                }
            case 1506:
                {
                    this.OnAddItem(msg);
                    break;
                }
            case 1507:
                {
                    this.OnHechengEquip(msg);
                    break;
                }
            case 1508:
                {
                    this.OnSellEquip(msg);
                    break;
                }
            case 1509:
                {
                    this.OnEquipToHero(msg);
                    break;
                }
            case 1510:
                {
                    this.OnSellSuiPian(msg);
                    break;
                }
            case 1511:
                {
                    this.OnHechengSuipian(msg);
                    break;
                }
            case 1512:
                {
                    this.OnUpdateShop(msg);
                    break;
                }
            case 1513:
                {
                    this.OnBuyShopItem(msg);
                    break;
                }
            case 1514:
                {
                    this.OnGetShopInfo(msg);
                    break;
                }
            case 1515:
                {
                    this.OnGetHeroInfo(msg);
                    break;
                }
            case 1516:
                {
                    this.OnUseExpItem(msg);
                    break;
                }
            case 1517:
                {
                    this.OnHeroJinjie(msg);
                    break;
                }
            case 1518:
                {
                    this.OnHeroJinhua(msg);
                    break;
                }
            case 1519:
                {
                    this.OnUpSkill(msg);
                    break;
                }
            case 1520:
                {
                    this.OnEquipFumo(msg);
                    break;
                }
            case 1521:
                {
                    this.OnGetMapInfo(msg);
                    break;
                }
            case 1522:
                {
                    this.OnSaodangMap(msg);
                    break;
                }
            case 1523:
                {
                    this.OnBuyMapCount(msg);
                    break;
                }
            case 1524:
                {
                    this.OnEnterFight(msg);
                    break;
                }
            case 1525:
                {
                    this.OnExitFight(msg);
                    break;
                }
            case 1526:
                {
                    this.OnGetChouKa(msg);
                    break;
                }
            case 1527:
                {
                    this.OnChouKa(msg);
                    break;
                }
            case 1528:
                {
                    this.OnCreateParty(msg);
                    break;
                }
            case 1529:
                {
                    this.OnGetParties(msg);
                    break;
                }
            case 1530:
                {
                    this.OnGetPartyInfo(msg);
                    break;
                }
            case 1531:
                {
                    this.OnJoinParty(msg);
                    break;
                }
            case 1532:
                {
                    this.OnClearJoinList(msg);
                    break;
                }
            case 1533:
                {
                    this.OnAgreeJoin(msg);
                    break;
                }
            case 1534:
                {
                    this.OnSetPosition(msg);
                    break;
                }
            case 1535:
                {
                    this.OnSetInfo(msg);
                    break;
                }
            case 1536:
                {
                    this.OnSetTips(msg);
                    break;
                }
            case 1537:
                {
                    this.OnGetHirer(msg);
                    break;
                }
            case 1538:
                {
                    this.OnJoinHirer(msg);
                    break;
                }
            case 1539:
                {
                    this.OnRemoveHirer(msg);
                    break;
                }
            case 1540:
                {
                    this.OnRemoveJoiner(msg);
                    break;
                }
            case 1541:
                {
                    this.OnGetQianDao(msg);
                    break;
                }
            case 1542:
                {
                    this.OnQianDao(msg);
                    break;
                }
            case 1543:
                {
                    this.OnGetShouhu(msg);
                    break;
                }
            case 1544:
                {
                    this.OnUpShouhu(msg);
                    break;
                }
            case 1545:
                {
                    this.OnChangeSelfShouhu(msg);
                    break;
                }
            case 1546:
                {
                    this.OnChangePartyShouhu(msg);
                    break;
                }
            case 1547:
                {
                    this.OnOutMember(msg);
                    break;
                }
            case 1548:
                {
                    this.OnLeaveParty(msg);
                    break;
                }
            case 1549:
                {
                    this.OnBeOutParty(msg);
                    break;
                }
            case 1550:
                {
                    this.OnGetSkillPoint(msg);
                    break;
                }
            case 1551:
                {
                    this.OnBuySkillPoint(msg);
                    break;
                }
            case 1552:
                {
                    this.OnBuyGold(msg);
                    break;
                }
            case 1553:
                {
                    this.OnGetTiliInfo(msg);
                    break;
                }
            case 1554:
                {
                    this.OnSkillToTili(msg);
                    break;
                }
            case 1555:
                {
                    this.OnBuyTili(msg);
                    break;
                }
            case 1557:
                {
                    this.OnGetJJCInfo(msg);
                    break;
                }
            case 1558:
                {
                    this.OnJJCFight(msg);
                    break;
                }
            case 1559:
                {
                    this.OnRefreshJJCFighter(msg);
                    break;
                }
            case 1560:
                {
                    this.OnGetJJCRank(msg);
                    break;
                }
            case 1561:
                {
                    this.OnChangJJCTeam(msg);
                    break;
                }
            case 1562:
                {
                    this.OnOpenJJC(msg);
                    break;
                }
            case 1563:
                {
                    this.OnResetCooldown(msg);
                    break;
                }
            case 1564:
                {
                    this.OnBuyPlayCount(msg);
                    break;
                }
            case 1565:
                {
                    this.OnGetGrowTask(msg);
                    break;
                }
            case 1566:
                {
                    this.OnRewardGrowTask(msg);
                    break;
                }
            case 1567:
                {
                    this.OnGetEveryTask(msg);
                    break;
                }
            case 1568:
                {
                    this.OnRewardEveryTask(msg);
                    break;
                }
            case 1569:
                {
                    this.OnGetMapUints(msg);
                    break;
                }
            case 1570:
                {
                    this.OnModifyName(msg);
                    break;
                }
            case 1571:
                {
                    this.OnGetTaskRed(msg);
                    break;
                }
            case 1572:
                {
                    this.OnFinishTask(msg);
                    break;
                }
            case 1573:
                {
                    this.OnFinishGuide(msg);
                    break;
                }
            case 1576:
                {
                    this.OnGetJJCEmemies(msg);
                    break;
                }
            case 1577:
                {
                    this.OnGetMails(msg);
                    break;
                }
            case 1578:
                {
                    this.OnReadMail(msg);
                    break;
                }
            case 1579:
                {
                    this.OnRewardMail(msg);
                    break;
                }
        }
        return true;
    }

    /// <summary>
    /// Ignores the payload completely and reads no result code, so the panel is always told the
    /// purchase went through. MapInfoPanel.instance_ has no null check here, so the panel must
    /// still exist when this reply arrives.
    /// </summary>
    private void OnBuyMapCount(BinaryStream msg)
    {
        MapInfoPanel.instance_.BuyCountRet();
    }

    /// <summary>
    /// Only a zero result reaches MailPanel. No fields after the result code are read here, and a
    /// non-zero code shows a tip and skips the panel call.
    /// </summary>
    private void OnRewardMail(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "领取邮件物品失败.");
            return;
        }
        MailPanel.m_Instance.RewardMailRet();
    }

    /// <summary>
    /// Reads nothing from the stream and goes straight to MailPanel.m_Instance.ReadMailRet,
    /// whatever the server sent.
    /// </summary>
    private void OnReadMail(BinaryStream msg)
    {
        MailPanel.m_Instance.ReadMailRet();
    }

    /// <summary>
    /// After a zero result, reads a ushort count followed by that many mail records, and hands the
    /// whole list to MailPanel in one call. Each record holds title, description, a state byte, a
    /// uint time and a ushort index, followed by three encoded strings. UtilManager splits those
    /// strings into the record's rewards, others and coin lists.
    /// </summary>
    private void OnGetMails(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "获取邮件数据失败,请稍后重新获取");
            return;
        }
        ushort mailCount = msg.ReadUInt16();
        // The list capacity is preset to the count. A count of zero gives an empty list, and
        // InitRet still receives it.
        List<mail_info> mailInfos = new List<mail_info>(mailCount);
        for (ushort i = 0; i < mailCount; i++)
        {
            mail_info mailInfo = new mail_info();
            mailInfo.title = msg.ReadString();
            mailInfo.desc = msg.ReadString();
            mailInfo.state = msg.ReadByte();
            mailInfo.time = msg.ReadUInt32();
            mailInfo.index = msg.ReadUInt16();
            // The three strings use different splitters: UnThreeStr, UnSingleStr and UnPairStr.
            // Their read order here must match the order the server writes them, because swapping
            // two would feed one format to the wrong parser and shift every later field.
            string str = msg.ReadString();
            UtilManager.UnThreeStr(str, mailInfo.rewards);
            str = msg.ReadString();
            UtilManager.UnSingleStr(str, mailInfo.others);
            str = msg.ReadString();
            UtilManager.UnPairStr(str, mailInfo.coin);
            mailInfos.Add(mailInfo);
        }
        MailPanel.m_Instance.InitRet(mailInfos);
    }

    /// <summary>
    /// Reads a byte-sized list of arena records, so it holds at most 255 entries. This layout
    /// differs from the rank and fighter replies. Rank comes before name, a uint time stands where
    /// the guild name and win count sit elsewhere, and an extra encoded string comes before the
    /// hero list.
    /// </summary>
    private void OnGetJJCEmemies(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "获取仇人数据失败");
            return;
        }
        List<jjc_info> jjcInfos = new List<jjc_info>();
        byte enemyCount = msg.ReadByte();
        for (int i = 0; i < enemyCount; i++)
        {
            jjc_info jjcInfo = new jjc_info();
            jjcInfo.playerId = msg.ReadUInt32();
            jjcInfo.iconId = msg.ReadUInt32();
            jjcInfo.rank = msg.ReadUInt32();
            jjcInfo.name = msg.ReadString();
            jjcInfo.time = msg.ReadUInt32();
            jjcInfo.level = msg.ReadUInt16();
            List<float> singles = new List<float>();
            // Reading this string moves the stream past it; the hero count that follows is read
            // from the next byte.
            string str = msg.ReadString();
            UtilManager.UnSingleStr(str, singles);
            jjcInfo.heroes = new List<HeroInfo>();
            byte heroCount = msg.ReadByte();
            // Each hero holds heroId (uint), level (ushort), star (byte) and jie (byte), then an
            // equips string split by UnFourStr and a skills string split by UnPairStr. Every arena
            // parser in this class reads heroes in this same order.
            for (int j = 0; j < heroCount; j++)
            {
                HeroInfo heroInfo = new HeroInfo();
                heroInfo.heroId = msg.ReadUInt32();
                heroInfo.level = msg.ReadUInt16();
                heroInfo.star = msg.ReadByte();
                heroInfo.jie = msg.ReadByte();
                str = msg.ReadString();
                UtilManager.UnFourStr(str, heroInfo.equips);
                str = msg.ReadString();
                UtilManager.UnPairStr(str, heroInfo.skills);
                jjcInfo.heroes.Add(heroInfo);
            }
            jjcInfos.Add(jjcInfo);
        }
        // Logs only the number of parsed records, as text.
        UtilManager.Log(jjcInfos.Count.ToString());
        // Parsing always finishes before this check, so the stream is fully read even when
        // ArenaPanel is closed. In that case the parsed list is dropped.
        if (ArenaPanel.instance_ != null)
        {
            ArenaPanel.instance_.GotoRecordRet(jjcInfos);
        }
    }

    /// <summary>
    /// Success reports true to the rename tip when the tip exists. On failure the handler shows a
    /// tip and returns, so setPlayerNameRet is not called with false from here.
    /// </summary>
    private void OnModifyName(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "修改名字失败");
            return;
        }
        if (InfoTips_ChangeName.Instance_ != null)
        {
            InfoTips_ChangeName.Instance_.setPlayerNameRet(true);
        }
    }

    /// <summary>
    /// Reads nothing after the result code. A successful team change is forwarded to ArenaPanel
    /// only when the panel instance exists.
    /// </summary>
    private void OnChangJJCTeam(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "变更竞技场队伍失败");
            return;
        }
        if (ArenaPanel.instance_ != null)
        {
            ArenaPanel.instance_.ChangeJJCTeamListRet();
        }
    }

    /// <summary>
    /// Has no result code. The first byte goes straight into the global UtilManager.randCount, and
    /// the list count comes after it. Rank records carry name and guild name before rank and win
    /// count, which reverses the order used by OnRefreshJJCFighter and OnGetJJCInfo. Level is a
    /// ushort at the end of the record.
    /// </summary>
    private void OnGetJJCRank(BinaryStream msg)
    {
        List<jjc_info> jjcInfos = new List<jjc_info>();
        UtilManager.randCount = msg.ReadByte();
        byte rankCount = msg.ReadByte();
        for (int i = 0; i < rankCount; i++)
        {
            jjc_info jjcInfo = new jjc_info();
            jjcInfo.playerId = msg.ReadUInt32();
            jjcInfo.iconId = msg.ReadUInt32();
            jjcInfo.name = msg.ReadString();
            jjcInfo.gonghuiName = msg.ReadString();
            jjcInfo.rank = msg.ReadUInt32();
            jjcInfo.winCount = msg.ReadUInt32();
            jjcInfo.level = msg.ReadUInt16();
            byte heroCount = msg.ReadByte();
            for (int j = 0; j < heroCount; j++)
            {
                HeroInfo heroInfo = new HeroInfo();
                heroInfo.heroId = msg.ReadUInt32();
                heroInfo.level = msg.ReadUInt16();
                heroInfo.star = msg.ReadByte();
                heroInfo.jie = msg.ReadByte();
                string str = msg.ReadString();
                UtilManager.UnFourStr(str, heroInfo.equips);
                str = msg.ReadString();
                UtilManager.UnPairStr(str, heroInfo.skills);
                // jjcInfo.heroes is never assigned in this method, so this parser depends on
                // jjc_info providing a usable list when it is constructed. The same holds for the
                // fighter parsers below.
                jjcInfo.heroes.Add(heroInfo);
            }
            jjcInfos.Add(jjcInfo);
        }
        if (ArenaPanel.instance_ != null)
        {
            ArenaPanel.instance_.GetArenaRankRet(jjcInfos);
        }
    }

    /// <summary>
    /// Reads a rank list like OnGetJJCRank, but without the leading randCount byte and without the
    /// ushort level in each record. Each record is therefore six fields followed by the hero list.
    /// </summary>
    private void OnGetJJCRank1(BinaryStream msg)
    {
        UtilManager.Log("get rank1........");
        List<jjc_info> jjcInfos = new List<jjc_info>();
        byte rankCount = msg.ReadByte();
        for (int i = 0; i < rankCount; i++)
        {
            jjc_info jjcInfo = new jjc_info();
            jjcInfo.playerId = msg.ReadUInt32();
            jjcInfo.iconId = msg.ReadUInt32();
            jjcInfo.name = msg.ReadString();
            jjcInfo.gonghuiName = msg.ReadString();
            jjcInfo.rank = msg.ReadUInt32();
            jjcInfo.winCount = msg.ReadUInt32();
            byte heroCount = msg.ReadByte();
            for (int j = 0; j < heroCount; j++)
            {
                HeroInfo heroInfo = new HeroInfo();
                heroInfo.heroId = msg.ReadUInt32();
                heroInfo.level = msg.ReadUInt16();
                heroInfo.star = msg.ReadByte();
                heroInfo.jie = msg.ReadByte();
                string str = msg.ReadString();
                UtilManager.UnFourStr(str, heroInfo.equips);
                str = msg.ReadString();
                UtilManager.UnPairStr(str, heroInfo.skills);
                jjcInfo.heroes.Add(heroInfo);
            }
        }
    }

    /// <summary>
    /// Same layout as OnGetJJCRank1: byte count, then playerId, iconId, name, guild name, rank,
    /// winCount and heroes for each record, with no level field.
    /// </summary>
    private void OnGetJJCRank2(BinaryStream msg)
    {
        UtilManager.Log("get rank2........");
        List<jjc_info> jjcInfos = new List<jjc_info>();
        byte rankCount = msg.ReadByte();
        for (int i = 0; i < rankCount; i++)
        {
            jjc_info jjcInfo = new jjc_info();
            jjcInfo.playerId = msg.ReadUInt32();
            jjcInfo.iconId = msg.ReadUInt32();
            jjcInfo.name = msg.ReadString();
            jjcInfo.gonghuiName = msg.ReadString();
            jjcInfo.rank = msg.ReadUInt32();
            jjcInfo.winCount = msg.ReadUInt32();
            byte heroCount = msg.ReadByte();
            for (int j = 0; j < heroCount; j++)
            {
                HeroInfo heroInfo = new HeroInfo();
                heroInfo.heroId = msg.ReadUInt32();
                heroInfo.level = msg.ReadUInt16();
                heroInfo.star = msg.ReadByte();
                heroInfo.jie = msg.ReadByte();
                string str = msg.ReadString();
                UtilManager.UnFourStr(str, heroInfo.equips);
                str = msg.ReadString();
                UtilManager.UnPairStr(str, heroInfo.skills);
                jjcInfo.heroes.Add(heroInfo);
            }
        }
    }

    /// <summary>
    /// Builds the player's own arena summary from the first fields, then reads a byte-counted list
    /// of opponents, and passes both to MainPanel. The player's own icon comes from the local
    /// PlayerInfo rather than from the stream. The player's own team arrives only as hero ids,
    /// which are looked up in the local hero manager.
    /// </summary>
    private void OnGetJJCInfo(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "获得竞技场信息失败");
            return;
        }
        jjc_info selfInfo = new jjc_info();
        selfInfo.iconId = UtilManager.GetPlayerInfo().iconId;
        // Own summary fields, in order: rank (uint), winCount (uint), time (uint), freeCount
        // (byte) and coin (uint). OnOpenJJC reads the same sequence.
        selfInfo.rank = msg.ReadUInt32();
        selfInfo.winCount = msg.ReadUInt32();
        selfInfo.time = msg.ReadUInt32();
        selfInfo.freeCount = msg.ReadByte();
        selfInfo.coin = msg.ReadUInt32();
        string str = msg.ReadString();
        List<float> singles = new List<float>();
        UtilManager.UnSingleStr(str, singles);
        // Ids travel as floats inside the encoded string and are cast back to uint. A string
        // holding 12 and 40, for example, yields the local HeroInfo entries for heroes 12 and 40,
        // in that order. Whatever GetHeroInfo returns for an id the player does not own is added
        // without any check.
        for (int i = 0; i < singles.Count; i++)
        {
            HeroInfo heroInfo = UtilManager.GetHeroManager().GetHeroInfo((uint)singles[i]);
            selfInfo.heroes.Add(heroInfo);
        }
        List<jjc_info> jjcInfos = new List<jjc_info>();
        byte fighterCount = msg.ReadByte();
        for (int j = 0; j < fighterCount; j++)
        {
            jjc_info fighterInfo = new jjc_info();
            // Opponent layout: playerId, iconId, rank, name, guild name, winCount, level, then the
            // heroes. OnOpenJJC and OnRefreshJJCFighter read the same order.
            fighterInfo.playerId = msg.ReadUInt32();
            fighterInfo.iconId = msg.ReadUInt32();
            fighterInfo.rank = msg.ReadUInt32();
            fighterInfo.name = msg.ReadString();
            fighterInfo.gonghuiName = msg.ReadString();
            fighterInfo.winCount = msg.ReadUInt32();
            fighterInfo.level = msg.ReadUInt16();
            byte heroCount = msg.ReadByte();
            for (int k = 0; k < heroCount; k++)
            {
                HeroInfo fighterHero = new HeroInfo();
                fighterHero.heroId = msg.ReadUInt32();
                fighterHero.level = msg.ReadUInt16();
                fighterHero.star = msg.ReadByte();
                fighterHero.jie = msg.ReadByte();
                str = msg.ReadString();
                UtilManager.UnFourStr(str, fighterHero.equips);
                str = msg.ReadString();
                UtilManager.UnPairStr(str, fighterHero.skills);
                fighterInfo.heroes.Add(fighterHero);
            }
            jjcInfos.Add(fighterInfo);
        }
        // The opponent list is parsed even when MainPanel is closed, so the stream is always
        // consumed to its end.
        if (MainPanel.instance_ != null)
        {
            MainPanel.instance_.OpenJJCRet(selfInfo, jjcInfos);
        }
    }

    /// <summary>
    /// Two flag bytes follow a zero result. The first sets UtilManager.isActivityNew and the second
    /// sets isQuestNew. Only the value 1 counts as true: 0, 2 or any other byte clears the flag.
    /// Nothing else is notified here.
    /// </summary>
    private void OnGetTaskRed(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "获得任务完成信息失败");
            return;
        }
        byte activityFlag = msg.ReadByte();
        UtilManager.isActivityNew = (activityFlag == 1 ? true : false);
        byte questFlag = msg.ReadByte();
        UtilManager.isQuestNew = (questFlag == 1 ? true : false);
    }

    /// <summary>
    /// Leaves the stream unread and changes no state.
    /// </summary>
    private void OnGetGrowTask(BinaryStream msg)
    {
    }

    /// <summary>
    /// On success it reopens the quest detail through QuestPanel.instance_. That instance has no
    /// null check here, so the panel must exist when this reply arrives.
    /// </summary>
    private void OnRewardGrowTask(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "领取成长任务奖励失败");
            return;
        }
        QuestPanel.instance_.OpenQuestDetail();
    }

    /// <summary>
    /// Leaves the stream unread and changes no state.
    /// </summary>
    private void OnGetEveryTask(BinaryStream msg)
    {
    }

    /// <summary>
    /// On success it reopens the activity detail through ActivityPanel.instance_, which must not be
    /// null at this point.
    /// </summary>
    private void OnRewardEveryTask(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "领取日常任务奖励失败");
            return;
        }
        ActivityPanel.instance_.OpenActivityDetail();
    }

    /// <summary>
    /// Unlike the arena handlers that check ArenaPanel.instance_, this one calls it directly after
    /// a zero result, so the arena panel has to be open.
    /// </summary>
    private void OnResetCooldown(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "重置竞技场冷却时间失败");
            return;
        }
        ArenaPanel.instance_.BuyCoolTimeRet();
    }

    /// <summary>
    /// ArenaPanel.instance_ is called directly after a zero result, just as in OnResetCooldown. No
    /// fields follow the result code.
    /// </summary>
    private void OnBuyPlayCount(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "购买竞技场次数失败");
            return;
        }
        ArenaPanel.instance_.BuyArenaCountRet();
    }

    /// <summary>
    /// Uses the same payload layout as OnGetJJCInfo: own summary, own hero id string, then
    /// byte-counted opponents. The result goes to the rename tip's OpenJJCRet instead of MainPanel,
    /// and only when that tip exists.
    /// </summary>
    private void OnOpenJJC(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "开通竞技场失败");
            return;
        }
        jjc_info selfInfo = new jjc_info();
        selfInfo.iconId = UtilManager.GetPlayerInfo().iconId;
        selfInfo.rank = msg.ReadUInt32();
        selfInfo.winCount = msg.ReadUInt32();
        selfInfo.time = msg.ReadUInt32();
        selfInfo.freeCount = msg.ReadByte();
        selfInfo.coin = msg.ReadUInt32();
        string str = msg.ReadString();
        List<float> singles = new List<float>();
        UtilManager.UnSingleStr(str, singles);
        for (int i = 0; i < singles.Count; i++)
        {
            HeroInfo heroInfo = UtilManager.GetHeroManager().GetHeroInfo((uint)singles[i]);
            selfInfo.heroes.Add(heroInfo);
        }
        List<jjc_info> jjcInfos = new List<jjc_info>();
        byte fighterCount = msg.ReadByte();
        for (int j = 0; j < fighterCount; j++)
        {
            jjc_info fighterInfo = new jjc_info();
            fighterInfo.playerId = msg.ReadUInt32();
            fighterInfo.iconId = msg.ReadUInt32();
            fighterInfo.rank = msg.ReadUInt32();
            fighterInfo.name = msg.ReadString();
            fighterInfo.gonghuiName = msg.ReadString();
            fighterInfo.winCount = msg.ReadUInt32();
            fighterInfo.level = msg.ReadUInt16();
            byte heroCount = msg.ReadByte();
            for (int k = 0; k < heroCount; k++)
            {
                HeroInfo fighterHero = new HeroInfo();
                fighterHero.heroId = msg.ReadUInt32();
                fighterHero.level = msg.ReadUInt16();
                fighterHero.star = msg.ReadByte();
                fighterHero.jie = msg.ReadByte();
                str = msg.ReadString();
                UtilManager.UnFourStr(str, fighterHero.equips);
                str = msg.ReadString();
                UtilManager.UnPairStr(str, fighterHero.skills);
                fighterInfo.heroes.Add(fighterHero);
            }
            jjcInfos.Add(fighterInfo);
        }
        if (InfoTips_ChangeName.Instance_ != null)
        {
            InfoTips_ChangeName.Instance_.OpenJJCRet(selfInfo, jjcInfos);
        }
    }

    /// <summary>
    /// Unlike the other arena lists, this reply has no result code: the first byte is already the
    /// opponent count, at most 255.
    /// </summary>
    private void OnRefreshJJCFighter(BinaryStream msg)
    {
        List<jjc_info> jjcInfos = new List<jjc_info>();
        byte fighterCount = msg.ReadByte();
        for (int i = 0; i < fighterCount; i++)
        {
            jjc_info jjcInfo = new jjc_info();
            jjcInfo.playerId = msg.ReadUInt32();
            jjcInfo.iconId = msg.ReadUInt32();
            jjcInfo.rank = msg.ReadUInt32();
            jjcInfo.name = msg.ReadString();
            jjcInfo.gonghuiName = msg.ReadString();
            jjcInfo.winCount = msg.ReadUInt32();
            jjcInfo.level = msg.ReadUInt16();
            byte heroCount = msg.ReadByte();
            for (int j = 0; j < heroCount; j++)
            {
                HeroInfo heroInfo = new HeroInfo();
                heroInfo.heroId = msg.ReadUInt32();
                heroInfo.level = msg.ReadUInt16();
                heroInfo.star = msg.ReadByte();
                heroInfo.jie = msg.ReadByte();
                string str = msg.ReadString();
                UtilManager.UnFourStr(str, heroInfo.equips);
                str = msg.ReadString();
                UtilManager.UnPairStr(str, heroInfo.skills);
                jjcInfo.heroes.Add(heroInfo);
            }
            jjcInfos.Add(jjcInfo);
        }
        if (ArenaPanel.instance_ != null)
        {
            // The list is forwarded only when ArenaPanel exists; otherwise the parsed opponents
            // are dropped.
            ArenaPanel.instance_.GetFighterListRet(jjcInfos);
        }
    }

    /// <summary>
    /// Reads nothing. FightPanel.instance_ must exist, because it is called without a check.
    /// </summary>
    private void OnExitFight(BinaryStream msg)
    {
        FightPanel.instance_.ExitFightRet();
    }

    /// <summary>
    /// The fight type comes from BianduiPanel, not from the stream, so that panel must still be
    /// alive and report the type it requested. Only S_FUBEN does any work after a zero result. For
    /// S_ARENA and any other type, the handler returns without reading past the result code.
    /// </summary>
    private void OnEnterFight(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "进入战斗失败");
            return;
        }
        if (BianduiPanel.instance_.GetFightType() != FightType.S_FUBEN)
        {
            if (BianduiPanel.instance_.GetFightType() != FightType.S_ARENA)
            {
                return;
            }
        }
        else
        {
            // Drops for the dungeon fight arrive as one pair-encoded string. They are stored
            // globally in UtilManager.FightAddItems, replacing the previous list.
            string str = msg.ReadString();
            List<Save2DBStr> save2DBStrs = new List<Save2DBStr>();
            UtilManager.UnPairStr(str, save2DBStrs);
            UtilManager.FightAddItems = save2DBStrs;
            // The map point comes from MapInfoPanel's current mapPointInfo, so
            // MapInfoPanel.instance_ must still hold the point the player chose. Monsters are
            // built from that point's monster1 config list, with one MakeMonster call per entry,
            // in list order.
            uint pointId = MapInfoPanel.instance_.mapPointInfo.point;
            CMapPoint mapPoint = DataManager.GetMapPoint(pointId);
            List<HeroInfo> monsters = new List<HeroInfo>();
            foreach (float monster1 in mapPoint.monster1)
            {
                monsters.Add(UtilManager.MakeMonster((uint)monster1));
            }
            PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
            List<HeroInfo> fighters = new List<HeroInfo>();
            // Team slots hold hero ids as floats, and 0 marks an empty slot. With herosPos
            // 3,0,7,0,0 the fighter list is hero 3 followed by hero 7, keeping slot order and
            // skipping the gaps.
            foreach (float herosPo in playerInfo.herosPos)
            {
                if (herosPo == 0f)
                {
                    continue;
                }
                fighters.Add(UtilManager.GetHeroManager().GetHeroInfo((uint)herosPo));
            }
            FightPanel.Open(fighters, monsters, FightType.S_FUBEN);
            bool canAuto = false;
            map_point mapPointInfo = MapInfoPanel.instance_.mapPointInfo;
            // The auto button is enabled only when the selected point's state is 2 and its config
            // has hadStar set. Any other state, or a point without hadStar, passes false.
            if (mapPointInfo.state == 2 && DataManager.GetMapPoint(mapPointInfo.point).hadStar)
            {
                canAuto = true;
            }
            FightPanel.instance_.OpenAutoBtn(canAuto);
            if (BianduiPanel.instance_ != null)
            {
                BianduiPanel.instance_.EnterToFightRet();
            }
            // MainPanel is hidden last, after the fight panel is set up and BianduiPanel has been
            // told. The return inside this block ends the method either way.
            if (MainPanel.instance_ != null)
            {
                MainPanel.instance_.gameObject.SetActive(false);
                return;
            }
        }
    }

    /// <summary>
    /// After a zero result, the sweep rewards arrive as one pair-encoded string. The string is
    /// parsed even when MapInfoPanel is closed, in which case the parsed list is dropped.
    /// </summary>
    private void OnSaodangMap(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "扫荡副本失败");
            return;
        }
        string str = msg.ReadString();
        List<Save2DBStr> save2DBStrs = new List<Save2DBStr>();
        UtilManager.UnPairStr(str, save2DBStrs);
        if (MapInfoPanel.instance_ != null)
        {
            MapInfoPanel.instance_.MapSaoDangRet(save2DBStrs);
        }
    }

    /// <summary>
    /// No fields follow the result code. Stamina data itself is refreshed through OnGetTiliInfo,
    /// not here.
    /// </summary>
    private void OnBuyTili(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "购买体力失败");
            return;
        }
        if (PowerScript.instance_ != null)
        {
            PowerScript.instance_.BuyTiliRet();
        }
    }

    /// <summary>
    /// No fields follow the result code. A successful exchange is reported only to an open
    /// HeroDetail_Skill.
    /// </summary>
    private void OnSkillToTili(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "技能点兑换体力失败");
            return;
        }
        if (HeroDetail_Skill.instance_ != null)
        {
            HeroDetail_Skill.instance_.ChangeTiliRet();
        }
    }

    /// <summary>
    /// Writes straight into GameCenter's PlayerInfo in the order tiliTime (uint), buyTiliCount
    /// (byte), tili (uint), then lets PowerScript refresh if it exists. The stored values change
    /// even when no panel is open to show them.
    /// </summary>
    private void OnGetTiliInfo(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "获得体力信息失败");
            return;
        }
        GameCenter.instance_.playerMgr_.Info.tiliTime = msg.ReadUInt32();
        GameCenter.instance_.playerMgr_.Info.buyTiliCount = msg.ReadByte();
        GameCenter.instance_.playerMgr_.Info.tili = msg.ReadUInt32();
        if (PowerScript.instance_ != null)
        {
            PowerScript.instance_.GetTiliInfoRet();
        }
    }

    /// <summary>
    /// Logs the arrival before checking the result, so the log line appears on both success and
    /// failure.
    /// </summary>
    private void OnBuyGold(BinaryStream msg)
    {
        UtilManager.Log("购买金币协议已返回");
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "购买金币失败");
            return;
        }
        if (CoinScript.instance_ != null)
        {
            CoinScript.instance_.ChangeCoinRet();
        }
    }

    /// <summary>
    /// No fields follow the result code. Success is forwarded only when HeroDetail_Skill is open.
    /// </summary>
    private void OnBuySkillPoint(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "购买技能点失败");
            return;
        }
        if (HeroDetail_Skill.instance_ != null)
        {
            HeroDetail_Skill.instance_.BuySkillPointRet();
        }
    }

    /// <summary>
    /// Updates the skill-point fields on the local PlayerInfo in the order time (uint), purchase
    /// count (byte), current points (byte), before any panel is notified. When LoginPanel still
    /// exists, this reply also calls EnterGameSuccess on it, as well as refreshing HeroDetail_Skill
    /// if that panel is open.
    /// </summary>
    private void OnGetSkillPoint(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "获取技能点数信息失败");
            return;
        }
        PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
        playerInfo.skillPointTime = msg.ReadUInt32();
        playerInfo.buySkillPointCount = msg.ReadByte();
        playerInfo.skillPoint = msg.ReadByte();
        if (LoginPanel.instance_ != null)
        {
            LoginPanel.instance_.EnterGameSuccess();
        }
        if (HeroDetail_Skill.instance_ != null)
        {
            HeroDetail_Skill.instance_.GetSkillPointRet();
        }
    }

    /// <summary>
    /// NO_CONDITION gets a permission tip, and every other non-zero code gets the generic failure
    /// tip. Only zero reaches GuardianPanel, whose instance is called without a null check.
    /// </summary>
    private void OnChangePartyShouhu(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if ((PartyReturn)ret != PartyReturn.NO_CONDITION)
            {
                UtilManager.IsNullTips(null, "修改公会守护兽类型失败.请稍后重试.");
                return;
            }
            else
            {
                UtilManager.IsNullTips(null, "当前没有权限进行此操作.");
                return;
            }
        }
        else
        {
            GuardianPanel.Instance_.ChangePartyShouhuTypeRet();
            return;
        }
    }

    /// <summary>
    /// A non-zero code shows one generic tip whatever its value. Zero reaches
    /// GuardianPanel.Instance_, which must exist.
    /// </summary>
    private void OnChangeSelfShouhu(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "修改守护兽类型失败.请稍后重试.");
            return;
        }
        GuardianPanel.Instance_.ChangeSelfShouhuTypeRet();
    }

    /// <summary>
    /// Carries no fields. It shows the tip and sets the local gonghuiId to 0, the same value that
    /// OnEnterGame treats as having no guild when it decides whether to read a guild name.
    /// </summary>
    private void OnBeOutParty(BinaryStream msg)
    {
        UtilManager.IsNullTips(null, "被T出公会.");
        UtilManager.GetPlayerInfo().gonghuiId = 0u;
    }

    /// <summary>
    /// Each map point record holds point (uint), star (byte), state (byte), saodang (uint), type
    /// (byte), buyCount (uint) and time (uint), and the count is a ushort. OnGetMapUints reads the
    /// identical layout. Here the list goes only to MapPanel, and the global MapList_Data table is
    /// not touched.
    /// </summary>
    private void OnGetMapInfo(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "获得地图信息错误");
            return;
        }
        List<map_point> mapPoints = new List<map_point>();
        ushort pointCount = msg.ReadUInt16();
        for (ushort i = 0; i < pointCount; i = (ushort)(i + 1))
        {
            map_point mapPoint = new map_point();
            mapPoint.point = msg.ReadUInt32();
            mapPoint.star = msg.ReadByte();
            mapPoint.state = msg.ReadByte();
            mapPoint.saodang = msg.ReadUInt32();
            mapPoint.type = msg.ReadByte();
            mapPoint.buyCount = msg.ReadUInt32();
            mapPoint.time = msg.ReadUInt32();
            mapPoints.Add(mapPoint);
        }
        // MapPanel.instance_ is called without a check, so the map panel must be open when this
        // reply arrives.
        MapPanel.instance_.MapInfoRet(mapPoints);
    }

    /// <summary>
    /// BOSS_CANT_LEAVE gets its own tip telling the leader to hand over the role first. Every other
    /// non-zero code gets a generic failure tip. InfoPanel is told only after a zero result.
    /// </summary>
    private void OnLeaveParty(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if ((PartyReturn)ret == PartyReturn.BOSS_CANT_LEAVE)
            {
                UtilManager.IsNullTips(null, "会长无法退出公会.请先转让会长后重试");
            }
            else
            {
                UtilManager.IsNullTips(null, "退出公会失败");
            }
            return;
        }
        InfoPanel.instance_.QuitPartyRet(ret == 0);
    }

    /// <summary>
    /// Non-zero codes map to three tips: NO_CONDITION for lack of permission, MEMBER_NOT_EXIST for
    /// a player who already left, and any other code for a generic failure. All three return before
    /// OperationPanel is called.
    /// </summary>
    private void OnOutMember(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if ((PartyReturn)ret == PartyReturn.NO_CONDITION)
            {
                UtilManager.IsNullTips(null, "当前没有权限进行此操作");
                return;
            }
            else
            {
                if ((PartyReturn)ret != PartyReturn.MEMBER_NOT_EXIST)
                {
                    UtilManager.IsNullTips(null, "移除成员失败.请稍后重试");
                    return;
                }
                else
                {
                    UtilManager.IsNullTips(null, "当前玩家已离开公会");
                    return;
                }
            }
        }
        OperationPanel.Instance_.RemoveMemberRet();
    }

    /// <summary>
    /// After a zero result it reads a uint value and then a byte level, and passes both to
    /// GuardianPanel in that order.
    /// </summary>
    private void OnUpShouhu(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "升级失败..请稍后重试");
            return;
        }
        uint upValue = msg.ReadUInt32();
        byte upLevel = msg.ReadByte();
        GuardianPanel.Instance_.UpShouhuRet(upValue, upLevel);
    }

    /// <summary>
    /// Has no result code. The payload starts directly with type, level and jie bytes, followed by
    /// a uint exp, and PartyPanel.Instance_ receives the filled struct.
    /// </summary>
    private void OnGetShouhu(BinaryStream msg)
    {
        party_shouhu_t partyShouhu = new party_shouhu_t();
        partyShouhu.ShouhuType = msg.ReadByte();
        partyShouhu.ShouhuLevel = msg.ReadByte();
        partyShouhu.ShouhuJie = msg.ReadByte();
        partyShouhu.ShouhuExp = msg.ReadUInt32();
        PartyPanel.Instance_.ShowGuardianPanelRet(partyShouhu);
    }

    /// <summary>
    /// Uses the same three-way mapping as OnOutMember: NO_CONDITION, MEMBER_NOT_EXIST, or a generic
    /// tip. Only zero reaches OperationPanel.
    /// </summary>
    private void OnSetPosition(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if ((PartyReturn)ret == PartyReturn.NO_CONDITION)
            {
                UtilManager.IsNullTips(null, "当前没有权限进行此操作");
                return;
            }
            else
            {
                if ((PartyReturn)ret != PartyReturn.MEMBER_NOT_EXIST)
                {
                    UtilManager.IsNullTips(null, "任职/降职出错,请稍后重试");
                    return;
                }
                else
                {
                    UtilManager.IsNullTips(null, "该成员已退出公会");
                    return;
                }
            }
        }
        OperationPanel.Instance_.SetPositionRet();
    }

    /// <summary>
    /// Logs the raw result code before the tip, so the exact server code can be seen in the log
    /// while the user sees only a generic message.
    /// </summary>
    private void OnEquipFumo(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.Log(string.Concat("服务器返回：", ret));
            UtilManager.IsNullTips(null, "附魔失败");
            return;
        }
        FumoPanel.instance_.EquipFumoRet();
    }

    /// <summary>
    /// No fields follow the result code. DailyLoginPanel.Instance_ must exist for a successful
    /// sign-in.
    /// </summary>
    private void OnQianDao(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "签到失败");
            return;
        }
        DailyLoginPanel.Instance_.ReceivedRet();
    }

    /// <summary>
    /// No fields follow the result code. HirePanel.Instance_ is called directly on success.
    /// </summary>
    private void OnRemoveHirer(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "归队失败,请稍后重试");
            return;
        }
        HirePanel.Instance_.HeroBackRet();
    }

    /// <summary>
    /// HIRER_MORE and HIRER_HAD_EXIST each get their own tip, both telling the user to refresh. Any
    /// other non-zero code gets a generic tip. Only zero reaches HirePanel.
    /// </summary>
    private void OnJoinHirer(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if ((PartyReturn)ret == PartyReturn.HIRER_MORE)
            {
                UtilManager.IsNullTips(null, "您可加入的佣兵已满,请刷新后查看");
                return;
            }
            else
            {
                if ((PartyReturn)ret != PartyReturn.HIRER_HAD_EXIST)
                {
                    UtilManager.IsNullTips(null, "加入佣兵营失败,请稍后重试");
                    return;
                }
                else
                {
                    UtilManager.IsNullTips(null, "此佣兵已存在,请刷新后查看");
                    return;
                }
            }
        }
        HirePanel.Instance_.SendHireRet();
    }

    /// <summary>
    /// The hirer count is a uint. Each entry nests a hero record which, unlike the arena hero
    /// layout, carries the owner's playerId right after heroId. After the hero come joinTime, name,
    /// count, level and icon. The finished list goes to GameCenter's party manager rather than to a
    /// panel.
    /// </summary>
    private void OnGetHirer(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "获取佣兵信息失败,请重新进入");
            return;
        }
        else
        {
            uint hireCount = msg.ReadUInt32();
            List<party_hire_t> partyHires = new List<party_hire_t>();
            for (int i = 0; i < hireCount; i++)
            {
                party_hire_t partyHire = new party_hire_t();
                partyHire.hero = new HeroInfo();
                partyHire.hero.heroId = msg.ReadUInt32();
                partyHire.hero.playerId = msg.ReadUInt32();
                partyHire.hero.level = msg.ReadUInt16();
                partyHire.hero.star = msg.ReadByte();
                partyHire.hero.jie = msg.ReadByte();
                // The strings are read inline as call arguments, so the statement order fixes the
                // read order: equips string first, then skills.
                UtilManager.UnFourStr(msg.ReadString(), partyHire.hero.equips);
                UtilManager.UnPairStr(msg.ReadString(), partyHire.hero.skills);
                partyHire.joinTime = msg.ReadUInt32();
                partyHire.name = msg.ReadString();
                partyHire.count = msg.ReadUInt32();
                partyHire.level = msg.ReadUInt16();
                partyHire.icon = msg.ReadUInt32();
                partyHires.Add(partyHire);
            }
            GameCenter.instance_.partyMgr_.RefreshRet(partyHires);
            return;
        }
    }

    /// <summary>
    /// Has no result code. It reads a ushort sign-in count and a flag byte cast to QiandaoFlag. The
    /// enum cast does not validate the byte, so a value outside the enum passes through as a raw
    /// number.
    /// </summary>
    private void OnGetQianDao(BinaryStream msg)
    {
        UtilManager.Log(msg.Length.ToString());
        ushort qiandaoCount = msg.ReadUInt16();
        QiandaoFlag qiandaoFlag = (QiandaoFlag)msg.ReadByte();
        DailyLoginPanel.Instance_.InitRet(qiandaoCount, qiandaoFlag);
    }

    /// <summary>
    /// NO_CONDITION gets the permission tip and every other non-zero code a generic one. Zero
    /// clears the application list through PartyPanel.Instance_.
    /// </summary>
    private void OnClearJoinList(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if ((PartyReturn)ret != PartyReturn.NO_CONDITION)
            {
                UtilManager.IsNullTips(null, "清空加入列表出错,请稍后重试");
                return;
            }
            else
            {
                UtilManager.IsNullTips(null, "当前没有权限进行此操作");
                return;
            }
        }
        else
        {
            PartyPanel.Instance_.ClearApplicationListRet();
            return;
        }
    }

    /// <summary>
    /// Uses the same permission-or-generic split as OnClearJoinList. Only zero reaches
    /// PartyPanel.GuildSetRet.
    /// </summary>
    private void OnSetInfo(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if ((PartyReturn)ret != PartyReturn.NO_CONDITION)
            {
                UtilManager.IsNullTips(null, "修改公会设置出错,请稍后重试");
                return;
            }
            else
            {
                UtilManager.IsNullTips(null, "当前没有权限进行此操作");
                return;
            }
        }
        else
        {
            PartyPanel.Instance_.GuildSetRet();
            return;
        }
    }

    /// <summary>
    /// Has no result code. It reads the guild header, a uint-counted member list and, for some
    /// viewers, a join-request list, then passes everything to PartyTransitPanel. Name and tips are
    /// read into locals and passed as separate arguments rather than stored on party_info_t.
    /// </summary>
    private void OnGetPartyInfo(BinaryStream msg)
    {
        party_info_t partyInfoT = new party_info_t();
        partyInfoT.id = msg.ReadUInt32();
        partyInfoT.level = msg.ReadUInt16();
        partyInfoT.exp = msg.ReadUInt32();
        partyInfoT.icon = msg.ReadUInt32();
        partyInfoT.joinCondition = msg.ReadByte();
        partyInfoT.needLevel = msg.ReadUInt16();
        partyInfoT.playerId = msg.ReadUInt32();
        partyInfoT.createTime = msg.ReadUInt32();
        partyInfoT.shouhuType = msg.ReadByte();
        partyInfoT.shouhuCount = msg.ReadByte();
        string partyName = msg.ReadString();
        string partyTips = msg.ReadString();
        uint memberCount = msg.ReadUInt32();
        // myPosition stays 0 unless the local player's id matches a member's playerId. If several
        // members matched, the last match would win. Its value decides whether the join list is
        // read below.
        byte myPosition = 0;
        partyInfoT.members = new List<party_member_t>();
        for (int i = 0; i < memberCount; i++)
        {
            party_member_t partyMember = new party_member_t();
            partyMember.playerId = msg.ReadUInt32();
            partyMember.position = msg.ReadByte();
            partyMember.icon = msg.ReadUInt32();
            partyMember.name = msg.ReadString();
            partyMember.level = msg.ReadUInt16();
            partyMember.shouhuLevel = msg.ReadByte();
            partyMember.shouhuJie = msg.ReadByte();
            partyInfoT.members.Add(partyMember);
            if (UtilManager.GetPlayerInfo().id == partyMember.playerId)
            {
                myPosition = partyMember.position;
            }
        }
        // The join list is read only when the viewer holds position 1 or 2, so this condition has
        // to match what the payload contains for that viewer. A member at position 3, for example,
        // reads no further bytes and leaves joinList unassigned by this method. A viewer at
        // position 1 gets a list, which may be empty.
        if (myPosition == 1 || myPosition == 2)
        {
            uint joinCount = msg.ReadUInt32();
            partyInfoT.joinList = new List<party_join_t>();
            for (int j = 0; j < joinCount; j++)
            {
                party_join_t partyJoin = new party_join_t();
                partyJoin.playerId = msg.ReadUInt32();
                partyJoin.level = msg.ReadUInt16();
                partyJoin.icon = msg.ReadUInt32();
                partyJoin.name = msg.ReadString();
                partyJoin.shouhuLevel = msg.ReadByte();
                partyJoin.shouhuJie = msg.ReadByte();
                partyInfoT.joinList.Add(partyJoin);
            }
        }
        PartyTransitPanel.Instance_.PartyPanelInitRet(partyInfoT, partyName, partyTips, myPosition);
    }

    /// <summary>
    /// NO_CONDITION gets the permission tip and any other non-zero code a generic one. Zero reaches
    /// PartyPanel.ChangeTipsRet.
    /// </summary>
    private void OnSetTips(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if ((PartyReturn)ret != PartyReturn.NO_CONDITION)
            {
                UtilManager.IsNullTips(null, "设置公告失败");
                return;
            }
            else
            {
                UtilManager.IsNullTips(null, "当前没有权限进行此操作");
                return;
            }
        }
        else
        {
            PartyPanel.Instance_.ChangeTipsRet();
            return;
        }
    }

    /// <summary>
    /// MEMBER_EXIST and NO_CONDITION each have their own tip, and any other non-zero code gets a
    /// generic one.
    /// </summary>
    private void OnRemoveJoiner(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if ((PartyReturn)ret == PartyReturn.MEMBER_EXIST)
            {
                UtilManager.IsNullTips(null, "当前成员已存在");
            }
            else
            {
                if ((PartyReturn)ret == PartyReturn.NO_CONDITION)
                {
                    UtilManager.IsNullTips(null, "当前没有权限进行此操作");
                    return;
                }
                else
                {
                    UtilManager.IsNullTips(null, "拒绝加入操作失败");
                    return;
                }
            }
        }
        PartyPanel.Instance_.RefuseIntoRet();
    }

    /// <summary>
    /// Non-zero codes are mapped to specific tips by PartyReturn value, and values with no case get
    /// a generic tip.
    /// </summary>
    private void OnAgreeJoin(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            switch ((PartyReturn)ret)
            {
                case PartyReturn.MEMBER_EXIST:
                    {
                        UtilManager.IsNullTips(null, "当前成员已存在");
                        break;
                    }
                case PartyReturn.MEMBER_MORE:
                    {
                        UtilManager.IsNullTips(null, "当前公会已满");
                        break;
                    }
                case PartyReturn.CANT_JOIN:
                    {
                        UtilManager.IsNullTips(null, "玩家当前无法加入");
                        return;
                    }
                case PartyReturn.HAD_PARTY:
                    {
                        UtilManager.IsNullTips(null, "该玩家已有公会");
                        break;
                    }
                case PartyReturn.NO_CONDITION:
                    {
                        UtilManager.IsNullTips(null, "当前没有权限进行此操作");
                        return;
                    }
                default:
                    {
                        UtilManager.IsNullTips(null, "同意加入失败");
                        return;
                    }
            }
        }
        PartyPanel.Instance_.AgreeIntoRet();
    }

    /// <summary>
    /// No fields follow the result code. HeroDetail_Equip.instance_ is called directly on success.
    /// </summary>
    private void OnEquipToHero(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "装备英雄失败");
            return;
        }
        HeroDetail_Equip.instance_.EquipToHeroRet();
    }

    /// <summary>
    /// On success, the new guild id is written into the player's info, and Info is assigned back to
    /// the player manager before JoinPartyPanel is told.
    /// </summary>
    private void OnCreateParty(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "创建公会失败");
            return;
        }
        PlayerInfo info = GameCenter.instance_.playerMgr_.Info;
        info.gonghuiId = msg.ReadUInt32();
        GameCenter.instance_.playerMgr_.Info = info;
        JoinPartyPanel.instance_.OnCreateRet();
    }

    /// <summary>
    /// CANT_JOIN and HAD_PARTY each have their own tip, and any other non-zero code gets a generic
    /// one. A zero result carries a party id. An id of 0 only shows a tip saying the request was
    /// sent. A non-zero id, such as 17, is passed to JoinPartyPanel.OnJoinRet.
    /// </summary>
    private void OnJoinParty(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if ((PartyReturn)ret == PartyReturn.CANT_JOIN)
            {
                UtilManager.IsNullTips(null, "当前无法加入该公会");
                return;
            }
            else
            {
                if ((PartyReturn)ret != PartyReturn.HAD_PARTY)
                {
                    UtilManager.IsNullTips(null, "申请加入失败");
                    return;
                }
                else
                {
                    UtilManager.IsNullTips(null, "当前已拥有公会");
                    return;
                }
            }
        }
        else
        {
            uint partyId = msg.ReadUInt32();
            if (partyId == 0)
            {
                UtilManager.IsNullTips(null, "已成功发出加入申请");
                return;
            }
            else
            {
                JoinPartyPanel.instance_.OnJoinRet(partyId);
                return;
            }
        }
    }

    /// <summary>
    /// Has no result code. A uint count is followed by records of id, icon, count (uint) and
    /// needLevel (ushort), then name and tips strings. The whole list goes to PartyTransitPanel.
    /// </summary>
    private void OnGetParties(BinaryStream msg)
    {
        List<JoinPartyInfo> joinPartyInfos = new List<JoinPartyInfo>();
        uint partyCount = msg.ReadUInt32();
        for (uint i = 0; i < partyCount; i++)
        {
            JoinPartyInfo joinPartyInfo = new JoinPartyInfo();
            joinPartyInfo.id = msg.ReadUInt32();
            joinPartyInfo.icon = msg.ReadUInt32();
            joinPartyInfo.count = msg.ReadUInt32();
            joinPartyInfo.needLevel = msg.ReadUInt16();
            joinPartyInfo.name = msg.ReadString();
            joinPartyInfo.tips = msg.ReadString();
            joinPartyInfos.Add(joinPartyInfo);
        }
        PartyTransitPanel.Instance_.JoinPartyPanelInitRet(joinPartyInfos);
    }

    /// <summary>
    /// Logs the raw code on failure. Success notifies each of HeroPanel, CombinePanel and
    /// HeroDetail_Hecheng whose instance exists, and none of the three is required to be open.
    /// </summary>
    private void OnHechengSuipian(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.Log(string.Concat("服务器返回：", ret));
            UtilManager.IsNullTips(null, "合成碎片失败");
            return;
        }
        if (HeroPanel.instance_ != null)
        {
            HeroPanel.instance_.HechengHeroRet();
        }
        if (CombinePanel.instance_ != null)
        {
            CombinePanel.instance_.CombineItemRet();
        }
        if (HeroDetail_Hecheng.instance_ != null)
        {
            HeroDetail_Hecheng.instance_.EquipHechengRet();
        }
    }

    /// <summary>
    /// The ushort count only signals whether a pair-encoded string follows. A count of 0 means no
    /// string is read, and UpJieRet then receives null rather than an empty list. A count of 1 or
    /// more reads exactly one string.
    /// </summary>
    private void OnHeroJinjie(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "英雄进阶失败");
            return;
        }
        int returnCount = msg.ReadUInt16();
        List<Save2DBStr> save2DBStrs = null;
        if (returnCount > 0)
        {
            string str = msg.ReadString();
            save2DBStrs = new List<Save2DBStr>();
            UtilManager.UnPairStr(str, save2DBStrs);
        }
        HeroDetailPanel.instance_.UpJieRet(save2DBStrs);
    }

    /// <summary>
    /// No fields follow the result code. HeroDetailPanel.instance_ is called directly on success.
    /// </summary>
    private void OnHeroJinhua(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "英雄进化失败");
            return;
        }
        HeroDetailPanel.instance_.UpStarRet();
    }

    /// <summary>
    /// After a zero result it reads a flag byte and two uint times. MainPanel is called with them
    /// unconditionally, and TavernPanel is refreshed afterwards only when it is open.
    /// </summary>
    private void OnGetChouKa(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "获取免费抽奖时间失败");
            return;
        }
        byte chouKaFlag = msg.ReadByte();
        uint firstTime = msg.ReadUInt32();
        uint secondTime = msg.ReadUInt32();
        MainPanel.instance_.GetFreeTimeRet(chouKaFlag, firstTime, secondTime);
        if (TavernPanel.instance_ == null)
        {
            return;
        }
        TavernPanel.instance_.GetFreeTimeRet();
    }

    /// <summary>
    /// No fields follow the result code. HeroDetail_Skill.instance_ must exist for a successful
    /// upgrade.
    /// </summary>
    private void OnUpSkill(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "升级失败");
            return;
        }
        HeroDetail_Skill.instance_.SkillUpRet();
    }

    /// <summary>
    /// Result 5 gets its own tip and every other non-zero code a generic one. On success the draw
    /// results arrive as one three-field encoded string, parsed with UnThreeStr into ThirdStr
    /// entries for TavernPanel.
    /// </summary>
    private void OnChouKa(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if (ret == 5)
            {
                UtilManager.IsNullTips(null, "金币不足");
                return;
            }
            else
            {
                UtilManager.IsNullTips(null, "抽卡失败");
                return;
            }
        }
        else
        {
            string str = msg.ReadString();
            List<ThirdStr> thirdStrs = new List<ThirdStr>();
            UtilManager.UnThreeStr(str, thirdStrs);
            TavernPanel.instance_.BuyLotteryRet(thirdStrs);
            return;
        }
    }

    /// <summary>
    /// No fields follow the result code. SelectHeroPanel.instance_ is called directly on success.
    /// </summary>
    private void OnUseExpItem(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "使用失败");
            return;
        }
        SelectHeroPanel.instance_.UseItemRet();
    }

    /// <summary>
    /// Replaces the hero manager's whole list. A non-zero result returns before anything is
    /// removed. On success RemoveAllHero runs before the first record is read, so the old list is
    /// gone before parsing starts. Afterwards both saved teams are checked against the new list,
    /// and a follow-up stream is sent.
    /// </summary>
    private void OnGetHeroInfo(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "获取英雄数据失败");
            return;
        }
        GameCenter.instance_.heroMgr_.RemoveAllHero();
        ushort heroCount = msg.ReadUInt16();
        UtilManager.Log("HeroCount:" + heroCount);
        // A hero record here holds heroId, playerId, level, star, jie and a uint exp before the
        // equips and skills strings. That is two fields more than the arena hero layout.
        for (ushort i = 0; i < heroCount; i = (ushort)(i + 1))
        {
            HeroInfo heroInfo = new HeroInfo();
            heroInfo.heroId = msg.ReadUInt32();
            heroInfo.playerId = msg.ReadUInt32();
            heroInfo.level = msg.ReadUInt16();
            heroInfo.star = msg.ReadByte();
            heroInfo.jie = msg.ReadByte();
            heroInfo.exp = msg.ReadUInt32();
            string equipStr = msg.ReadString();
            UtilManager.UnFourStr(equipStr, heroInfo.equips);
            string skillStr = msg.ReadString();
            UtilManager.UnPairStr(skillStr, heroInfo.skills);
            GameCenter.instance_.heroMgr_.AddHero(heroInfo);
        }
        PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
        // For each slot of the normal team, a hero id missing from heroList resets the saved team
        // under GetServerTeamName to the text of five zero slots. The reset is written once for
        // each missing slot, each time with the same text, and PlayerInfo.herosPos itself is not
        // changed here.
        foreach (float herosPo in playerInfo.herosPos)
        {
            bool found = false;
            foreach (HeroInfo heroList in UtilManager.GetHeroManager().heroList)
            {
                if (heroList.heroId != (uint)herosPo)
                {
                    continue;
                }
                found = true;
                break;
            }
            if (!found)
            {
                UtilManager.SaveDataToClient(UtilManager.GetServerTeamName(), "0,0,0,0,0,");
            }
        }
        // Applies the same check to the arena team, writing under GetServerTeamName_JJC instead.
        // The two teams are checked and reset independently.
        foreach (float herosPo_jjc in playerInfo.herosPos_jjc)
        {
            bool foundJJC = false;
            foreach (HeroInfo jjcHero in UtilManager.GetHeroManager().heroList)
            {
                if (jjcHero.heroId != (uint)herosPo_jjc)
                {
                    continue;
                }
                foundJJC = true;
                break;
            }
            if (!foundJJC)
            {
                UtilManager.SaveDataToClient(UtilManager.GetServerTeamName_JJC(), "0,0,0,0,0,");
            }
        }
        // Once the hero list is rebuilt and the teams checked, it sends a stream constructed with
        // 549 and no payload.
        BinaryStream binaryStream = new BinaryStream(549);
        GameCenter.instance_.network_.StreamToServer(binaryStream);
    }

    /// <summary>
    /// Codes 13, 12, 14 and 15 each have a dedicated tip, and any other non-zero code gets a
    /// generic one. Every failure path returns before ShopPanel is called.
    /// </summary>
    private void OnBuyShopItem(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            if (ret == 13)
            {
                UtilManager.IsNullTips(null, "货币不足，无法购买");
            }
            else if (ret == 12)
            {
                UtilManager.IsNullTips(null, "请勿重复购买");
            }
            else if (ret == 14)
            {
                UtilManager.IsNullTips(null, "该物品不存在");
            }
            else if (ret == 15)
            {
                UtilManager.IsNullTips(null, ("刷新时间还未到,ID:" + 15));
            }
            else
            {
                UtilManager.IsNullTips(null, "购买物品失败，请稍后再试");
            }
            return;
        }
        else
        {
            ShopPanel.instance_.BuyShopItemRet();
            return;
        }
    }

    /// <summary>
    /// After a zero result, a ushort count of uint item ids follows. Each id becomes a Save2DBStr
    /// with the id as first and 0 as second. Conversion to float is exact only up to 16,777,216, so
    /// larger ids may be rounded.
    /// </summary>
    private void OnUpdateShop(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "刷新商店失败，请稍后再试");
            return;
        }
        ushort itemCount = msg.ReadUInt16();
        List<Save2DBStr> save2DBStrs = new List<Save2DBStr>();
        float zero = 0f;
        for (ushort i = 0; i < itemCount; i = (ushort)(i + 1))
        {
            uint itemId = msg.ReadUInt32();
            Save2DBStr save2DBStr = new Save2DBStr();
            save2DBStr.first = (float)itemId;
            save2DBStr.second = zero;
            save2DBStrs.Add(save2DBStr);
        }
        ShopPanel.instance_.ShopUpdateRet(save2DBStrs);
    }

    /// <summary>
    /// A uint shop value comes before the pair-encoded item string, and both go to ShopPanel in
    /// that order.
    /// </summary>
    private void OnGetShopInfo(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "获取商店信息失败，请稍后再试");
            return;
        }
        uint shopValue = msg.ReadUInt32();
        string str = msg.ReadString();
        List<Save2DBStr> save2DBStrs = new List<Save2DBStr>();
        UtilManager.UnPairStr(str, save2DBStrs);
        ShopPanel.instance_.ShopInfoRet(shopValue, save2DBStrs);
    }

    /// <summary>
    /// Selling fragments and selling equipment both end in BagSell.SellItemRet. Here the instance
    /// is called without a check.
    /// </summary>
    private void OnSellSuiPian(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "出售碎片失败，请稍后再试");
            return;
        }
        BagSell.instance_.SellItemRet();
    }

    /// <summary>
    /// Shares the success call with OnSellSuiPian, so BagSell.instance_ must be open for either
    /// reply.
    /// </summary>
    private void OnSellEquip(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "出售装备失败，请稍后再试");
            return;
        }
        BagSell.instance_.SellItemRet();
    }

    /// <summary>
    /// No fields follow the result code. HeroDetail_Hecheng.instance_ is called directly on
    /// success.
    /// </summary>
    private void OnHechengEquip(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "合成装备失败，请稍后再试");
            return;
        }
        HeroDetail_Hecheng.instance_.EquipHechengRet();
    }

    /// <summary>
    /// Reads only the result code and does nothing with it on either branch.
    /// </summary>
    private void OnAddItem(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            return;
        }
    }

    /// <summary>
    /// Logs the raw code on failure. Success notifies BagSell and SoldTips, each only when its
    /// instance exists.
    /// </summary>
    private void OnSellItem(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.Log(string.Concat("服务器返回:", ret));
            UtilManager.IsNullTips(null, "出售物品失败，请稍后再试");
            return;
        }
        if (BagSell.instance_ != null)
        {
            BagSell.instance_.SellItemRet();
        }
        if (SoldTips.instance_ != null)
        {
            SoldTips.instance_.SoldItemRet();
        }
    }

    /// <summary>
    /// Reads only the result code, and neither branch changes any state.
    /// </summary>
    private void OnRefreshPlayer(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            return;
        }
    }

    /// <summary>
    /// Shows a tip on a non-zero code. A zero code triggers no further work here.
    /// </summary>
    private void OnUseItem(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "使用物品失败，请稍后再试");
            return;
        }
    }

    /// <summary>
    /// Builds a fresh PlayerInfo from the payload, sets several UtilManager globals and both task
    /// managers along the way, installs the new info on GameCenter's player manager, and then sends
    /// a stream constructed with 515. Every field is read with a fixed width and order, so adding
    /// or moving one read shifts every field after it.
    /// </summary>
    private void OnEnterGame(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "进入游戏失败，请稍后再试");
            return;
        }
        // Server time is read first but handed to GameCenter only after the task and sign-in data
        // have been parsed.
        uint serverTime = msg.ReadUInt32();
        PlayerInfo playerInfo = new PlayerInfo();
        playerInfo.id = msg.ReadUInt32();
        playerInfo.tili = msg.ReadUInt32();
        playerInfo.gold = msg.ReadUInt32();
        playerInfo.baoshi = msg.ReadUInt32();
        playerInfo.iconId = msg.ReadUInt32();
        playerInfo.gonghuiId = msg.ReadUInt32();
        playerInfo.exp = msg.ReadUInt32();
        playerInfo.level = msg.ReadUInt16();
        playerInfo.accout = msg.ReadString();
        playerInfo.name = msg.ReadString();
        playerInfo.createTime = msg.ReadUInt32();
        playerInfo.offlineTime = msg.ReadUInt32();
        playerInfo.skillPoint = msg.ReadByte();
        playerInfo.buySkillPointCount = msg.ReadByte();
        playerInfo.baoshiToGoldCount = msg.ReadByte();
        playerInfo.buyTiliCount = msg.ReadByte();
        playerInfo.vip = msg.ReadByte();
        playerInfo.guide = msg.ReadUInt32();
        // Items, equips and fragments each arrive as a pair-encoded string, in that order, and
        // fill the matching lists on the new PlayerInfo.
        string str = msg.ReadString();
        UtilManager.UnPairStr(str, playerInfo.items);
        str = msg.ReadString();
        UtilManager.UnPairStr(str, playerInfo.equips);
        str = msg.ReadString();
        UtilManager.UnPairStr(str, playerInfo.suipians);
        // Only a flag of 1 turns the arena on; any other byte leaves isOpenJJC false.
        byte openJJCFlag = msg.ReadByte();
        UtilManager.isOpenJJC = (openJJCFlag == 1 ? true : false);
        UtilManager.curNormalGatePoint = msg.ReadUInt32();
        UtilManager.curHardGatePoint = msg.ReadUInt32();
        // Grow tasks are a byte-counted list of uint ids, so at most 255. The every-day tasks that
        // follow come instead as a single pair-encoded string.
        byte growTaskCount = msg.ReadByte();
        List<uint> growTasks = new List<uint>();
        for (byte i = 0; i < growTaskCount; i = (byte)(i + 1))
        {
            growTasks.Add(msg.ReadUInt32());
        }
        GrowTaskMgr.GetInstance().SetData(growTasks);
        str = msg.ReadString();
        List<Save2DBStr> save2DBStrs = new List<Save2DBStr>();
        UtilManager.UnPairStr(str, save2DBStrs);
        EveryTaskMgr.GetInstance().SetData(save2DBStrs);
        byte qiandao = msg.ReadByte();
        UtilManager.qiandaoFlag = qiandao;
        GameCenter.instance_.setServerTime(serverTime);
        // The guild name is read only for a non-zero guild id, so its presence in the stream is
        // tied to the gonghuiId value read earlier.
        if (playerInfo.gonghuiId != 0)
        {
            playerInfo.gonghuiName = msg.ReadString();
        }
        // Team slots come from locally saved text, not from the stream, and are split into
        // herosPos and herosPos_jjc. OnEnterFight and OnGetHeroInfo read these lists later.
        string serverTeamPos = UtilManager.GetServerTeamPos();
        UtilManager.UnSingleStr(serverTeamPos, playerInfo.herosPos);
        serverTeamPos = UtilManager.GetServerTeamPos_JJC();
        UtilManager.UnSingleStr(serverTeamPos, playerInfo.herosPos_jjc);
        // The new PlayerInfo replaces the previous one whole, so any field not set above takes
        // PlayerInfo's defaults.
        GameCenter.instance_.playerMgr_.Info = playerInfo;
        BinaryStream binaryStream = new BinaryStream(515);
        GameCenter.instance_.network_.StreamToServer(binaryStream);
    }

    /// <summary>
    /// Here success is result 10, not 0 as in the other handlers. Any other value shows the
    /// account-or-password tip and stops.
    /// </summary>
    private void OnLoginRet(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        UtilManager.Log(string.Concat("cur return is ", ret));
        if (ret != 10)
        {
            UtilManager.IsNullTips(null, "账户或者密码错误，请重新输入");
            return;
        }
        // The current connection is closed before the address is read. Reading then continues from
        // msg, which is already in hand.
        GameCenter.instance_.network_.Disconnect();
        string ip = msg.ReadString();
        ushort port = msg.ReadUInt16();
        bool connected = GameCenter.instance_.network_.Connect(ip, port);
        UtilManager.Log(string.Concat("ip is ", ip));
        UtilManager.Log(string.Concat("port is ", port));
        UtilManager.Log(string.Concat("result is ", connected));
        // On a failed connect it returns before reading the login key and leaves gameState_
        // unchanged.
        if (!connected)
        {
            UtilManager.IsNullTips(null, "连接服务器失败，请稍后再试");
            return;
        }
        // gameState_ becomes 2 only after the new connection succeeds. The key read from the rest
        // of the reply is then written into a stream constructed with 502 and sent.
        GameCenter.instance_.gameState_ = 2;
        string loginKey = msg.ReadString();
        BinaryStream binaryStream = new BinaryStream(502);
        binaryStream.WriteString(loginKey);
        GameCenter.instance_.network_.StreamToServer(binaryStream);
    }

    /// <summary>
    /// A zero result is followed by one result byte, which is forwarded unchanged to
    /// FightPanel.JJCFightRet. FightPanel.instance_ must exist.
    /// </summary>
    private void OnJJCFight(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "竞技场战斗失败");
            return;
        }
        byte fightResult = msg.ReadByte();
        FightPanel.instance_.JJCFightRet(fightResult);
    }

    /// <summary>
    /// Has no result code and uses the same record layout as OnGetMapInfo. Each point also
    /// overwrites the global UtilManager.MapList_Data slot at point - 1, so point numbers start at
    /// 1: point 5 lands in index 4, and point 0 would give index -1.
    /// </summary>
    private void OnGetMapUints(BinaryStream msg)
    {
        List<map_point> mapPoints = new List<map_point>();
        ushort pointCount = msg.ReadUInt16();
        for (ushort i = 0; i < pointCount; i = (ushort)(i + 1))
        {
            map_point mapPoint = new map_point();
            mapPoint.point = msg.ReadUInt32();
            mapPoint.star = msg.ReadByte();
            mapPoint.state = msg.ReadByte();
            mapPoint.saodang = msg.ReadUInt32();
            mapPoint.type = msg.ReadByte();
            mapPoint.buyCount = msg.ReadUInt32();
            mapPoint.time = msg.ReadUInt32();
            UtilManager.MapList_Data[(int)mapPoint.point - 1] = mapPoint;
            mapPoints.Add(mapPoint);
        }
        // Each of the three panels is notified only when its instance exists, and none of them
        // needs to be open.
        if (HeroDetail_Hecheng.instance_ != null)
        {
            HeroDetail_Hecheng.instance_.GetMapInfoUintRet();
        }
        if (HeroDetail_Null.instance_ != null)
        {
            HeroDetail_Null.instance_.GetMapInfoUintRet();
        }
        if (SoulTujingPanel.instance_ != null)
        {
            SoulTujingPanel.instance_.GetMapInfoUintRet();
        }
    }

    /// <summary>
    /// Has no result code: a task type byte is followed by a uint task id. Type 1 reads an extra
    /// count byte for the every-day task manager. Type 2 goes to the grow task manager with no
    /// further reads. Any other type is ignored after the id.
    /// </summary>
    private void OnFinishTask(BinaryStream msg)
    {
        byte taskType = msg.ReadByte();
        uint taskId = msg.ReadUInt32();
        if (taskType == 1)
        {
            byte taskCount = msg.ReadByte();
            EveryTaskMgr.GetInstance().FinishTask(taskId, taskCount);
            return;
        }
        else
        {
            if (taskType == 2)
            {
                GrowTaskMgr.GetInstance().FinishTask(taskId);
            }
            return;
        }
    }

    /// <summary>
    /// No fields follow the result code. Success is passed to the static
    /// FirstHelpManager.FinishFirstHelpRet, which needs no instance.
    /// </summary>
    private void OnFinishGuide(BinaryStream msg)
    {
        ushort ret = msg.ReadUInt16();
        if (ret != 0)
        {
            UtilManager.IsNullTips(null, "完成引导失败");
            return;
        }
        FirstHelpManager.FinishFirstHelpRet();
    }
}
