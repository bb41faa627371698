/*
 * Holds one shop config row: id, maximum count, name, and two float lists that start empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class CShopInfo
{
    public uint id;
    public byte maxCount;
    public string name;
    public List<float> times;
    public List<float> level;

    public CShopInfo()
    {
        times = new List<float>();
        level = new List<float>();
    }
}
