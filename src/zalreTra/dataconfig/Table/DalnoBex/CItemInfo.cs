using UnityEngine;
public class CItemInfo
{
    public uint id;        //id
    public uint iconId;    //图标Id
    public uint sellValue;//出售价格
    public string name;//名称
    public string desc;//描述
    public string desc2;//描述2
    public byte type;//道具类型
    public byte pingzhi;//品质
    public uint addValue;//加成值
}
