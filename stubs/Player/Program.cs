// Stand-in for the Unity player (not Unity): builds the game's first scene in code ("UI Root/Camera" with
// GameCenter, the AudioManager), opens the login panel as GameCenter.ReloadGame does, runs frames and takes
// typed commands, one a line, from standard input:
//   ui | type PATH TEXT | click PATH | key NAME | open NAME | wait SECONDS | quit
// Options: --server IP[:PORT] (LoginPanel's server address; its own address is the default), --fps N.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Player
{
    static float frameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--server")
            {
                string[] addr = args[i + 1].Split(':');
                LoginPanel.serverIp_ = addr[0];
                if (addr.Length > 1) LoginPanel.serverPort_ = int.Parse(addr[1]);
            }
            else if (args[i] == "--fps") frameTime = 1f / float.Parse(args[i + 1]);
        }
        StartGame();

        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        while (!EngineHost.QuitRequested)
        {
            string line;
            if (lines.TryTake(out line, (int)(frameTime * 1000)))
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                try { Run(line); }
                catch (Exception e) { Console.WriteLine("error: " + e.Message); }
            }
            else if (lines.IsCompleted) break;
            else Frame();
        }
        GameCenter.instance_.Destroy();
        return 0;
    }

    // 第一个场景：UI Root/Camera 上挂 GameCenter，另有 AudioManager
    public static void StartGame()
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
        GameObject root = new GameObject("UI Root");
        GameObject camera = new GameObject("Camera");
        camera.transform.parent = root.transform;
        camera.AddComponent<Camera>();
        camera.AddComponent<UICamera>();
        camera.AddComponent<GameCenter>();
        GameObject audio = new GameObject("AudioManager");
        audio.AddComponent<AudioListener>();
        audio.AddComponent<AudioManager>();
        Frame();
        GameCenter.instance_.ReloadGame(null, 0, null);
        Frame();
    }

    static void Frame()
    {
        EngineHost.Frame(frameTime);
    }

    static void RunFor(float seconds)
    {
        for (float t = 0; t < seconds; t += frameTime)
        {
            Frame();
            Thread.Sleep((int)(frameTime * 1000));
        }
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) throw new Exception("no active object " + path);
        return go;
    }

    public static void Run(string line)
    {
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        switch (cmd)
        {
            case "ui":
                foreach (GameObject r in EngineHost.Roots()) if (r.activeSelf) Print(r.transform, 0);
                break;
            case "type":
                // 路径可含空格：取能找到物体的最长前缀，其余为文字
                for (int i = arg.Length; i > 0; i--)
                {
                    if (i < arg.Length && arg[i] != ' ') continue;
                    GameObject go = GameObject.Find(arg.Substring(0, i));
                    if (go == null) continue;
                    go.GetComponent<UIInput>().value = i < arg.Length ? arg.Substring(i + 1) : "";
                    Frame();
                    return;
                }
                throw new Exception("no active object " + arg);
            case "click":
                Click(Find(arg));
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                Frame();
                break;
            case "open":
                ResourceManager.GetPrefabInstance(GamePath.S_PATH_UI + arg, ResourceManager.GetDefaultParent(), 0, 0, arg);
                Frame();
                break;
            case "wait":
                RunFor(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "quit":
                EngineHost.QuitRequested = true;
                break;
            default:
                Console.WriteLine("commands: ui | type PATH TEXT | click PATH | key NAME | open NAME | wait SECONDS | quit");
                break;
        }
    }

    // 点击：按下、抬起、点击，如 NGUI 所发；按钮上的 CtrlEventAcceptor 收到 OnClick
    public static void Click(GameObject go)
    {
        if (go.GetComponents<CtrlEventAcceptor>().Length == 0)
        {
            go.AddComponent<CtrlEventAcceptor>();
            RunFor(0.35f);
        }
        go.SendMessage("OnPress", true);
        go.SendMessage("OnPress", false);
        go.SendMessage("OnClick");
        Frame();
    }

    static void Print(Transform t, int depth)
    {
        StringBuilder sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        UILabel label = t.gameObject.GetComponents<UILabel>().FirstOrDefault();
        UIInput input = t.gameObject.GetComponents<UIInput>().FirstOrDefault();
        UISprite sprite = t.gameObject.GetComponents<UISprite>().FirstOrDefault();
        if (label != null && label.text != "") sb.Append(" [label \"").Append(label.text).Append("\"]");
        if (input != null) sb.Append(" [input \"").Append(input.value).Append("\"]");
        if (sprite != null && sprite.spriteName != "") sb.Append(" [sprite ").Append(sprite.spriteName).Append(']');
        Console.WriteLine(sb);
        foreach (Transform c in t) if (c.gameObject.activeSelf) Print(c, depth + 1);
    }
}
