using System.Collections.Generic;
public class CEquipInfo
{
    public uint id;				//装备id  
    public uint iconId;			//图标id
    public uint exp;				//升级经验 
    public uint sellValue;//卖出价格
    public uint hechengValue;//合成价格
    public byte pingzhi;//品质
    public ushort useLevel;//使用等级
    public string name;			//名称  
    public string desc;			// 描述  
    public List<Save2DBStr> addInfos;// 强化附加属性
    public List<Save2DBStr> sourceIds;// 来源
    public List<Save2DBStr> equipHeroids;//可镶嵌英雄
    public List<float> tujing;//获取途径
    public uint suipianId;//碎片id

    public CEquipInfo()
    {
        addInfos = new List<Save2DBStr>();
        sourceIds = new List<Save2DBStr>();
        tujing = new List<float>();
        equipHeroids = new List<Save2DBStr>();
    }
}
