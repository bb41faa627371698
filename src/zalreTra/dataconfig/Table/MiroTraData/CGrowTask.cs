/*
 * Holds one task row: id, a type byte, a float condition list, currency and item reward lists, and
 * display text; every list starts empty.
 */
using System.Collections.Generic;
public class CGrowTask
{
    public uint id;				        // id 
    public byte type;				    // 玩家类型 
    public List<float> condition;		// 条件 
    public List<Save2DBStr> rewardCoin = new List<Save2DBStr>();// 货币奖励 
    public List<ThirdStr> rewardItem = new List<ThirdStr>();	// 物品奖励 
    public string desc;	    // 描述 
    public string name;			// 名称 
    public string icon;			// 图标 

    public CGrowTask()
    {
        condition = new List<float>();
        rewardCoin = new List<Save2DBStr>();
        rewardItem = new List<ThirdStr>();
    }
}
