/*
 * Creates a hero's Spine prefab under a parent and drives its SkeletonAnimation: switching clips,
 * pausing and resuming. s_Speeds is keyed by the SkeletonAnimation found under the object and
 * carries the speed across calls. ChangeSpineAnimation records the speed, PauseSpineAnimation
 * keeps the last nonzero speed, and PlaySpineAnimation restores it or falls back to 1.
 */
using UnityEngine;
using System.Collections.Generic;

//Spine动画的创建与播放
public class SpineMgr
{
    //每个动画当前的播放速度，暂停后恢复用
    static Dictionary<SkeletonAnimation, float> s_Speeds = new Dictionary<SkeletonAnimation, float>();

    /// <summary> 在parent下创建英雄的Spine动画，isFlip为真时转向左边（怪物） </summary>
    public static GameObject AddSpine(Transform parent, uint heroId, bool isFlip = false)
    {
        string name = heroId.ToString();
        // The folder and the file are both named by the id. For example, id 9 loads S_PATH_SPINE +
        // "9/9_unit".
        GameObject go = ResourceManager.CreatePrefabToParent(GamePath.S_PATH_SPINE + name + "/" + name + "_unit", parent);
        if (go == null)
            return null;
        Transform unit = go.transform.Find("Unit");
        // Flipping turns the Unit child 180 degrees about Y. If that child is missing, the prefab
        // is still returned, unflipped.
        if (isFlip && unit != null)
        {
            unit.localRotation = Quaternion.Euler(0, 180, 0);
        }
        return go;
    }

    /// <summary> 切换动画，time大于0时调整速度使动画正好播放time秒 </summary>
    public static void ChangeSpineAnimation(GameObject go, string name, bool loop, float time = 0)
    {
        SkeletonAnimation sa = go == null ? null : go.GetComponentInChildren<SkeletonAnimation>();
        if (sa == null)
            return;
        float speed = 1.0f;
        Spine.Animation ani = sa.skeleton.Data.FindAnimation(name);
        // Stretches the clip to last time seconds: a Duration of 2 with time 0.5 gives speed 4. A
        // missing clip or a time of 0 plays at speed 1.
        if (time > 0 && ani != null && ani.Duration > 0)
        {
            speed = ani.Duration / time;
        }
        s_Speeds[sa] = speed;
        sa.timeScale = speed;
        sa.state.SetAnimation(0, name, loop);
    }

    //暂停
    public static void PauseSpineAnimation(GameObject go)
    {
        SkeletonAnimation sa = go == null ? null : go.GetComponentInChildren<SkeletonAnimation>();
        if (sa == null)
            return;
        // Skips saving when already paused, so a second pause can't overwrite the stored speed
        // with 0.
        if (sa.timeScale != 0)
        {
            s_Speeds[sa] = sa.timeScale;
        }
        sa.timeScale = 0;
    }

    //继续播放
    public static void PlaySpineAnimation(GameObject go)
    {
        SkeletonAnimation sa = go == null ? null : go.GetComponentInChildren<SkeletonAnimation>();
        if (sa == null)
            return;
        float speed;
        sa.timeScale = s_Speeds.TryGetValue(sa, out speed) ? speed : 1.0f;
    }

    /// <summary> 动画在自身坐标下的宽高（缩放为负时宽为负） </summary>
    public static Vector2 GetSpineSize(GameObject go)
    {
        Renderer r = go == null ? null : go.GetComponentInChildren<Renderer>();
        if (r == null)
            return Vector2.zero;
        // Bounds are in world space. Dividing by lossyScale removes parent scaling, and a zero
        // axis yields 0 instead of a division by zero.
        Vector3 size = r.bounds.size;
        Vector3 scale = go.transform.lossyScale;
        return new Vector2(scale.x == 0 ? 0 : size.x / scale.x, scale.y == 0 ? 0 : size.y / scale.y);
    }
}
