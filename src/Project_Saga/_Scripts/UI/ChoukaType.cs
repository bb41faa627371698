//抽卡类型,即卡池 DataManager.GetChouka(type)
public enum ChoukaType
{
    Qingtong = 0,   //青铜宝箱 金币
    Gold = 1,       //黄金宝箱 宝石
    Linghui = 2,    //灵魂宝箱 宝石
}
