/*
 * Holds one hero record as public fields: ids, display strings, byte category codes, float stats,
 * per-stat float lists, a byte-keyed dictionary of float lists, and path strings with position
 * lists. The constructor creates all nine collections empty, so code filling the record can Add
 * without null checks, while string fields stay null and numbers zero until set.
 */
using System.Collections.Generic;
using UnityEngine;

public class CHeroInfo
{
    public uint id;//英雄ID
    public string iconID;//在UIBitmap上需要显示头像图 用纹理的frame名
    public string name;
    public string desc;
    public string desc2;
    public uint changeId;
    public byte defaultStar;
    public byte position;
    public byte czType;
    public byte hurtType;
    public byte attackType;
    public byte zhanweiId;
    public byte posSort;//排序
    public float addNengliang;

    public List<string> skills;

    public float liliang;
    public float minjie;
    public float zhili;
    public List<float> liliangcz;
    public List<float> minjiecz;
    public List<float> zhilicz;

    public float shoujishijian;
    public float atkqianyao;
    public float gongjijuli;
    public float gongjiyunxingsudu;
    public float gongjisudu;

    public float wugong;
    public float hp;
    public float mogong;
    public float wufang;
    public float mofang;
    public float wubao;
    public float mobao;
    public float hphuifu;
    public float nlhuifu;
    public float wuchuan;
    public float mochuan;
    public float xixue;
    public float shanbi;
    public float zhiliao;

    /// <summary>
    /// Starts empty, so a byte key must be added before it is read, or indexing throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<byte, List<float>> jie;
    public List<Save2DBStr> jinjie;
    
    public byte UnitType;
    public byte juliType; 
    public List<float> zidanPos;
    public string zidanPath;
    public string ptQianyaoPath;
    public List<float> ptQianyaoPos;
    public string ptHouyaoPath;
    public List<float> ptHouyaoPos;
    public float ptQianyaoSudu;
    public string shoujiPath;


    /// <summary>
    /// Allocates every collection field but assigns no scalar or string field.
    /// </summary>
    public CHeroInfo()
    {
        skills = new List<string>();
        liliangcz = new List<float>();
        minjiecz = new List<float>();
        zhilicz = new List<float>();
        jie = new Dictionary<byte, List<float>>();
        jinjie = new List<Save2DBStr>();
        zidanPos = new List<float>();
        ptQianyaoPos = new List<float>();
        ptHouyaoPos = new List<float>();
    }
}
