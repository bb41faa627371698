/*
 * Shared test harness: it rebuilds the game from its entry point before each test, logs in against
 * an in-process GameServer, and pumps engine frames while waiting for conditions. Parallel test
 * runs are turned off for the assembly because every test works on the same static game state and
 * one shared server.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 测试用：每个测试从玩家入口重新搭起第一个场景
public static class Scene
{
    /// <summary>
    /// Created by the first Login and kept for all later tests, so an account keeps its server
    /// record across logins with the same name.
    /// </summary>
    static GameServer server;
    public static GameServer Server { get { return server; } }

    public static void Start()
    {
        // Tears down the previous GameCenter and clears engine objects, saved prefs and resource
        // caches before StartGame, so no state from the last test carries over.
        GameCenter.instance_?.Destroy();
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        ResourceManager.s_Instance.Clear();
        ResourceManager.s_Prefabs.Clear();
        Player.StartGame();
    }

    // 起服务器替身，从登录界面输入账号密码进入游戏，等到主界面出现
    public static void Login(string name, string password = "123")
    {
        Start();
        if (server == null)
        {
            server = new GameServer();
            // Port 0 lets the server take a free port, which is read back through Port.
            server.Start(0);
        }
        LoginPanel.serverIp_ = "127.0.0.1";
        LoginPanel.serverPort_ = server.Port;
        Player.Run("type UI Root/Camera/LoginPanel/userName_ " + name);
        Player.Run("type UI Root/Camera/LoginPanel/password_ " + password);
        Player.Run("click UI Root/Camera/LoginPanel/enterGame_");
        Assert.True(WaitFor(() => MainPanel.instance_ != null && GameObject.Find("UI Root/Camera/MainPanel") != null), "main panel");
        // The extra second lets login-time replies finish updating the main panel.
        Wait(1f);
    }

    // 跑帧（真实时间，让网络回包到达）直到条件成立
    public static bool WaitFor(System.Func<bool> done, float seconds = 5f)
    {
        // Each step is 0.05 s of engine time plus a 10 ms real sleep so socket replies can land.
        // For example, the default 5 s allows 100 checks, and done is tried once more at the end.
        for (float t = 0; t < seconds; t += 0.05f)
        {
            if (done()) return true;
            EngineHost.Frame(0.05f);
            System.Threading.Thread.Sleep(10);
        }
        return done();
    }

    public static void Wait(float seconds)
    {
        WaitFor(() => false, seconds);
    }

    public static void Frames(float seconds)
    {
        // Unlike WaitFor, this advances engine time without sleeping, so it suits work that needs
        // no network.
        for (float t = 0; t < seconds; t += 0.05f) EngineHost.Frame(0.05f);
    }

    // 当前界面上所有标签文字
    public static string[] Labels()
    {
        // Only objects active in the hierarchy count, so labels on hidden panels are left out.
        return EngineHost.AllObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<UILabel>()).Select(l => l.text).ToArray();
    }
}
