// Stand-in for the Spine runtime (not Spine): every animation lasts a set time on the frame clock (scaled by
// timeScale); a looping one starts again, another stops at its end.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public const float DefaultDuration = 1f;
        public string Name;
        public float Duration = DefaultDuration;
    }

    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        public Animation FindAnimation(string name)
        {
            Animation a;
            // Any name yields a one-second animation in this stub, while Spine's FindAnimation
            // returns null for a name the skeleton lacks.
            if (!animations.TryGetValue(name, out a)) animations[name] = a = new Animation { Name = name };
            return a;
        }
    }

    public class Skeleton
    {
        public float R = 1f, G = 1f, B = 1f, A = 1f;
        public SkeletonData Data = new SkeletonData();
    }

    public class TrackEntry
    {
        public Animation Animation;
        public bool Loop;
        public float Time;
    }

    public class AnimationState
    {
        internal Skeleton skeleton;
        public TrackEntry Current;
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // trackIndex is ignored, so a new animation always replaces the single track.
            Current = new TrackEntry { Animation = skeleton.Data.FindAnimation(animationName), Loop = loop };
            return Current;
        }
        internal void Update(float delta)
        {
            TrackEntry t = Current;
            if (t == null) return;
            t.Time += delta;
            if (t.Time >= t.Animation.Duration) t.Time = t.Loop ? t.Time - t.Animation.Duration : t.Animation.Duration;
        }
    }
}

public class SkeletonAnimation : MonoBehaviour
{
    public Spine.Skeleton skeleton = new Spine.Skeleton();
    public Spine.AnimationState state;
    public float timeScale = 1f;
    public SkeletonAnimation() { state = new Spine.AnimationState { skeleton = skeleton }; }
    void Update() { state.Update(Time.deltaTime * timeScale); }
}
