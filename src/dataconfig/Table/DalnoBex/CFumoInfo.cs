/*
 * Holds one config row: quality, level, experience and a list of attribute entries.
 */
using System.Collections.Generic;

public class CFumoInfo
{
    public byte pingzhi;
    public ushort level;
    public uint exp;
    public List<Save2DBStr> datas;//属性列表

    public CFumoInfo()
    {
        datas = new List<Save2DBStr>();
    }
}
