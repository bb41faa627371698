/*
 * Plain data records for the player, heroes, guilds, map points, arena entries and mail, filled in
 * and read by the managers. Constructors create empty lists so callers can add to them at once,
 * and fields not set there keep C# defaults (0 or null). HeroInfo is the only record with logic:
 * CalEquipAdd adds up one attribute type across promotion-stage equipment, worn equipment and its
 * enchantment, reading static tables through DataManager.
 */
using System;
using System.Collections.Generic;

public class PlayerInfo
{
    /// <summary>
    /// accout and name are left null, and the time fields stay 0 until assigned.
    /// </summary>
    public PlayerInfo()
    {
        id = 0;
        tili = 0;
        gold = 0;
        baoshi = 0;
        iconId = 0;
        gonghuiId = 0;
        exp = 0;
        level = 0;
        skillPoint = 0;
        buySkillPointCount = 0;
        baoshiToGoldCount = 0;
        vip = 0;
        herosPos = new List<float>();
        herosPos_jjc = new List<float>();
        items = new List<Save2DBStr>();
        equips = new List<Save2DBStr>();
        suipians = new List<Save2DBStr>();
        gonghuiName = string.Empty;
        guide = 0;
    }

    public UInt32 id;                                    //玩家ID
    public string accout;                                //玩家账号
    public string name;                                  //玩家昵称
    public UInt32 tili;                                  //玩家体力
    public UInt32 createTime;                            //玩家的创建时间
    public UInt32 offlineTime;                            //玩家下线时间
    public UInt32 gold;                                  //玩家金币
    public UInt32 baoshi;                                //玩家宝石
    public UInt32 iconId;                                //玩家头像ID
    public UInt32 gonghuiId;                             //玩家工会ID
    public string gonghuiName;                           //玩家工会名
    public UInt32 exp;                                   //玩家经验值
    public ushort level;                                 //玩家等级
    public byte skillPoint;                              //玩家技能点数
    public byte buySkillPointCount;                      //玩家可购买技能点数

    public UInt32 skillPointTime;                        //上一次得到技能点时间

    public byte baoshiToGoldCount;                     //玩家宝石转换购买次数

    public UInt32 tiliTime;                              //上一次得到体力时间

    public byte buyTiliCount;                            //购买体力次数

    public byte vip;                                   //玩家VIP等级

    public List<Save2DBStr> items;                           //玩家道具

    public List<Save2DBStr> equips;                          //玩家装备

    public List<Save2DBStr> suipians;                        //玩家碎片

    public UInt32 guide;                                //玩家引导，从右到左，第一位表示第一步引导，为1表示完成。

    public List<float> herosPos;                             //玩家英雄阵型

    public List<float> herosPos_jjc;                         //玩家竞技场阵型
};

public class HeroInfo                 //英雄
{
    /// <summary>
    /// exp is not set here and keeps its default of 0; equips and skills start empty.
    /// </summary>
    public HeroInfo()
    {
        heroId = 0;
        playerId = 0;
        level = 0;
        star = 0;
        jie = 0;
        baseHp = 0;
        monsterId = 0;

        equips = new List<FourthStr>();
        skills = new List<Save2DBStr>();
    }

    public UInt32 heroId;                        //英雄ID
    public UInt32 playerId;                      //玩家ID
    public ushort level;                         //英雄等级
    public byte star;                            //英雄星数
    public byte jie;                             //英雄阶数      
    public UInt32 exp;
    /// <summary>
    /// CalEquipAdd reads each entry's first as an equipment id and its second as an enchant level.
    /// </summary>
    public List<FourthStr> equips;               //装备
    public List<Save2DBStr> skills;              //技能      

    /// <summary>
    /// Returns the summed bonus for one attribute type, or 0 when nothing matches.
    /// </summary>
    public float CalEquipAdd(byte type)
    {//计算装备及附魔总加成
        float total = 0;

        // The static hero template's jie map is keyed by promotion stage, and each value is a list
        // of equipment ids stored as floats.
        CHeroInfo ch = DataManager.GetHeroInfo(heroId);
        //转职信息
        foreach(var card in ch.jie)
        {               
            // Only stages below the hero's current jie count: with jie = 2, stages 0 and 1 are
            // added and stage 2 and up are skipped.
            if (card.Key >= jie)
                continue;    
            List<float> values = card.Value;   
            foreach(float value in values)
            {
                CEquipInfo ei = DataManager.GetEquipInfo((uint)value);
                foreach(var addinfo in ei.addInfos)
                {
                    // Because of the break, each piece of equipment adds at most its first addInfo
                    // that matches the type.
                    if(addinfo.first == type)
                    {
                        total += addinfo.second;
                        break;
                    }
                }
            }
        }
        
        //装备及附魔
        foreach (var equip in equips)
        {
            // equip.first is cast to an equipment id for the config lookup.
            CEquipInfo ei = DataManager.GetEquipInfo((uint)equip.first);
            foreach(var addinfo in ei.addInfos)
            {
                if(addinfo.first == type)
                {
                    total += addinfo.second;
                    break;
                }
            }

            if (ei.pingzhi == 0)
                break;
            // The enchant table is looked up by the equipment's pingzhi and the level in
            // equip.second, and its datas are matched to the type the same way as addInfos.
            // Example: for type 1, a stage item giving 20, a worn item giving 15 and its enchant
            // giving 5 return 40.
            CFumoInfo cf = DataManager.GetFumoInfo(ei.pingzhi, (ushort)equip.second);
            foreach(var data in cf.datas)
            {
                if(data.first== type)
                {
                    total += data.second;
                    break;
                }
            }
        }
        return total;
    }

    public UInt32 baseHp;                        //基础生命值

    public UInt32 monsterId;                     //怪物ID
};

public class JoinPartyInfo
{
    public UInt32 id;
    public UInt32 icon;
    public String name;
    public string tips;
    public UInt32 count;
    public ushort needLevel;

    /// <summary>
    /// name and tips start empty rather than null; the numeric fields stay 0.
    /// </summary>
    public JoinPartyInfo()
    {
        name = string.Empty;
        tips = string.Empty;
    }

}

public class party_info_t
{
    public party_info_t()
    {
        members = new List<party_member_t>();
        joinList = new List<party_join_t>();
    }

    public UInt32 id;
    public ushort level;
    public UInt32 exp;
    public UInt32 icon;
    public Byte joinCondition;
    public ushort needLevel;
    public Byte shouhuType;
    public Byte shouhuCount;
    public UInt32 playerId;
    public UInt32 createTime;
    private String name;
    private String tips;
    public List<party_member_t> members;
    public List<party_join_t> joinList;
}

public class map_point
{
    public UInt32 point;
    public Byte star;
    public Byte state;                                      //state==0不可见 ==1可攻击 ==2完成
    public byte type;
    public UInt32 saodang;
    public UInt32 buyCount;
    public UInt32 time;
}

public class jjc_info
{
    /// <summary>
    /// heroes starts empty; the strings stay null until set.
    /// </summary>
    public jjc_info()
    {
        heroes = new List<HeroInfo>();        
    }
    public UInt32 playerId;
    public UInt32 iconId;
    public String name;
    public String gonghuiName;
    public UInt32 rank;
    public UInt32 winCount;
    public UInt32 maxRank;
    public UInt32 time;
    public UInt32 coin;
    public Byte freeCount;
    public ushort level;
    public List<HeroInfo> heroes;
}

public class mail_info
{
    /// <summary>
    /// rewards, others and coin start empty; title and desc stay null until set.
    /// </summary>
    public mail_info()
    {
        rewards = new List<ThirdStr>();       
        others = new List<float>();
        coin = new List<Save2DBStr>();
    }
    public string title;
    public string desc;
    public byte state;                          //为1可领取  为2已领取
    public UInt32 time;
    public ushort index;
    public List<ThirdStr> rewards;
    public List<float> others;
    public List<Save2DBStr> coin;               //first=0银币 first=1神石 first=0第几天签到
};
