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

        // Unlike the Unity player, which runs frames continuously, this loop runs a frame only
        // when no command line arrives within one frame time, and commands run their own frames.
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
        PrefabContent.Register();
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
