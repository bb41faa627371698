/*
 * Holds one record: byte id, type and costType, uint cost1 and cost10, and five ThirdStr lists,
 * each created empty by the constructor so entries can be added at once.
 */
using System.Collections.Generic;

public class CChoukaInfo
{
    public byte id;
    public byte type;
    public byte costType;
    public uint cost1;
    public uint cost10;
    public List<ThirdStr> mustOut;
    public List<ThirdStr> hero;
    public List<ThirdStr> item;
    public List<ThirdStr> equip;
    public List<ThirdStr> suipian;

    public CChoukaInfo()
    {
        mustOut = new List<ThirdStr>();
        hero = new List<ThirdStr>();
        item = new List<ThirdStr>();
        equip = new List<ThirdStr>();
        suipian = new List<ThirdStr>();
    }
}
