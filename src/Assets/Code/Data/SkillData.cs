/*
 * Builds an in-memory list of skill records from an XML resource and lets callers find one by its
 * index name. Load must run before GetSkillInfo, which scans the list in order and returns null
 * when no record matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class SkillData
{

    /// <summary>
    /// Stays null until Load runs, and each Load call replaces it with a new list.
    /// </summary>
    static List<SkillInfo> skillInfos_;


    public SkillData()
    {
    }

    public static void Load()
    {
        LoadSkillInfo();
    }

    public static SkillInfo GetSkillInfo(string name)
    {
        foreach(SkillInfo info in skillInfos_)
        {
            // String == is an exact, case-sensitive comparison, and if two records share an index
            // name the first one loaded is returned.
            if (info.indexName_ == name) 
            {
                return info;
            }
        }
        return null;
    }


    static void LoadSkillInfo()
    {
        skillInfos_ = new List<SkillInfo>();
        string text = Resources.Load("XmlData/skill_info").ToString();
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text);
        XmlElement root = doc.DocumentElement;
        
        // Each child of the root is cast to XmlElement, so a non-element child such as an XML
        // comment would throw here.
        for (XmlElement elem = (XmlElement)root.FirstChild; elem != null; elem = (XmlElement)elem.NextSibling)
        {
            SkillInfo info = new SkillInfo();
            info.name_ = elem["name"].InnerText;
            info.iconId_ = elem["iconId"].InnerText;
            info.indexName_ = elem["indexName"].InnerText;
            info.desc_ = elem["tips"].InnerText;
            info.desc_2 = elem["content"].InnerText;
            info.skillType_ = XmlConvert.ToByte(elem["skillType"].InnerText);
            info.beforeUseTime_ = XmlConvert.ToSingle(elem["beforeUseTime"].InnerText);
            info.useTime_ = XmlConvert.ToSingle(elem["useTime"].InnerText);
            info.hurtType_ = XmlConvert.ToByte(elem["hurtType"].InnerText);
            info.addNengliang_ = XmlConvert.ToSingle(elem["addNengliang"].InnerText);
            info.attackJuli_ = XmlConvert.ToUInt32(elem["attackJuli"].InnerText);
            info.attackScale_ = XmlConvert.ToSingle(elem["attackScale"].InnerText);
            for (byte idx = 1; idx <= 3; idx++)
            {
                float baseValue = XmlConvert.ToSingle(elem["baseValue" + idx].InnerText);
                // A zero marks an unused slot. For example, baseValue1=5 and baseValue2=0 give one
                // base value and one growth value, which keeps both lists paired by index.
                if (baseValue != 0.0f)
                {
                    info.baseValues_.Add(baseValue);
                    info.addValueEveryLevels_.Add(XmlConvert.ToSingle(elem["addValueEveryLevel" + idx].InnerText));
                }
            }

            for (byte idx = 1; idx <= 10; idx ++) 
            {
                float parm = XmlConvert.ToSingle(elem["parm" + idx].InnerText);
                // Zero parms are skipped, so later values shift down and a position in parms_ need
                // not match its parm number.
                if (parm != 0.0f) 
                {
                    info.parms_.Add(parm);
                }
            }

            skillInfos_.Add(info);
        }
    }

}
