// Part of the Unity player stand-in: what the game's prefabs carry that the code does not name and so the
// generic prefab (stubs/Engine, class Prefab) cannot supply by itself: script parts on child objects, fields
// that point at a child deeper down, labels' original text, and editor wiring. Prefabs are not written; these
// are the few facts the panels' code needs to run.
using System.Linq;
using UnityEngine;

public static class PrefabContent
{
    public static void Register()
    {
        // 主界面预制体上的货币栏
        Prefab.Parts["MainPanel"] = new[] { "CoinScript", "MoneyScript", "PowerScript" };
        Prefab.Parts["ShopPanel"] = new[] { "JJCoin:JJCoinScript" };          // 竞技场商店的竞技币栏
        // 背包、英雄：详情按钮的字在详情框里，装备框的脚本在子物体上，技能升级金币标签原有数字
        Prefab.Links["BagPanel.lab_detailother"] = "DetailPanel/btn_detail_lab";
        Prefab.Parts["HeroDetail_Equip"] = new[] { "HeroDetail_Equip" };
        Prefab.Parts["BagPanel"] = new[] { "SelectHeroPanel:SelectHeroPanel" };
        Prefab.Parts["FumoPanel"] = new[] { "SelectHeroPanel:FumoSelectHero" };
        for (int i = 0; i < 6; i++) Prefab.Links["FumoPanel.equipIconList" + i] = "equipList/equip" + (i + 1);   // 附魔按名字末位数取装备位置
        for (int i = 0; i < 4; i++) Prefab.Texts["HeroDetail_Skill.skill_money" + i] = "0";
        Prefab.Parts["HeroDetail_Text"] = new[] { "name:UILabel", "value:UILabel", "add:UILabel" };   // 属性行：名、值、附魔加成
        Prefab.Parts["HeroUp_Text"] = new[] { "old:UILabel", "new:UILabel", "add:UILabel", "name:UILabel" };   // 升级对比行：旧值、新值、加成、名
        // 信息界面的系统设置、换头像弹框带着各自的脚本；邮件箱的脚本在根物体上，邮件详情的按钮（领取/关闭）反向播放弹出动画
        Prefab.Parts["InfoPanel"] = new[] { "tips_system:InfoTips_System", "tips_changehead:InfoTips_ChangeHead" };
        Prefab.Setup["MailBox"] = go =>
        {
            MailDetailPanel d = go.AddComponent<MailPanel>().MailDetail.AddComponent<MailDetailPanel>();
            d.Back_Msg.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(d.Tween.PlayReverse));
        };
        // 地图：三张轮换的地图图片；标题、关卡星星、精英次数各在一个容器里（显隐的是容器）
        Prefab.Setup["MapPanel"] = go => { MapPanel m = go.GetComponent<MapPanel>(); m.tex_map = m.tex_map.Take(3).ToArray(); };
        Prefab.Setup["MapInfoPanel"] = go => go.GetComponent<MapInfoPanel>().btn_buycount.gameObject.SetActive(false);   // 买次数按钮只在精英次数用完时出现
        Prefab.Links["MapPanel.map_name"] = "title/map_name";
        Prefab.Links["MapInfoPanel.map_count"] = "count/map_count";
        foreach (string f in new[] { "btn_saodang", "btn_saodang10", "btn_saodang10_lab", "map_saodang" }) Prefab.Links["MapInfoPanel." + f] = "saodang/" + f;   // 扫荡一组（三星后显示）
        Prefab.Links["MapSaoDangItem.exp"] = "expRow/exp";                   // 扫荡每一战的经验、金币行（额外奖励里不显示）
        Prefab.Links["MapSaoDangItem.gold"] = "goldRow/gold";
        Prefab.Links["FightPanel.bgPic_"] = "fightBG";                      // 战斗背景（技能震屏、结算时留着的那张）
        for (int i = 0; i < Prefab.ArrayLength; i++) Prefab.Links["MapItem.mp_star" + i] = "stars/mp_star" + i;
        // 公会雇佣：“我的佣兵”里的三个派出栏，归队按钮在派出详情里
        Prefab.Setup["HirePanel"] = go => { HirePanel h = go.GetComponent<HirePanel>(); for (int i = 0; i < 3; i++) h.HireViewList.Add(h.MyHire.transform.Find("MyHireItem" + i).GetComponent<MyHireItem>()); };
        Prefab.Links["MyHireItem.Btn_Back"] = "ItemDetails/Btn_Back";
    }
}
