/*
 * Holds one map point record as public fields: ids, icon coordinates, strings, a bool and a byte,
 * three float lists and four lists of ThirdStr or Save2DBStr. The constructor creates all seven
 * lists empty, so they can be filled without null checks.
 */
using System.Collections.Generic;

public class CMapPoint
{
    public uint id;
    public uint map;
    public string icon;
    public float iconX;
    public float iconY;
    public string name;
    public string bg;
    public string juqing;
    public bool hadStar;
    public byte type;
    public List<float> monster1;
    public List<float> monster2;
    public List<float> monster3;
    public List<ThirdStr> high;
    public List<ThirdStr> pingzhi;
    public List<Save2DBStr> cant;
    public List<Save2DBStr> firstPassGetItem;

    public CMapPoint()
    { 
        monster1 = new List<float>();
        monster2 = new List<float>();
        monster3 = new List<float>();
        high = new List<ThirdStr>();
        pingzhi = new List<ThirdStr>();
        cant = new List<Save2DBStr>();
        firstPassGetItem = new List<Save2DBStr>();
    }
}
