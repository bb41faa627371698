/*
 * Holds one map record; the constructor creates point empty, leaving strings null and numbers
 * zero.
 */
using System.Collections.Generic;

public class CMapInfo
{
    public uint id;
    public string name;
    public string bg;
    public uint cost;
    public uint saodang;
    public uint exp;
    public uint chap;
    public ushort level;
    public byte type;
    public List<float> point;

    public CMapInfo()
    {
        point = new List<float>();
    }
}
