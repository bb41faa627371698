/*
 * Reads the game's configuration tables from XML text assets under Resources/XmlData into static
 * lists, then serves lookups over them. Load must run before any getter. It calls FightData.Load
 * and SkillData.Load, then every private loader, then UtilManager.InitUtilManager. Each loader
 * replaces its list with a new one, walks the children of the document's root element, and turns
 * each child's named sub-elements into one record. Many getters index a list at id minus one, so
 * they rely on rows being stored in id order from 1. Others scan and return the first match or
 * null. Two loaders also write into UtilManager: GrowTaskTypeCount and MapList_Data.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class DataManager
{
	/// <summary>
	/// Filled by LoadEquipInfo. GetEquipInfo(uint) reads it at position id - 1, while
	/// GetEquipInfo(string) scans it by name.
	/// </summary>
	private static List<CEquipInfo> equipInfos_;//装备库
	/// <summary>
	/// Read at position id - 1 by GetSuipianInfo, and scanned by changeId in
	/// GetSuipianInfoByChangeID.
	/// </summary>
	private static List<CSuipianInfo> suipianInfos_;//碎片库
	 
	private static List<CItemInfo> itemInfos_;//物品库
	 
	private static List<CShopItem> shopItems_;//商店物品
	private static List<CShopInfo> shopInfos_;//商店配置
	 
	private static List<CSkillCost> skillCost_;//技能消耗
	private static List<CFumoInfo> fumoInfos_;//附魔信息
	 
	/// <summary>
	/// Holds every row of hero_info, whatever its UnitType. GetHeroInfoList filters it,
	/// GetAllRoleListCount does not.
	/// </summary>
	private static List<CHeroInfo> heroInfos_;//英雄库
	private static List<CHeroStar> heroStar_;//英雄星级
	 
	private static List<CSkillPoint> skillPoint_;//技能点信息
	/// <summary>
	/// first holds the level and second the exp, both parsed as unsigned integers and stored as
	/// float.
	/// </summary>
	private static List<Save2DBStr> heroExp_;//英雄升级经验
	private static List<FourthStr> playerExp_;//玩家升级经验

	/// <summary>
	/// Read zero-based by purchase count. Its length is the value GetTiliMaxBuy returns.
	/// </summary>
	private static List<Save2DBStr> tiliCost_;//体力购买消耗
	 
	private static List<CMapInfo> mapInfos_;//地图信息
	private static List<CMapPoint> mapPoints_;//地图节点
	 
	/// <summary>
	/// Indexed directly by the type byte in GetChouka, so row 0 serves type 0.
	/// </summary>
	private static List<CChoukaInfo> choukaInfos_;//抽卡信息
	private static List<CQiandao> qiandaoInfos_;//签到信息
	 
	/// <summary>
	/// Laid out flat: GetShouhu computes one index from type, level and jie.
	/// </summary>
	private static List<CShouhushou> shouhuInfos_;//守护兽信息
	 
	private static List<CPartyExp> partyExp_;//公会等级相关信息
	private static List<CHireCost> hireCost_;//公会雇佣信息

	/// <summary>
	/// Filled by LoadMonster and read by GetMonster at position id - 1.
	/// </summary>
	private static List<CMonster> monsters_;

	private static List<CEveryTask> everyTasks_;//每日任务信息
	private static List<CGrowTask> growTasks_;//成长任务信息
	private static List<string> xingList;//随机姓
	private static List<string> mingList;//随机名
	private static List<string> xingmingList;//随即英文名
	
	/// <summary>
	/// Guide rows from the xinshou asset in file order. Both GetFirstHelp overloads scan this list
	/// linearly.
	/// </summary>
	private static List<CFirstHelp> firstHelpList;
	
	/// <summary>
	/// Every static list is null until this runs, so a getter called earlier throws
	/// NullReferenceException. Tables load one after another, and InitUtilManager runs only after
	/// all of them, GrowTaskTypeCount and MapList_Data are set. Calling Load again rebuilds every
	/// list from the assets. GrowTaskTypeCount is never lowered by the loaders, though.
	/// </summary>
	public static void Load()
	{
		//战斗力 
		FightData.Load();
		//技能释放
		SkillData.Load ();
		LoadEquipInfo();
		LoadFumoInfo();
		LoadItemInfo();
		LoadSuipianInfo();
		LoadShopItem();
		LoadShopInfo();
		LoadSkillCost();
		LoadHeroInfo();
		LoadHeroStar();
		LoadSkillPoint();
		LoadHeroExp();
		LoadPlayerExp();
		LoadTiliCost();
		LoadMapInfo();
		LoadMapPoint();
		LoadQiandao();
		LoadChoukaInfo();
		LoadShouhu();
		LoadPartyExp();
		LoadHireCost();
		LoadMonster();
		LoadGrowTask();
		LoadEveryTask();
		LoadSuijiName();
		LoadFirstHelp();

		UtilManager.InitUtilManager();
	}

	//加载引导信息
	private static void LoadFirstHelp()
	{
		// The loop shape here is shared by every loader. The root's first child is cast to
		// XmlElement, and NextSibling is followed until null. An empty root therefore gives an
		// empty list. A non-element child, such as an XML comment, makes the cast throw
		// InvalidCastException.
		firstHelpList = new List<CFirstHelp>();
		string str;
		// Resources.Load returns null for a missing asset. ToString then throws
		// NullReferenceException before any parsing starts.
		string xml = Resources.Load("XmlData/xinshou").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		string valStr = string.Empty;
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CFirstHelp helpInfo = new CFirstHelp();
			// info[name] returns null when that child element is missing, so any loader throws
			// NullReferenceException on a row lacking a column. XmlConvert.ToUInt32 throws
			// FormatException on empty or non-numeric text.
			helpInfo.id = XmlConvert.ToUInt32(info["id"].InnerText);

			valStr = info["xieyiID"].InnerText;
			// Empty text is mapped to 0 here because ToUInt32 would throw on it. GetFirstHelp(0)
			// therefore matches the first row with an empty xieyiID, or with an explicit 0.
			if (valStr == string.Empty)
			{
				helpInfo.targetID = 0;
			}
			else
			{
				helpInfo.targetID = XmlConvert.ToUInt32(info["xieyiID"].InnerText);
			}
			

			helpInfo.targetName = info["jiemian"].InnerText;

			// The same empty-means-zero rule covers both coordinate pairs. Non-empty values are
			// parsed as double and then narrowed to float.
			valStr = info["zuobiaoX"].InnerText;
			if (valStr == string.Empty)
			{
				helpInfo.pointX = 0;
			}
			else
			{
				// XmlConvert parses culture-invariant text, so decimals use a dot whatever the
				// device locale.
				helpInfo.pointX = (float)XmlConvert.ToDouble(info["zuobiaoX"].InnerText);
			}

			valStr = info["zuobiaoY"].InnerText;
			if (valStr == string.Empty)
			{
				helpInfo.pointY = 0;
			}
			else
			{
				helpInfo.pointY = (float)XmlConvert.ToDouble(info["zuobiaoY"].InnerText);
			}

			valStr = info["duihuaX"].InnerText;
			if (valStr == string.Empty)
			{
				helpInfo.talkX = 0;
			}
			else
			{
				helpInfo.talkX = (float)XmlConvert.ToDouble(info["duihuaX"].InnerText);
			}

			valStr = info["duihuaY"].InnerText;
			if (valStr == string.Empty)
			{
				helpInfo.talkY = 0;
			}
			else
			{
				helpInfo.talkY = (float)XmlConvert.ToDouble(info["duihuaY"].InnerText);
			}

			helpInfo.talk = info["duihua"].InnerText;

			// An empty next column gives nextID 0.
			valStr = info["next"].InnerText;
			if (valStr == string.Empty)
			{
				helpInfo.nextID = 0;
			}
			else
			{
				helpInfo.nextID = XmlConvert.ToUInt32(info["next"].InnerText);
			}

			str = info["qiehuan"].InnerText;
			// Only the exact text "1" reaches ToBoolean, which yields true for it. Any other
			// value, including "true", leaves isAutoTurn false.
			if (str == "1")
			{
				helpInfo.isAutoTurn = XmlConvert.ToBoolean(str);
			}
			else
			{
			    helpInfo.isAutoTurn = false;
			}

			helpInfo.clickName = info["Btn"].InnerText;

			// Unlike qiehuan, these three columns go straight to XmlConvert.ToBoolean. It accepts
			// only true, false, 1 or 0, with surrounding whitespace allowed, and throws
			// FormatException on anything else, including empty text.
			str = info["shouzhi"].InnerText;
			helpInfo.isShowPoint = XmlConvert.ToBoolean(str);

			str = info["dongtai"].InnerText;
			helpInfo.isDynamic = XmlConvert.ToBoolean(str);

			str = info["xiala"].InnerText;
			helpInfo.isAutoDrag = XmlConvert.ToBoolean(str);
			firstHelpList.Add(helpInfo);
		}
	}
	
	//加载随机名
	private static void LoadSuijiName()
	{
		// Each row may fill any of the three name columns. Empty ones are skipped, so the three
		// lists grow independently and can end up with different lengths.
		xingList = new List<string>();
		mingList = new List<string>();
		xingmingList = new List<string>();
		
		string xml = Resources.Load("XmlData/suijimingz").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		string valStr = string.Empty;
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			valStr = info["ming"].InnerText;
			if (!string.IsNullOrEmpty(valStr))
			{
				mingList.Add(valStr);
			}
			
			valStr = info["xing"].InnerText;
			if (!string.IsNullOrEmpty(valStr))
			{
				xingList.Add(valStr);
			}
			
			valStr = info["xingming"].InnerText;
			if (!string.IsNullOrEmpty(valStr))
			{
				xingmingList.Add(valStr);
			}
		}
	}

//加载成长任务信息
	private static void LoadGrowTask()
	{
		// Rows are kept in file order. GetGrowTask reads position id - 1, and GetGrowTaskList
		// filters by type.
		growTasks_ = new List<CGrowTask>();

		string xml = Resources.Load("XmlData/grow_task").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		string valStr = string.Empty;
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CGrowTask task = new CGrowTask();
			task.id = XmlConvert.ToUInt32(info["id"].InnerText);
			task.type = XmlConvert.ToByte(info["type"].InnerText);
			// GrowTaskTypeCount is only ever raised here, so after rows of type 1, 3 and 2 it is
			// at least 3.
			if (task.type > UtilManager.GrowTaskTypeCount)
			{
				UtilManager.GrowTaskTypeCount = task.type;
			}
			valStr = info["condition"].InnerText;
			// condition, rewardItem and rewardCoin are each passed as raw text together with a
			// list owned by the new record. Which helper is used decides how the text is split.
			UtilManager.UnSingleStr(valStr, task.condition);
			valStr = info["rewardItem"].InnerText;
			UtilManager.UnThreeStr(valStr, task.rewardItem);
			valStr = info["rewardCoin"].InnerText;
			UtilManager.UnPairStr(valStr, task.rewardCoin);
			task.desc = info["desc"].InnerText;
			task.name = info["name"].InnerText;
			task.icon = info["icon"].InnerText;
			growTasks_.Add(task);
		}
	}
//加载每日任务信息
	private static void LoadEveryTask()
	{
		// Unlike grow tasks, condition here is a single UInt32 rather than a list, and there is no
		// type column.
		everyTasks_ = new List<CEveryTask>();

		string xml = Resources.Load("XmlData/every_task").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		string valStr = string.Empty;
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CEveryTask task = new CEveryTask();
			task.id = XmlConvert.ToUInt32(info["id"].InnerText);
			task.condition = XmlConvert.ToUInt32(info["condition"].InnerText);
			valStr = info["rewardItem"].InnerText;
			UtilManager.UnThreeStr(valStr, task.rewardItem);
			valStr = info["rewardCoin"].InnerText;
			UtilManager.UnPairStr(valStr, task.rewardCoin);
			task.desc = info["desc"].InnerText;
			task.name = info["name"].InnerText;
			task.icon = info["icon"].InnerText;
			everyTasks_.Add(task);
		}
	}
	
	//加载怪物信息
	private static void LoadMonster()
	{
		// ToUInt16 and ToByte throw OverflowException when level exceeds 65535, or when star, jie
		// or boss exceeds 255.
		monsters_ = new List<CMonster>();

		string xml = Resources.Load("XmlData/monster").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		string valStr = string.Empty;
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CMonster monster = new CMonster();
			monster.id = XmlConvert.ToUInt32(info["id"].InnerText);
			monster.heroId = XmlConvert.ToUInt32(info["heroId"].InnerText);
			monster.level = XmlConvert.ToUInt16(info["level"].InnerText);
			monster.star = XmlConvert.ToByte(info["star"].InnerText);
			monster.jie = XmlConvert.ToByte(info["jie"].InnerText);
			monster.nl = XmlConvert.ToUInt32(info["nl"].InnerText);
			monster.boss = XmlConvert.ToByte(info["boss"].InnerText);
			monster.hp = XmlConvert.ToUInt32(info["hp"].InnerText);
			monster.baseHp = XmlConvert.ToUInt32(info["baseHp"].InnerText);

			valStr = info["skill"].InnerText;
			UtilManager.UnPairStr(valStr, monster.skills);

			monsters_.Add(monster);
		}
	}
	
	//加载雇佣消耗
	private static void LoadHireCost()
	{
		// One row per level. GetHireCost later reads position Level - 1, so the row for level n
		// must be the nth row.
		hireCost_ = new List<CHireCost>();
		
		string xml = Resources.Load("XmlData/guyong_cost").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CHireCost cost = new CHireCost();

			cost.level = XmlConvert.ToUInt16(info["level"].InnerText);
			cost.price = XmlConvert.ToUInt32(info["price"].InnerText);
			cost.time = XmlConvert.ToUInt32(info["time"].InnerText);
			
			hireCost_.Add(cost);
		}
	}
	//加载公会最大人数、经验
	private static void LoadPartyExp()
	{
		// The member column is stored in count. GetPartyExp reads this list at Level - 1.
		partyExp_ = new List<CPartyExp>();

		string xml = Resources.Load("XmlData/gonghui_exp").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CPartyExp partyExp = new CPartyExp();

			partyExp.level = XmlConvert.ToUInt16(info["level"].InnerText);
			partyExp.count = XmlConvert.ToUInt32(info["member"].InnerText);
			partyExp.exp = XmlConvert.ToUInt32(info["exp"].InnerText);

			partyExp_.Add(partyExp);
		}
	}
	//加载守护兽相关信息
	private static void LoadShouhu()
	{
		// GetShouhu's flat index requires rows in nested order. For each type there are ten
		// levels, and for each level there are ten jie rows.
		shouhuInfos_ = new List<CShouhushou>();
		string str;
		string xml = Resources.Load("XmlData/shouhu_info").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CShouhushou shouhu = new CShouhushou();

			shouhu.level = XmlConvert.ToByte(info["level"].InnerText);
			shouhu.jie = XmlConvert.ToByte(info["jie"].InnerText);
			shouhu.totalExp = XmlConvert.ToUInt32(info["totalExp"].InnerText);
			shouhu.goldExp = XmlConvert.ToUInt32(info["goldExp"].InnerText);
			shouhu.baoshiExp = XmlConvert.ToUInt32(info["baoshiExp"].InnerText);
			shouhu.goldValue = XmlConvert.ToUInt32(info["goldValue"].InnerText);
			shouhu.baoshiValue = XmlConvert.ToUInt32(info["baoshiValue"].InnerText);

			str = info["playerAdd"].InnerText;
			UtilManager.UnPairStr(str, shouhu.playerAdd);
			str = info["monsterAdd"].InnerText;
			UtilManager.UnPairStr(str, shouhu.monsterAdd);

			shouhuInfos_.Add(shouhu);
		}
	}

	//加载签到相关数据
	private static void LoadQiandao()
	{
		// Rows stay in file order. GetMonthQiandao later selects them by their month value.
		qiandaoInfos_ = new List<CQiandao>();
		string str;
		string xml = Resources.Load("XmlData/qiandao").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CQiandao qiandao = new CQiandao();

			qiandao.id = XmlConvert.ToUInt16(info["id"].InnerText);
			qiandao.doubleVip = XmlConvert.ToUInt16(info["doubleVip"].InnerText);
			qiandao.month = XmlConvert.ToUInt16(info["month"].InnerText);

			str = info["reward"].InnerText;
			UtilManager.UnThreeStr(str,qiandao.reward);

			qiandaoInfos_.Add(qiandao);
		}
	}

	//加载抽卡相关数据
	private static void LoadChoukaInfo()
	{
		// GetChouka looks rows up by position, not by this id column, so the file order decides
		// which row serves each type.
		choukaInfos_ = new List<CChoukaInfo>();
		string str;
		string xml = Resources.Load("XmlData/chouka_info").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CChoukaInfo chouka = new CChoukaInfo();

			chouka.id = XmlConvert.ToByte(info["id"].InnerText);
			chouka.type = XmlConvert.ToByte(info["type"].InnerText);
			chouka.costType = XmlConvert.ToByte(info["costType"].InnerText);
			chouka.cost1 = XmlConvert.ToUInt32(info["cost1"].InnerText);
			chouka.cost10 = XmlConvert.ToUInt32(info["cost10"].InnerText);

			str = info["mustOut"].InnerText;
			UtilManager.UnThreeStr(str, chouka.mustOut);
			str = info["hero"].InnerText;
			UtilManager.UnThreeStr(str, chouka.hero);
			str = info["item"].InnerText;
			UtilManager.UnThreeStr(str, chouka.item);
			str = info["equip"].InnerText;
			UtilManager.UnThreeStr(str, chouka.equip);
			str = info["suipian"].InnerText;
			UtilManager.UnThreeStr(str, chouka.suipian);

			choukaInfos_.Add(chouka);
		}
	}

	//加载地图相关数据
	private static void LoadMapInfo()
	{
		// type separates map kinds. GetMapInfoCount and GetMapStartID count rows by it.
		mapInfos_ = new List<CMapInfo>();
		string str;
		string xml = Resources.Load("XmlData/map_info").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CMapInfo mapinfo = new CMapInfo();
			mapinfo.id = XmlConvert.ToUInt32(info["id"].InnerText);
			mapinfo.cost = XmlConvert.ToUInt32(info["cost"].InnerText);
			mapinfo.saodang = XmlConvert.ToUInt32(info["saodang"].InnerText);
			mapinfo.exp = XmlConvert.ToUInt32(info["exp"].InnerText);
			mapinfo.chap = XmlConvert.ToUInt32(info["chap"].InnerText);
			mapinfo.level = XmlConvert.ToUInt16(info["level"].InnerText);
			mapinfo.type = XmlConvert.ToByte(info["type"].InnerText);
			mapinfo.name = info["name"].InnerText;
			mapinfo.bg = info["bg"].InnerText;
			//该数组
			str = info["point"].InnerText;
			// This point list is used two ways below. GetMapInfo(map_point) searches it for a
			// value, and GetMapAllPoint reads its last element.
			UtilManager.UnSingleStr(str, mapinfo.point);

			mapInfos_.Add(mapinfo);
		}
	}

	//加载地图节点相关数据
	private static void LoadMapPoint()
	{
		// GetMapPoint reads position id - 1. GetSameNormalMap and GetMapPointCount scan by name
		// and type.
		mapPoints_ = new List<CMapPoint>();
		string str;
		string xml = Resources.Load("XmlData/map_point").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CMapPoint mp = new CMapPoint();

			mp.id = XmlConvert.ToUInt32(info["id"].InnerText);
			mp.icon = info["iconId"].InnerText;
			mp.map = XmlConvert.ToUInt32(info["map"].InnerText);
			mp.type = XmlConvert.ToByte(info["type"].InnerText);
			mp.hadStar = XmlConvert.ToBoolean(info["hadStar"].InnerText);
			mp.name = info["name"].InnerText;
			mp.juqing = info["juqing"].InnerText;
			mp.bg = info["bg"].InnerText;
			

			str = info["monster1"].InnerText;
			UtilManager.UnSingleStr(str, mp.monster1);
			str = info["monster2"].InnerText;
			UtilManager.UnSingleStr(str, mp.monster2);
			str = info["monster3"].InnerText;
			UtilManager.UnSingleStr(str, mp.monster3);

			//出现怪物几率
			str = info["cant"].InnerText;
			UtilManager.UnPairStr(str, mp.cant);
			str = info["high"].InnerText;
			UtilManager.UnThreeStr(str, mp.high);

			str = info["pingzhi"].InnerText;
			UtilManager.UnThreeStr(str, mp.pingzhi);

			str = info["bdiao"].InnerText;
			// The bdiao column is stored in firstPassGetItem.
			UtilManager.UnPairStr(str, mp.firstPassGetItem);

			mp.iconX = XmlConvert.ToSingle(info["iconposX"].InnerText);
			mp.iconY = XmlConvert.ToSingle(info["iconposY"].InnerText);

			mapPoints_.Add(mp);
		}

        // MapList_Data is recreated with one null slot per map point. It can then be indexed by
        // position up to mapPoints_.Count - 1 before any slot holds a value.
        UtilManager.MapList_Data = new List<map_point>();
        for (int i = 0; i < mapPoints_.Count; i++)
        {
            UtilManager.MapList_Data.Add(null);
        }
	}

	//加载英雄经验
	private static void LoadHeroExp()
	{
		// Both columns go through ToUInt32 before becoming float, so the XML must hold
		// non-negative whole numbers; 1.5 or -1 throws. GetHeroExp reads position level - 1 and
		// never checks the stored level.
		heroExp_ = new List<Save2DBStr>();

		string xml = Resources.Load("XmlData/hero_exp").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			Save2DBStr hero = new Save2DBStr();

			hero.first = (float)XmlConvert.ToUInt32(info["level"].InnerText);
			hero.second = (float)XmlConvert.ToUInt32(info["exp"].InnerText);

			heroExp_.Add(hero);
		}
	}

	//加载体力购买价格
	private static void LoadTiliCost()
	{
		// count and cost become first and second. GetTiliCost indexes this list zero-based by how
		// many purchases were already made.
		tiliCost_ = new List<Save2DBStr>();
		
		string xml = Resources.Load("XmlData/add_tili").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			Save2DBStr tili = new Save2DBStr();
			
			tili.first = (float)XmlConvert.ToUInt32(info["count"].InnerText);
			tili.second = (float)XmlConvert.ToUInt32(info["cost"].InnerText);
			
			tiliCost_.Add(tili);
		}
	}
	//加载角色升级相关数据
	private static void LoadPlayerExp()
	{
		// Four columns are packed into first through fourth as floats. Each must be a non-negative
		// whole number, because of ToUInt32.
		playerExp_ = new List<FourthStr>();

		string xml = Resources.Load("XmlData/player_exp").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			FourthStr prop = new FourthStr();

			prop.first = (float)XmlConvert.ToUInt32(info["level"].InnerText);
			prop.second = (float)XmlConvert.ToUInt32(info["exp"].InnerText);
			prop.third = (float)XmlConvert.ToUInt32(info["maxTili"].InnerText);
			prop.fourth = (float)XmlConvert.ToUInt32(info["addTili"].InnerText);

			playerExp_.Add(prop);
		}
	}
	//加载英雄信息
	private static void LoadHeroInfo()
	{
		// Column names for the ten jie entries, in order. Position i here becomes key i in
		// hero.jie, so "white" is key 0 and "zise3" is key 9.
		string[] heroJieList = {"white" , "green" , "green1" , "blue" , "blue1" , "blue2" , 
			                    "zise" , "zise1" , "zise2" , "zise3"};
		heroInfos_ = new List<CHeroInfo>();
		string str;
		// One byte counter serves both the skill loop and the jie loop. Each loop resets it first.
		byte i = 0;
		string xml = Resources.Load("XmlData/hero_info").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CHeroInfo hero = new CHeroInfo();

			hero.id = XmlConvert.ToUInt32(info["id"].InnerText);
			hero.iconID = info["Iconid"].InnerText;
			hero.name = info["name"].InnerText;
			hero.desc = info["description"].InnerText;
			hero.desc2 = info["kouhao"].InnerText;
			
			hero.changeId = XmlConvert.ToUInt32(info["changeId"].InnerText);
			hero.defaultStar = XmlConvert.ToByte(info["defaultStar"].InnerText);
			hero.position = XmlConvert.ToByte(info["position"].InnerText);
			hero.czType = XmlConvert.ToByte(info["czType"].InnerText);
			hero.hurtType = XmlConvert.ToByte(info["hurtType"].InnerText);
			hero.attackType = XmlConvert.ToByte(info["attackType"].InnerText);
			hero.zhanweiId = XmlConvert.ToByte(info["zhanweiId"].InnerText);
			hero.posSort = XmlConvert.ToByte(info["sort"].InnerText);
			// Parsed as UInt32 and then widened to float, so a decimal value in addNengliang
			// throws FormatException.
			hero.addNengliang = (float)XmlConvert.ToUInt32(info["addNengliang"].InnerText);
			hero.juliType = XmlConvert.ToByte(info["yuancheng"].InnerText);

			//加载技能信息
			i = 1;
			// Reads columns skill1 to skill4 and appends their raw text to hero.skills in that
			// order. A row lacking any of the four throws NullReferenceException.
			for (;i <= 4;++i )
			{
				str = "skill" + i.ToString();

				hero.skills.Add(info[str].InnerText);
			}
			
			
			hero.liliang = XmlConvert.ToSingle(info["liliang"].InnerText);
			hero.minjie = XmlConvert.ToSingle(info["minjie"].InnerText);
			hero.zhili = XmlConvert.ToSingle(info["zhili"].InnerText);
			hero.gongjijuli = XmlConvert.ToSingle(info["gongjijuli"].InnerText);
			hero.gongjiyunxingsudu = XmlConvert.ToSingle(info["gongjiyunxingsudu"].InnerText);
			hero.gongjisudu = XmlConvert.ToSingle(info["gongjisudu"].InnerText);
			hero.wugong = XmlConvert.ToSingle(info["wugong"].InnerText);
			hero.hp = XmlConvert.ToSingle(info["hp"].InnerText);
			hero.mogong = XmlConvert.ToSingle(info["mogong"].InnerText);
			hero.wufang = XmlConvert.ToSingle(info["wufang"].InnerText);
			hero.mofang = XmlConvert.ToSingle(info["mofang"].InnerText);
			hero.wubao = XmlConvert.ToSingle(info["wubao"].InnerText);
			hero.mobao = XmlConvert.ToSingle(info["mobao"].InnerText);
			hero.hphuifu = XmlConvert.ToSingle(info["hphuifu"].InnerText);
			hero.nlhuifu = XmlConvert.ToSingle(info["nlhuifu"].InnerText);
			hero.wuchuan = XmlConvert.ToSingle(info["wuchuan"].InnerText);
			hero.mochuan = XmlConvert.ToSingle(info["mochuan"].InnerText);
			hero.xixue = XmlConvert.ToSingle(info["xixue"].InnerText);
			hero.shanbi = XmlConvert.ToSingle(info["shanbi"].InnerText);
			hero.zhiliao = XmlConvert.ToSingle(info["zhiliao"].InnerText);
			hero.shoujishijian = XmlConvert.ToSingle(info["shoujishijian"].InnerText);
			hero.atkqianyao = XmlConvert.ToSingle(info["atkqianyao"].InnerText);

			str = info["liliangcz"].InnerText;
			UtilManager.UnSingleStr(str,hero.liliangcz);
            str = info["minjiecz"].InnerText;
			UtilManager.UnSingleStr(str,hero.minjiecz);
            str = info["zhilicz"].InnerText;
			UtilManager.UnSingleStr(str, hero.zhilicz);

			//加载进阶信息
			i = 0;
			List<float> sizes;
			for (; i < 10; ++i)
			{
				// A fresh list per jie, so each of the ten keys gets its own values.
				sizes = new List<float>();
				str = info[heroJieList[i]].InnerText;
				UtilManager.UnSingleStr(str, sizes);
				hero.jie.Add(i, sizes);
			}
			
			//加载进阶材料
			str = info["jinjie"].InnerText;
			UtilManager.UnPairStr(str, hero.jinjie);

			hero.UnitType = XmlConvert.ToByte(info["unitType"].InnerText);
			str = info["zidanzuobiao"].InnerText;
			UtilManager.UnSingleStr(str, hero.zidanPos);
			hero.zidanPath = info["zidanziyuanmingc"].InnerText;

			str = info["pugongqianyao"].InnerText;
			// Both optional position columns are parsed only when non-empty, so ptQianyaoPos and
			// ptHouyaoPos keep whatever the new CHeroInfo held. Their path columns are read either
			// way.
			if(str != string.Empty)
			    UtilManager.UnSingleStr(str, hero.ptQianyaoPos);
			hero.ptQianyaoPath = info["qianyaotexiao"].InnerText;
			hero.ptQianyaoSudu = XmlConvert.ToSingle(info["qianyaotexiaosudu"].InnerText);
			hero.shoujiPath = info["zidanshouji"].InnerText;

			str = info["houyaozuobiao"].InnerText;
			if(str != string.Empty)
			    UtilManager.UnSingleStr(str, hero.ptHouyaoPos);
			hero.ptHouyaoPath = info["houyaotexiao"].InnerText;

			heroInfos_.Add(hero);
		}
	}
	//加载星级消耗碎片信息
	private static void LoadHeroStar()
	{
		// GetStarCost reads position level - 1, and GetStarLevel returns the row count.
		heroStar_ = new List<CHeroStar>();

		string xml = Resources.Load("XmlData/hero_star").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CHeroStar star = new CHeroStar();

			star.star = XmlConvert.ToByte(info["star"].InnerText);
			star.count = XmlConvert.ToUInt32(info["count"].InnerText);
			star.cost = XmlConvert.ToUInt32(info["cost"].InnerText);
			
			heroStar_.Add(star);
		}
	}

	//加载技能点信息
	private static void LoadSkillPoint()
	{
		// The count column goes into buyCount. GetSkillPoint reads the list zero-based by
		// purchases made.
		skillPoint_ = new List<CSkillPoint>();

		string xml = Resources.Load("XmlData/skill_point").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CSkillPoint skill = new CSkillPoint();
			
			skill.buyCount = XmlConvert.ToByte(info["count"].InnerText);
			skill.cost = XmlConvert.ToUInt32(info["cost"].InnerText);
			
			skillPoint_.Add(skill);
		}
	}

	//加载附魔信息
	private static void LoadFumoInfo()
	{
		// Looked up by scanning for a pingzhi and level pair, so row order does not affect
		// GetFumoInfo or GetFumoMaxLV.
		fumoInfos_ = new List<CFumoInfo>();
		string str;
		string xml = Resources.Load("XmlData/fumo_info").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CFumoInfo fumo = new CFumoInfo();

			fumo.pingzhi = XmlConvert.ToByte(info["pingzhi"].InnerText);
			fumo.level = XmlConvert.ToUInt16(info["level"].InnerText);
			fumo.exp = XmlConvert.ToUInt32(info["exp"].InnerText);
			str = info["datas"].InnerText;
			UtilManager.UnPairStr(str, fumo.datas);

			fumoInfos_.Add(fumo);
		}
	}
//加载技能消耗
	private static void LoadSkillCost()
	{
		// One row per level with a cost for each of four skills. GetSkillCost reads position level
		// - 1.
		skillCost_ = new List<CSkillCost>();

		string xml = Resources.Load("XmlData/skill_cost").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CSkillCost cost = new CSkillCost();

			cost.level = XmlConvert.ToUInt16(info["level"].InnerText);
			cost.skill1 = XmlConvert.ToUInt32(info["skill1"].InnerText);
			cost.skill2 = XmlConvert.ToUInt32(info["skill2"].InnerText);
			cost.skill3 = XmlConvert.ToUInt32(info["skill3"].InnerText);
			cost.skill4 = XmlConvert.ToUInt32(info["skill4"].InnerText);

			skillCost_.Add(cost);
		}
	}

	//加载商店配置
	private static void LoadShopInfo()
	{
		shopInfos_ = new List<CShopInfo>();
		string str;
		string xml = Resources.Load("XmlData/shop_info").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CShopInfo shopInfo = new CShopInfo();

			shopInfo.id = XmlConvert.ToUInt32(info["id"].InnerText);
			shopInfo.maxCount = XmlConvert.ToByte(info["maxCount"].InnerText);
			shopInfo.name = info["name"].InnerText;
			
			str = info["times"].InnerText;
			UtilManager.UnSingleStr(str, shopInfo.times);
			
			// GetNormalShopIdByLV reads level[0] as the lower bound and level[1] as the upper
			// bound, so this column must yield at least two values.
			str = info["level"].InnerText;
			UtilManager.UnSingleStr(str, shopInfo.level);

			shopInfos_.Add(shopInfo);
		}
	}
//加载商店物品
	private static void LoadShopItem()
	{
		shopItems_ = new List<CShopItem>();

		string xml = Resources.Load("XmlData/shop_item").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CShopItem shopItem = new CShopItem();

			// GetShopItem reads position id - 1, so ids must start at 1 and follow file order.
			shopItem.id = XmlConvert.ToUInt32(info["id"].InnerText);
			shopItem.targetId = XmlConvert.ToUInt32(info["targetId"].InnerText);
			shopItem.count = XmlConvert.ToUInt32(info["count"].InnerText);
			shopItem.type = XmlConvert.ToByte(info["type"].InnerText);
			shopItem.value = XmlConvert.ToUInt32(info["value"].InnerText);
			shopItem.valueType = XmlConvert.ToByte(info["valueType"].InnerText);

			shopItems_.Add(shopItem);
		}
	}

	//获取引导
	public static CFirstHelp GetFirstHelp(int helpType)
	{
		// Matches targetID, not id. An int argument binds to this overload, so a caller looking up
		// by id must pass a uint. Returns the first match in file order, or null.
		foreach (CFirstHelp firstHelp in firstHelpList)
		{
			if (firstHelp.targetID == helpType)
			{
				return firstHelp;
			}
		}

		return null;
	}

	//获取引导
	public static CFirstHelp GetFirstHelp(uint id)
	{
		// Matches the row's own id and returns the first such row, or null.
		foreach (CFirstHelp firstHelp in firstHelpList)
		{
			if (firstHelp.id == id)
			{
				return firstHelp;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Unity's int Random.Range excludes its upper bound, so every index from 0 to Count - 1 can be
	/// chosen. With an empty list, Range(0, 0) returns 0 and the indexer throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public static string GetChinaSuijiName()
	{
		string name = xingList[Random.Range(0, xingList.Count)] + mingList[Random.Range(0, mingList.Count)];
		return name;
	}
	
	public static string GetEnglishSuijiName()
	{
		// Picks one whole entry from xingmingList under the same range rule, with no joining.
		string name = xingmingList[Random.Range(0, xingmingList.Count)];
		return name;
	}
	//获取指定怪物信息
	public static CMonster GetMonster(uint id)
	{
		// id 1 is the first row. id 0 gives index -1, and an id past the row count also throws
		// ArgumentOutOfRangeException. Every getter below that reads position id - 1 behaves the
		// same way.
		return monsters_[(int)id - 1];
	}
	
	//获取指定雇佣信息
	public static CHireCost GetHireCost(ushort Level)
	{
		// Level - 1 is computed as int, so Level 0 gives -1 rather than wrapping around.
		return hireCost_[Level - 1];
	}
	//公会人员上限
	public static CPartyExp GetPartyExp(ushort Level)
	{
		return partyExp_[Level - 1];
	}
	
	//获取同名普通地图
	public static uint  GetSameNormalMap(uint id)
	{
		// Fetches the point by position, then returns the first type-0 point with the same name,
		// or 0 if none. A type-0 point finds itself, unless an earlier type-0 point shares its
		// name. A type-1 point whose type-0 twin has id 12 gets 12.
		CMapPoint mp = GetMapPoint(id);

		foreach (CMapPoint point in mapPoints_)
		{
			if (point.name == mp.name && point.type == 0)
			{
				return point.id;
			}
		}

		return 0;
	}
	
	//地图数据
	public static CMapPoint GetMapPoint(uint id)
	{
		return mapPoints_[(int)id - 1];
	}

	//通过ID获取地图信息
	public static CMapInfo GetMapInfo(uint id)
	{
		return mapInfos_[(int)id - 1];
	}

	//通过地图节点获取地图信息
	public static CMapInfo GetMapInfo(map_point mp)
	{
		// Returns the first map whose point list contains mp.point converted to float, or null
		// when no map does.
		return mapInfos_.Find((CMapInfo a) =>{
			return a.point.Contains((float)mp.point);
		});
	}

	//根据地图类型，获取该地图类型开始的MapID
	public static int GetMapStartID(int type)
	{
        // Hard map ids follow the normal ones, so with 20 normal maps the start for MAP_HARD is
        // 20. Every other type starts at 0.
        if (type == MapPanel.MAP_HARD) return GetMapInfoCount(MapPanel.MAP_NORMAL); 
        return 0;
	}
	
	//获取所有地图的节点的数量
	public static int GetAllMapPointCount()
	{
		return mapPoints_.Count;
	}
	
	//获取所有地图数量
	public static int GetAllMapInfoCount()
	{
		// Copies every entry and counts the copy, so the result always equals mapInfos_.Count.
		List<CMapInfo> infos = new List<CMapInfo>();
		foreach (CMapInfo mapInfo in mapInfos_)
		{
			infos.Add(mapInfo);
		}
		
		return infos.Count;
	}

	//获取该地图的攻打点数
	public static int GetMapAllPoint(uint mapID)
	{
		CMapInfo info = GetMapInfo(mapID);
		// Takes the last value in the map's point list and truncates it to int. An empty list
		// makes the index -1, and the indexer throws.
		int pointCount = (int)info.point[info.point.Count - 1];

		return pointCount;
	}

	//获取指定类型的地图节点数量
	public static int GetMapPointCount(int type)
	{
		// Collects the points whose type equals the argument and returns how many there are. An
		// unknown type gives 0.
		List<CMapPoint> points = new List<CMapPoint>();
		foreach (CMapPoint point in mapPoints_)
		{
			if (point.type == type)
			{
				points.Add(point);
			}
		}

		return points.Count;
	}

	//获取指定地图种类的地图数量
	public static int GetMapInfoCount(int type)
	{
		// Same counting over map infos, by their type column.
		List<CMapInfo> infos = new List<CMapInfo>();
		foreach (CMapInfo mapInfo in mapInfos_)
		{
			if (mapInfo.type == type)
			{
				infos.Add(mapInfo);
			}
		}

		return infos.Count;
	}
//获取指定卡池信息
	public static CChoukaInfo GetChouka(byte type)
	{
		// Zero-based, unlike the id - 1 getters: type 0 returns the first row.
		return choukaInfos_[(int)type];
	}
	//获取守护兽的信息
	public static CShouhushou GetShouhu(byte Type, byte level, byte jie)
	{
		// Type, level and jie each start at 1, with jie stepping by 1, level by 10 and type by
		// 100. Type 2, level 3, jie 4 gives 100 + 20 + 3 = 123. The bytes widen to int, so a zero
		// argument lowers the index instead of wrapping. A jie above 10 lands in the next level's
		// rows.
		return shouhuInfos_[(Type - 1) * 100 + (level - 1) * 10 + (jie - 1)];
	}

	//根据月数取得相应签到信息
	public static List<CQiandao> GetMonthQiandao(ushort month)
	{
		// FindAll returns a new list in file order, empty when no row has that month.
		List<CQiandao> qiandaos = qiandaoInfos_.FindAll((CQiandao a) => {
			return a.month == month;
		});

		return qiandaos;
	}
	//获取指定等级英雄升级需要的经验
	public static Save2DBStr GetHeroExp(ushort level)
	{
		// Row n serves level n; level 0 throws ArgumentOutOfRangeException.
		return heroExp_[level - 1];
	}

	//获取指定等级玩家升级需要的经验
	public static FourthStr GetPlayerExp(ushort level)
	{
		// Same rule as GetHeroExp: position level - 1, throwing on level 0 or a level past the
		// table.
		return playerExp_[level - 1];
	}

	//获取指定次数购买体力的消耗
	public static Save2DBStr GetTiliCost(byte buyCount)
	{
		// With five rows, buyCount 0 to 4 returns a row and 5 or more returns null.
		if (tiliCost_.Count <= buyCount)
		{
			return null;
		}
		else
		{
			return tiliCost_[(int)buyCount];
		}
	}

	//获取体力购买次数上限
	public static int GetTiliMaxBuy()
	{
		// The row count is the purchase limit. GetTiliCost returns null from this value upward.
		return tiliCost_.Count;
	}
	//获取英雄星级消耗碎片信息
	public static CHeroStar GetStarCost(byte level)
	{
        // Star level 0 is reported through IsNullTips and returns null before the index could
        // become -1. Otherwise level n reads row n.
        if (level == 0) 
        {
            UtilManager.IsNullTips(null, "英雄星数为0，请检查数据！");
            return null;
        }
        return heroStar_[level - 1];
	}
	//获取成星数量
	public static int GetStarLevel()
	{
		// The number of hero_star rows, which is also the highest star level GetStarCost can
		// serve.
		return heroStar_.Count;
	}
	//获取购买技能点信息
	public static CSkillPoint GetSkillPoint(byte buyCount)
	{
		// Mirrors GetTiliCost: zero-based by purchases made, null once buyCount reaches the row
		// count.
		if (buyCount >= skillPoint_.Count)
		{
			return null;
		}
		else
		{
			return skillPoint_[(int)buyCount];
		}
	}
	
	//获取指定英雄的配置信息
	public static CHeroInfo GetHeroInfo(uint id)
	{
		return heroInfos_[(int)id - 1];
	}
	
	//获取英雄列表
	public static List<CHeroInfo> GetHeroInfoList()
	{
		// Keeps only entries with UnitType 1, in file order, in a new list. GetAllRoleListCount
		// counts every entry.
		List<CHeroInfo> infos = new List<CHeroInfo>();
		
		foreach (CHeroInfo cHeroInfo in heroInfos_) {
			if (cHeroInfo.UnitType == 1)
			{
				infos.Add(cHeroInfo);
			}
		}
		
		return infos;
	}
	//获取所有角色数量
	public static int GetAllRoleListCount()
	{
		return heroInfos_.Count;
	}
	//获取指定技能消耗信息
	public static CSkillCost GetSkillCost(byte level)
	{
		// Level 0 gives index -1 and throws.
		return skillCost_[level - 1];
	}

	//获取指定商店物品
	public static CShopItem GetShopItem(uint id)
	{
		return shopItems_[(int)id - 1];
	}

	//获取指定配置
	public static CShopInfo GetShopInfo(uint id)
	{
		// id 1 is the first shop_info row.
		return shopInfos_[(int)id - 1];
	}

	//获取普通商店UID
	public static uint GetNormalShopIdByLV()
	{
		// Returns the first shop whose level[0] to level[1] range contains the player's level,
		// ends included, and 0 when none does. A level-15 player with shops ranged 1–10 and 11–20
		// gets the second shop's id. Overlapping ranges resolve to the earlier row.
		PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
		foreach (CShopInfo shopInfo in shopInfos_)
		{
			if(playerInfo.level >= shopInfo.level[0] && playerInfo.level <= shopInfo.level[1])		
				return shopInfo.id;
		}
		return 0;
	}

	//获取指定装备的配置信息
	public static CEquipInfo GetEquipInfo(uint id)
	{
		return equipInfos_[(int)id - 1];
	}
	//获取装备信息
	public static CEquipInfo GetEquipInfo(string name)
	{
		// Linear scan by exact name. The first equal name wins, and null means no match.
		foreach (CEquipInfo cEquipInfo in equipInfos_)
		{
			if (cEquipInfo.name == name)
			{
				return cEquipInfo;
			}
		}
		
		return null;
	}

	//获取指定碎片的信息
	public static CSuipianInfo GetSuipianInfo(uint id)
	{
		return suipianInfos_[(int)id - 1];
	}
	//根据合成后的ID获取碎片信息
	public static CSuipianInfo GetSuipianInfoByChangeID(uint id)
	{
		// Finds the fragment whose changeId equals the argument. The first such row wins, and null
		// means none.
		foreach (CSuipianInfo cSuipianInfo in suipianInfos_)
		{
			if (id == cSuipianInfo.changeId)
			{
				return cSuipianInfo;
			}
		}
		
		return null;
	}

	//获取指定类型的附魔信息
	public static CFumoInfo GetFumoInfo(byte pingzhi, ushort lv)
	{
		// Both pingzhi and level must match. Returns the first such row or null.
		foreach (CFumoInfo fumo in fumoInfos_)
		{
			if (fumo.pingzhi == pingzhi && fumo.level == lv)
			{
				return fumo;
			}
		}

		return null;
	}

	//获取附魔的最大LV
	public static int GetFumoMaxLV(byte pingzhi)
	{
		// Starts at 0, so a pingzhi without rows reports 0.
		int max = 0;
		foreach (CFumoInfo fumo in fumoInfos_)
		{
			if (fumo.pingzhi == pingzhi)
			{
				if(max < fumo.level)
					max = fumo.level;
			}
		}
		return max;
	}
//获取碎片列表
	public static List<CSuipianInfo> GetSuipianList()
	{
		// Returns the stored list itself. A caller that adds or removes entries changes what every
		// later lookup sees.
		return suipianInfos_;
	}

	//获取配置物品列表
	public static List<CItemInfo> GetItems()
	{
		// Also returns the stored list itself rather than a copy.
		return itemInfos_;
	}

//获取每日任务信息
	public static CEveryTask GetEveryTask(uint id)
	{
		return everyTasks_[(int)id - 1];
	}
//获取成长任务信息
	public static CGrowTask GetGrowTask(uint id)
	{
		// Position id - 1 over all grow tasks, whatever their type.
		return growTasks_[(int)id - 1];
	}
	//获取指定成长任务列表
	public static List<CGrowTask> GetGrowTaskList(GrowTaskType type)
	{
        // Builds a new list of the tasks whose type equals the enum's integer value, in file
        // order, empty when none match.
        List<CGrowTask> tasks = new List<CGrowTask>();
        
        foreach (CGrowTask task in growTasks_)
        {
			if (task.type == (int)type)
			{
				tasks.Add(task);
			}
        }
        
        return tasks;
	}
	//获取指定物品的信息
	public static CItemInfo GetItemInfo(uint id)
	{
		return itemInfos_[(int)id - 1];
	}

	//获取指定类型物品的列表
	public static List<CItemInfo> GetItemInfoList(ItemType type)
	{
		// Same filter as GetGrowTaskList, comparing each item's type byte with the enum's integer
		// value.
		List<CItemInfo> infos = new List<CItemInfo>();
		
		foreach (CItemInfo cItemInfo in itemInfos_) {
			if (cItemInfo.type == (int)type)
			{
				infos.Add(cItemInfo);
			}
		}
		
		return infos;
	}
	
	//加载装备信息
	private static void LoadEquipInfo()
	{
		// Besides plain columns, collapses sourceIds into value-and-count pairs. isRepeat records
		// whether the current value was already present.
		equipInfos_ = new List<CEquipInfo>();
		bool isRepeat = false;
		string str;
		string xml = Resources.Load("XmlData/equip_info").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CEquipInfo equipInfo = new CEquipInfo();

			equipInfo.id = XmlConvert.ToUInt32(info["id"].InnerText);
			equipInfo.iconId = XmlConvert.ToUInt32(info["iconId"].InnerText);
			equipInfo.exp = XmlConvert.ToUInt32(info["exp"].InnerText);
			equipInfo.pingzhi = XmlConvert.ToByte(info["pingzhi"].InnerText);
			equipInfo.useLevel = XmlConvert.ToUInt16(info["useLevel"].InnerText);
			equipInfo.sellValue = XmlConvert.ToUInt32(info["sellValue"].InnerText);
			equipInfo.hechengValue = XmlConvert.ToUInt32(info["hechengValue"].InnerText);
			equipInfo.suipianId = XmlConvert.ToUInt32(info["suipianId"].InnerText);

			equipInfo.name = info["name"].InnerText;
			equipInfo.desc = info["tips"].InnerText;

			str = info["datas"].InnerText;
			UtilManager.UnPairStr(str, equipInfo.addInfos);

			str = info["sourceIds"].InnerText;
			List<float> sourceIds = new List<float>();
			UtilManager.UnSingleStr(str, sourceIds);
			// Pairs keep the order of first appearance: values 3, 5, 3 give (3, 2) then (5, 1).
			// isRepeat is reset for each value before the inner scan.
			foreach (float id in sourceIds)
			{
				isRepeat = false;
				foreach (Save2DBStr save2DBStr in equipInfo.sourceIds)
				{
					if (save2DBStr.first == id)
					{
						// Save2DBStr must be a reference type for a foreach variable's field to be
						// assignable. The increment therefore updates the entry already stored in
						// equipInfo.sourceIds.
						save2DBStr.second += 1;
						isRepeat = true;
						break;
					}
				}
				if (!isRepeat)
				{
					Save2DBStr save2DBStr = new Save2DBStr();
					save2DBStr.first = id;
					save2DBStr.second = 1;
					equipInfo.sourceIds.Add(save2DBStr);
				}
			}

			str = info["tujing"].InnerText;
			UtilManager.UnSingleStr(str, equipInfo.tujing);

			str = info["heroid"].InnerText;
			UtilManager.UnPairStr(str, equipInfo.equipHeroids);

			equipInfos_.Add(equipInfo);
		}
	}
	//加载物品信息
	private static void LoadItemInfo()
	{
		itemInfos_ = new List<CItemInfo>();
		
		string xml = Resources.Load("XmlData/item_info").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CItemInfo item = new CItemInfo();
			
			// The type byte parsed below is what GetItemInfoList compares against.
			item.id = XmlConvert.ToUInt32(info["id"].InnerText);
			item.iconId = XmlConvert.ToUInt32(info["iconId"].InnerText);
			item.sellValue = XmlConvert.ToUInt32(info["sellValue"].InnerText);
			item.type = XmlConvert.ToByte(info["type"].InnerText);
			item.pingzhi = XmlConvert.ToByte(info["pingzhi"].InnerText);
			item.addValue = XmlConvert.ToUInt32(info["addValue"].InnerText);

			item.name = info["name"].InnerText;
			item.desc = info["tips"].InnerText;
			item.desc2 = info["tiaokan"].InnerText;

			itemInfos_.Add(item);
		}
	}
	//加载碎片信息
	private static void LoadSuipianInfo()
	{
		// Rows stay in file order, so GetSuipianInfo's id - 1 lookup needs ids starting at 1.
		// GetSuipianList hands out this same list.
		suipianInfos_ = new List<CSuipianInfo>();
		
		string xml = Resources.Load("XmlData/suipian").ToString();
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);
		XmlElement root = document.DocumentElement;
		for (XmlElement info = (XmlElement)root.FirstChild; info != null; info = (XmlElement)info.NextSibling)
		{
			CSuipianInfo suipian = new CSuipianInfo();

			suipian.id = XmlConvert.ToUInt32(info["id"].InnerText);
			suipian.type = XmlConvert.ToByte(info["type"].InnerText);
			suipian.count = XmlConvert.ToUInt32(info["count"].InnerText);
			suipian.changeId = XmlConvert.ToUInt32(info["changeId"].InnerText);
			suipian.exp = XmlConvert.ToUInt32(info["exp"].InnerText);
			suipian.sellValue = XmlConvert.ToUInt32(info["sellValue"].InnerText);
			suipian.content = info["content"].InnerText;

			string str = info["tujing"].InnerText;
			UtilManager.UnSingleStr(str, suipian.tujing);

			suipianInfos_.Add(suipian);
		}
	}
}
