using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 测试用：每个测试从玩家入口重新搭起第一个场景
public static class Scene
{
    public static void Start()
    {
        GameCenter.instance_?.Destroy();
        EngineHost.Reset();
        ResourceManager.s_Instance.Clear();
        ResourceManager.s_Prefabs.Clear();
        Player.StartGame();
    }

    public static void Frames(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f) EngineHost.Frame(0.05f);
    }

    // 当前界面上所有标签文字
    public static string[] Labels()
    {
        return EngineHost.AllObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<UILabel>()).Select(l => l.text).ToArray();
    }
}
