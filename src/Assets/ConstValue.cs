/*
 * Game-wide limits and tuning values kept as compile-time constants; in the code shown,
 * HEARTBEAT_TIME paces the heartbeat and MAX_SKILLS sets how many skill slots a fragment-made hero
 * starts with.
 */
using System;


class ConstValue
{
    public const UInt16 MAX_IP_LEN = 16;                  //IP长度
    public const UInt16 MAX_ADDRINFO_LEN = 64;            //最大云域名长度
    public const UInt16 MAX_ACCOUNT_LEN = 64;             //最大账号长度
    public const UInt16 MAX_LCSRV_NAME_LEN = 20;          //最大服务器名字长度
    public const UInt16 MAX_DESCONNECT_TIME = 60;         //断开连接的最大时间 
    public const UInt16 MAX_TIME_LEN = 16;                //最大时间长度
    public const UInt16 MAX_SHOP_COUNT = 11;              //最大商品数量

    /// <summary>
    /// Period in seconds; GameCenter.Start passes it to InvokeRepeating for SendHeartbeat.
    /// </summary>
    public const float HEARTBEAT_TIME = 50.0f;             //心跳时间

    public const UInt16 MAX_ITEM_COUNT = 300;             //最大道具数量
    public const UInt16 MAX_ITEM_ADD = 999;               //最大叠加数

    public const UInt16 MAX_EQUIP_COUNT = 300;            //最大装备数量
    public const UInt16 MAX_EQUIP_ADD = 999;              //最大装备叠加数

    public const UInt16 MAX_SUIPIAN_COUNT = 300;          //最大碎片数量
    public const UInt16 MAX_SUIPIAN_ADD = 999;            //最大碎片叠加数

    /// <summary>
    /// HeroManager.AddSuipianHero loops this many times, giving skills numbered 1 to 4.
    /// </summary>
    public const UInt16 MAX_SKILLS = 4;                   //技能栏超过4个

    public const int MAX_GAILV = 10000;                  //最大概率
}
