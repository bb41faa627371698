//商店物品 shop_item
public class CShopItem
{
    public uint id;
    public uint targetId;   //物品id
    public uint count;      //数量
    public byte type;       //ShopType
    public uint value;      //价格
    public byte valueType;  //PlayeInfoType
}

//物品种类,奖励ThirdStr的first
public enum ShopType
{
    Suipian = 0,
    Equip = 1,
    Item = 2,
    Hero = 3,
    Player = 4,     //玩家属性,second为PlayeInfoType
}

//商店物品是否已购买
public enum ShopBuyFlag
{
    NOBUY = 0,
}
