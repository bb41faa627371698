//玩家属性(货币)类型,奖励表rewardCoin的first,ThirdStr奖励(ShopType.Player)的second,商店valueType
public enum PlayeInfoType
{
    Tili = 0,       //体力
    Gold = 1,       //金币
    Baoshi = 2,     //宝石
    Exp = 3,        //经验
    JJC = 8,        //竞技场币
}

//碎片类型 CSuipianInfo.type
public enum SuipianType
{
    Juanzhou = 0,   //卷轴碎片
    Equip = 1,      //装备碎片
    Hero = 2,       //英雄魂石
}

//道具类型 CItemInfo.type
public enum ItemType
{
    Exp = 1,        //经验药水
}

//英雄成长类型 CHeroInfo.czType,也是守护兽类型
public enum ChengzhangType
{
    Liliang = 1,
    Minjie = 2,
    Zhili = 3,
}
