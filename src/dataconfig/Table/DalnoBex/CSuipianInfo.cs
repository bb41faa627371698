using System.Collections.Generic;
using UnityEngine;
public class CSuipianInfo
{
    public uint id;        //id
    public byte type;//类型
    public uint count;//需要的数量
    public uint changeId;//合成的物品id
    public uint sellValue;//卖出价格
    public uint exp;//开开卡获得的经验
    public string content;//描述
    public List<float> tujing;//获得途径

    public CSuipianInfo()
    {
        tujing = new List<float>();
    }

}
