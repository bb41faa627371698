/*
 * Static helpers used across the game, plus global state set from server messages. Currency
 * changes go through PlayerInfo and then PlayerManager.UpdateCallBack. Tips and dialogs are
 * created only when the UI camera exists. Table strings and local formations share one float-list
 * string format. InitUtilManager must run after the data tables load, because it derives JYLv and
 * MaxHeroLV from them, and formations are stored in PlayerPrefs under keys that include the saved
 * user name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using UnityEngine;

//公用工具：提示框、字符串编解码、货币刷新、阵型保存、全局状态
public static class UtilManager
{
    public const int MaxTeamCount = 5;                      //上阵英雄数
    public const int MaxItemCount = ConstValue.MAX_ITEM_ADD;//道具最大叠加数
    public const int MaxSkillPoint = 10;                    //技能点上限（购买一次得到的点数）
    public static int MaxHeroLV = 80;                       //英雄最高等级，InitUtilManager 按 hero_exp 表设置
    public static uint JYLv = 8;                            //精英关卡开启等级，InitUtilManager 按 map_info 表设置

    //品质框、头像框的图片名前缀
    public static string color_EquipName = "color_equip_";
    public static string color_SuipianName = "color_suipian_";
    public static string color_HeadName = "color_head_";
    public static string color_NameColor = "color_name_";
    public static string SuipianName = "碎片";
    public static string SuipianHeroName = "灵魂石·";

    //属性类型（1开始）及名字，下标相同
    public static byte[] StatusType = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 };
    public static string[] stateName = { "力量", "智力", "敏捷", "物理攻击", "生命值", "魔法强度", "物理护甲", "魔法抗性",
        "物理暴击", "魔法暴击", "生命回复", "能量回复", "物理穿透", "魔法穿透", "吸血等级", "闪避等级", "治疗效果提高" };
    public static string[] heroStateCZName = { "力量成长", "智力成长", "敏捷成长" };
    public static string[] FumoLV_Name = { "未附魔", "一级附魔", "二级附魔", "三级附魔", "四级附魔", "五级附魔",
        "六级附魔", "七级附魔", "八级附魔", "九级附魔", "十级附魔" };
    //品质颜色：白 绿 蓝 紫 橙
    static string[] s_Colors = { "ffffff", "00ff00", "00a0ff", "c040ff", "ff9900" };

    //服务器下发的状态
    public static bool IsMusicClose = false;
    public static bool isOpenJJC = false;
    public static bool isQuestNew = false;
    public static bool isActivityNew = false;
    public static byte qiandaoFlag = 0;
    public static byte randCount = 0;
    public static byte GrowTaskTypeCount = 0;
    public static uint curNormalGatePoint = 0;
    public static uint curHardGatePoint = 0;
    public static int QingTongFreeCount = 0;
    public static int QingTongFreeTime = 0;
    public static int GoldFreeTime = 0;
    public static List<map_point> MapList_Data = new List<map_point>();
    public static List<Save2DBStr> FightAddItems = null;

    //数据表加载完后调用
    public static void InitUtilManager()
    {
        // Assumes normal maps take ids 1 to normal, so id normal + 1 is the first elite map. For
        // example, 20 normal maps out of 30 use map 21's level. With no elite maps, JYLv keeps its
        // default.
        int normal = DataManager.GetMapInfoCount(0);
        if (normal < DataManager.GetAllMapInfoCount())
        {
            JYLv = DataManager.GetMapInfo((uint)(normal + 1)).level;
        }
        UnityEngine.Object xml = Resources.Load("XmlData/hero_exp");
        if (xml != null)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml.ToString());
            // hero_exp has one child node per level, so the child count is the level cap.
            MaxHeroLV = doc.DocumentElement.ChildNodes.Count;
        }
    }

    //还原Spine材质的渲染队列（英雄详情界面会改动）
    public static void InitSpineShader()
    {
        foreach (CHeroInfo info in DataManager.GetHeroInfoList())
        {
            Material mtr = Resources.Load<Material>(GamePath.S_PATH_SPINE + info.id + "/" + info.id + "_m");
            if (mtr != null)
            {
                // 3000 is Unity's Transparent render queue.
                mtr.renderQueue = 3000;
            }
        }
    }

    public static void Log(string str)
    {
        Debug.Log(str);
    }

    //控件全路径：从根节点起用'/'连接
    public static string GetFullName(this Transform t)
    {
        // Walks up to the root, prefixing each parent's name. For example, Panel under Camera
        // under UI Root gives "UI Root/Camera/Panel".
        StringBuilder sb = new StringBuilder(t.name);
        for (Transform p = t.parent; p != null; p = p.parent)
        {
            sb.Insert(0, p.name + "/");
        }
        return sb.ToString();
    }

    public static PlayerInfo GetPlayerInfo()
    {
        return GameCenter.instance_.playerMgr_.Info;
    }

    public static PlayerManager GetPlayerManager()
    {
        return GameCenter.instance_.playerMgr_;
    }

    public static HeroManager GetHeroManager()
    {
        return GameCenter.instance_.heroMgr_;
    }

    /************提示框************/
    static Transform TipsParent()
    {
        // Without the UI camera no parent is returned, and tips are only logged.
        return GameObject.Find("UI Root/Camera") == null ? null : ResourceManager.GetDefaultParent();
    }

    //飘字提示
    public static void SetTips(string tips)
    {
        Log(tips);
        Transform parent = TipsParent();
        GameObject go = parent == null ? null : ResourceManager.GetPrefabInstance(GamePath.S_PATH_UI + "TipsPanel", parent, 0, 0, "TipsPanel");
        if (go != null)
        {
            go.GetComponent<TipsPanel>().SetTips(tips);
        }
    }

    //obj为空时提示tips并返回false
    public static bool IsNullTips(object obj, string tips)
    {
        // Returns true when obj is present; false means the tip was shown.
        if (obj != null)
            return true;
        SetTips(tips);
        return false;
    }

    //id为0时提示tips并返回false
    public static bool IsNullIdTips(uint id, string tips)
    {
        // Boxes a nonzero id, so only 0 counts as missing.
        return IsNullTips(id == 0 ? null : (object)id, tips);
    }

    //确认框：btnCount为1只有确定，为2有确定和取消，cb为点确定的回调
    public static void SetTips_Control(string title, string content, int btnCount = 1, StaticCallBack cb = null)
    {
        Transform parent = TipsParent();
        GameObject go = parent == null ? null : ResourceManager.GetPrefabInstance(GamePath.S_PATH_UI + "TipPanel_Control", parent, 0, 0, "TipsPanel_Control");
        if (go != null)
        {
            go.GetComponent<TipPanel_Control>().SetTips_Control(title, content, btnCount, cb);
        }
    }

    //升级界面
    public static void CreteLevelUpPanel(ushort upLevel)
    {
        PlayerInfo pi = GetPlayerInfo();
        GameObject go = ResourceManager.CreatePrefabToParent(GamePath.S_PATH_UI + "LevelUpPanel", ResourceManager.GetDefaultParent());
        if (go != null)
        {
            // The first argument is pi.level minus upLevel: level 12 with upLevel 2 gives Init(10,
            // 2).
            go.GetComponent<LevelUpPanel>().Init((ushort)(pi.level - upLevel), upLevel);
        }
    }

    //把transform下的panel提到其他panel之上，使其能响应点击和拖动
    public static void SetClipPanelWork(this Transform t)
    {
        UIPanel[] mine = t.GetComponentsInChildren<UIPanel>(true);
        if (mine.Length == 0)
            return;
        // top ends one above the highest depth among panels outside t, and min ends at the lowest
        // depth among t's own panels.
        int top = 0, min = int.MaxValue;
        foreach (UIPanel p in t.root.GetComponentsInChildren<UIPanel>(true))
        {
            if (!p.transform.IsChildOf(t) && p.depth >= top)
                top = p.depth + 1;
        }
        foreach (UIPanel p in mine)
        {
            min = Mathf.Min(min, p.depth);
        }
        if (min >= top)
            return;
        foreach (UIPanel p in mine)
        {
            // Shifts all of t's panels by the same amount, so their relative order is kept. For
            // example, if other panels reach depth 5, own depths 2 and 3 become 6 and 7.
            p.depth += top - min;
        }
    }

    /************货币************/
    static uint AddValue(uint val, int add)
    {
        // Adds in long and floors at 0, so 5 plus -8 gives 0 instead of wrapping around.
        return (uint)Math.Max(0L, (long)val + add);
    }

    //宝石
    public static void RefreshMoney(int add)
    {
        PlayerInfo pi = GetPlayerInfo();
        pi.baoshi = AddValue(pi.baoshi, add);
        // Each Refresh method pairs the change with UpdateCallBack; changing PlayerInfo directly
        // skips that call.
        GetPlayerManager().UpdateCallBack();
    }

    //金币
    public static void RefreshGold(int add)
    {
        PlayerInfo pi = GetPlayerInfo();
        pi.gold = AddValue(pi.gold, add);
        GetPlayerManager().UpdateCallBack();
    }

    //体力
    public static void RefreshTili(int add)
    {
        PlayerInfo pi = GetPlayerInfo();
        pi.tili = AddValue(pi.tili, add);
        GetPlayerManager().UpdateCallBack();
    }

    /************字符串编解码************/
    //单值 "1,2,3,"
    public static void UnSingleStr(string str, List<float> list)
    {
        // Appends to list without clearing it. "1,2,3," adds 1, 2 and 3, and the trailing comma
        // adds nothing.
        if (string.IsNullOrEmpty(str))
            return;
        foreach (string s in str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (s.Trim().Length > 0)
                list.Add(ToFloat(s));
        }
    }

    //多值，每项以';'结尾，项内以':' ',' '!'分隔
    static List<float[]> UnEntries(string str, int count)
    {
        List<float[]> ret = new List<float[]>();
        if (string.IsNullOrEmpty(str))
            return ret;
        foreach (string entry in str.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (entry.Trim().Length == 0)
                continue;
            // ':', ',' and '!' are interchangeable, so "101:0,0!0" gives 101, 0, 0, 0.
            string[] vals = entry.Split(':', ',', '!');
            float[] v = new float[count];
            // Missing fields stay 0 and extra fields are dropped. For example, "1:10:7" with count
            // 2 gives 1, 10.
            for (int i = 0; i < count && i < vals.Length; i++)
            {
                v[i] = ToFloat(vals[i]);
            }
            ret.Add(v);
        }
        return ret;
    }

    static float ToFloat(string s)
    {
        float f;
        // An unparsable field becomes 0, since TryParse leaves 0 on failure. Invariant culture
        // keeps '.' as the decimal point whatever the device locale.
        float.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f);
        return f;
    }

    static string ToStr(float f)
    {
        return f.ToString(CultureInfo.InvariantCulture);
    }

    //成对 "1:10;2:5;"
    public static void UnPairStr(string str, List<Save2DBStr> list)
    {
        foreach (float[] v in UnEntries(str, 2))
        {
            Save2DBStr s = new Save2DBStr();
            s.first = v[0];
            s.second = v[1];
            list.Add(s);
        }
    }

    //三值 "1:1001,2;"
    public static void UnThreeStr(string str, List<ThirdStr> list)
    {
        foreach (float[] v in UnEntries(str, 3))
        {
            ThirdStr s = new ThirdStr();
            s.first = v[0];
            s.second = v[1];
            s.third = v[2];
            list.Add(s);
        }
    }

    //四值 "101:0,0!0;"
    public static void UnFourStr(string str, List<FourthStr> list)
    {
        foreach (float[] v in UnEntries(str, 4))
        {
            FourthStr s = new FourthStr();
            s.first = v[0];
            s.second = v[1];
            s.third = v[2];
            s.fourth = v[3];
            list.Add(s);
        }
    }

    /// <summary>
    /// Writes the format UnThreeStr reads, with each entry ending in ';'.
    /// </summary>
    public static string ThreeStr(List<ThirdStr> list)
    {
        StringBuilder sb = new StringBuilder();
        foreach (ThirdStr s in list)
        {
            sb.Append(ToStr(s.first)).Append(':').Append(ToStr(s.second)).Append(',').Append(ToStr(s.third)).Append(';');
        }
        return sb.ToString();
    }

    static string SingleStr(List<float> list)
    {
        StringBuilder sb = new StringBuilder();
        foreach (float f in list)
        {
            // Every value is followed by a comma, including the last one, matching what
            // UnSingleStr accepts.
            sb.Append(ToStr(f)).Append(',');
        }
        return sb.ToString();
    }

    /************名字、属性显示************/
    //属性名，type从1开始
    public static string ToAttributeStr(int type, bool hasColon)
    {
        if (type < 1 || type > stateName.Length)
            return string.Empty;
        // Appends a full-width colon when hasColon is true.
        return stateName[type - 1] + (hasColon ? "：" : string.Empty);
    }

    //装备属性 "力量 +10" 每行一条
    public static string GetEquipAttributeString(List<Save2DBStr> addInfos)
    {
        List<string> lines = new List<string>();
        foreach (Save2DBStr add in addInfos)
        {
            // Code 17 is stored as a fraction and shown as a percent, so 0.5 becomes "+50%".
            string val = add.first == 17 ? ToStr(add.second * 100) + "%" : ToStr(add.second);
            lines.Add(ToAttributeStr((int)add.first, false) + " +" + val);
        }
        return string.Join("\n", lines.ToArray());
    }

    //阶对应颜色：0白 1-2绿 3-5蓝 6-9紫
    public static int GetHeroJieColor(byte jie)
    {
        // Tiers 6 and above all map to color 3.
        return jie == 0 ? 0 : jie < 3 ? 1 : jie < 6 ? 2 : 3;
    }

    //英雄名按阶着色，同色的后几阶加"+n"
    public static string showHeroName(string name, int jie)
    {
        int color = GetHeroJieColor((byte)jie);
        // plus counts the tiers past the first tier of the color band. Tier 4 is blue with base 3,
        // giving "name+1"; tiers 0 and 1 get no suffix.
        int plus = jie - (color == 0 ? 0 : color == 1 ? 1 : color == 2 ? 3 : 6);
        return "[" + s_Colors[color] + "]" + name + (plus > 0 ? "+" + plus : string.Empty);
    }

    //装备名按品质着色
    public static string showEquipName(string name, int pingzhi)
    {
        // Out-of-range qualities are clamped to white or orange.
        return "[" + s_Colors[Mathf.Clamp(pingzhi, 0, s_Colors.Length - 1)] + "]" + name;
    }

    /************时间************/
    public static DateTime GetServerTime()
    {
        // serverTime is taken as seconds since 1970 UTC and converted to the device's local time.
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(GameCenter.serverTime).ToLocalTime();
    }

    //秒数转 "时:分:秒"
    public static string TimeToString(int second)
    {
        second = Math.Max(0, second);
        // 3725 gives "01:02:05". Hours don't wrap, so 90000 gives "25:00:00", and negative input
        // shows zero.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", second / 3600, second % 3600 / 60, second % 60);
    }

    //平面距离（z只用于前后遮挡）
    public static float Distance(Vector3 a, Vector3 b)
    {
        float x = a.x - b.x, y = a.y - b.y;
        // Ignores z, so two units at the same x and y but different depths are at distance 0.
        return Mathf.Sqrt(x * x + y * y);
    }

    /************地图、战斗************/
    //服务器下发的关卡信息，还没有取到时为 null
    public static map_point GetServerMapPoint(uint id)
    {
        // Ids are 1-based. Id 0, or any id past the received list, gives null.
        int idx = (int)id - 1;
        return idx >= 0 && idx < MapList_Data.Count ? MapList_Data[idx] : null;
    }

    public static HeroInfo MakeMonster(uint id)
    {
        CMonster cm = DataManager.GetMonster(id);
        HeroInfo hi = new HeroInfo();
        hi.heroId = cm.heroId;
        hi.level = cm.level;
        hi.star = cm.star;
        hi.jie = cm.jie;
        hi.baseHp = cm.baseHp;
        hi.monsterId = cm.id;
        foreach (Save2DBStr s in cm.skills)
        {
            Save2DBStr skill = new Save2DBStr();
            skill.first = s.first;
            skill.second = s.second;
            hi.skills.Add(skill);
        }
        return hi;
    }

    //碎片召唤英雄的金币：英雄初始星级那一行的消耗
    public static int GetHechengSPGold(CSuipianInfo suipian)
    {
        CHeroInfo hero = DataManager.GetHeroInfo(suipian.changeId);
        // A hero with default star 0 costs nothing; otherwise the cost row is looked up by that
        // star.
        if (hero.defaultStar == 0)
            return 0;
        return (int)DataManager.GetStarCost(hero.defaultStar).cost;
    }

    /************阵型（存在本地）************/
    public static void SaveDataToClient(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static string GetServerTeamName()
    {
        // Keyed by the stored user name, so each account on the device has its own formation. The
        // arena formation uses a separate prefix.
        return "herosPos_" + PlayerPrefs.GetString("useName", string.Empty);
    }

    public static string GetServerTeamName_JJC()
    {
        return "herosPos_jjc_" + PlayerPrefs.GetString("useName", string.Empty);
    }

    //读出的阵型总是 MaxTeamCount 个位置，0为空位
    static string GetTeamPos(string key)
    {
        List<float> team = new List<float>();
        UnSingleStr(PlayerPrefs.GetString(key, string.Empty), team);
        // Always returns MaxTeamCount slots. A stored "3,7," reads back as "3,7,0,0,0,", extra
        // entries are cut, and nothing stored gives all zeros.
        while (team.Count < MaxTeamCount)
            team.Add(0);
        return SingleStr(team.GetRange(0, MaxTeamCount));
    }

    public static string GetServerTeamPos()
    {
        return GetTeamPos(GetServerTeamName());
    }

    public static string GetServerTeamPos_JJC()
    {
        return GetTeamPos(GetServerTeamName_JJC());
    }

    public static void SaveServerTeamPos()
    {
        // Saves herosPos as it is, without padding; GetTeamPos pads it when reading back.
        SaveDataToClient(GetServerTeamName(), SingleStr(GetPlayerInfo().herosPos));
    }

    public static void SaveServerTeamPos_JJC(List<float> team)
    {
        // Updates the in-memory arena team as well as the stored copy, whereas the normal team is
        // saved from herosPos.
        GetPlayerInfo().herosPos_jjc = team;
        SaveDataToClient(GetServerTeamName_JJC(), SingleStr(team));
    }

    //阵上的英雄（去掉空位）
    public static List<float> GetRealTeamHero()
    {
        // Drops empty slots, so the result can hold fewer than MaxTeamCount entries and no longer
        // keeps the slot positions.
        return GetPlayerInfo().herosPos.FindAll(a => a != 0);
    }

    public static List<float> GetRealTeamHero_JJC()
    {
        return GetPlayerInfo().herosPos_jjc.FindAll(a => a != 0);
    }
}
