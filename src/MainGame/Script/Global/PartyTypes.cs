/*
 * Party result codes, join rules and position codes, plus plain records for members, join
 * applicants, hired heroes and the guardian beast.
 */
using System;

//公会操作返回值 (0为成功)
public enum PartyReturn
{
    /// <summary>
    /// Success is 0 and has no named member, so a successful result matches none of these values.
    /// </summary>
    NO_CONDITION = 1,       //没有权限
    HAD_PARTY = 2,          //已有公会
    CANT_JOIN = 3,          //无法加入
    MEMBER_EXIST = 4,       //成员已存在
    MEMBER_MORE = 5,        //公会已满
    MEMBER_NOT_EXIST = 6,   //成员不存在
    BOSS_CANT_LEAVE = 7,    //会长不能退出
    HIRER_MORE = 8,         //佣兵已满
    HIRER_HAD_EXIST = 9,    //佣兵已存在
}

//公会加入条件 party_info_t.joinCondition
public enum PartyJoinCondition
{
    Every = 0,
    Check = 1,
    Cant = 2,
}

//公会职位 party_member_t.position
public enum PartyPosition
{
    /// <summary>
    /// Several names share each value, so Boss equals PartyPresident and all three names at 3 match
    /// a member. Enum.ToString may return any of the aliases for a value.
    /// </summary>
    PartyPresident = 1,     //会长
    Boss = 1,
    PartyVicePresident = 2, //副会长
    PartyDeputy = 2,
    Second = 2,
    Members = 3,            //成员
    Common = 3,
    PartyLow = 3,
}

public class party_member_t
{
    public UInt32 playerId;
    public byte position;
    public UInt32 icon;
    public string name;
    public ushort level;
    public byte shouhuLevel;
    public byte shouhuJie;
}

public class party_join_t
{
    public UInt32 playerId;
    public ushort level;
    public UInt32 icon;
    public string name;
    public byte shouhuLevel;
    public byte shouhuJie;
}

//佣兵
public class party_hire_t
{
    public HeroInfo hero;
    public UInt32 joinTime;
    public string name;
    public UInt32 count;
    public ushort level;
    public UInt32 icon;
}

//守护兽
public class party_shouhu_t
{
    public byte ShouhuType;
    public byte ShouhuLevel;
    public byte ShouhuJie;
    public UInt32 ShouhuExp;
}
