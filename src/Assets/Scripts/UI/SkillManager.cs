/*
 * Builds and tears down the battle visual effects for fighters: static methods place named frame
 * animations, prefabs and floating labels under a fighter's transform, mostly through
 * AnimationFrameManager, and chain later stages through callbacks. Timed effects give the SelfCall
 * component on the new object a delay, an id string and a callback, and the callback rebuilds the
 * object's name from that id to find, destroy or replace it. Counters such as curIce make each
 * timed instance's name unique, while most fixed-name effects return early when a child of that
 * name already exists. ListEffect and several TweenPosition lists are shared static state that
 * later stop, resume and cleanup calls search by name or by finished tween.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every member besides the empty constructor is static, so all instances share the same lists,
/// counters and flags.
/// </summary>
public class SkillManager
{
    public SkillManager()
    {
    }

    /// <summary>
    /// Effects that StopEffect, ContinueAllEffect, RemoveEffect and RemoveAllEffect act on.
    /// AddEffect adds entries after a name check; HurtingEffect adds its objects directly without
    /// one. Destroyed Unity objects compare equal to null, which is why every pass over this list
    /// tests for null.
    /// </summary>
    static List<GameObject> ListEffect = new List<GameObject>();

    /// <summary>
    /// Render queue start given to the panel of the PreBigSkill_b animation in
    /// PreBigSkillEffect(Transform).
    /// </summary>
    static int lowDepth  = 2999;
    static int highDepth = 3020;

    public static int STATE_YUN = 0;
    public static int STATE_ICE = 1;
    public static int STETE_NONE = 2;



    /// <summary>
    /// Appended to ICE to give each freeze a distinct id: the first call uses "ice0", the next
    /// "ice1", and so on.
    /// </summary>
    static int curIce = 0;
    static string ICE = "ice";
    /// <summary>
    /// Registers effect in ListEffect unless a live entry already has the same GameObject name, so
    /// a repeated prefab for the same fighter is kept only once.
    /// </summary>
    static void AddEffect(GameObject effect)
    {
        bool isSame = false;
        // First pass drops destroyed entries before the name comparison below reads .name.
        for (int i = 0; i < ListEffect.Count; i++)
        {
            if (ListEffect[i] == null)
            {
                ListEffect.Remove(ListEffect[i]);
            }
        }
        foreach (GameObject go in ListEffect)
        {
            // The comparison loop still tolerates null entries rather than assuming the pruning
            // pass removed them all.
            if (go == null)
            {
                continue;
            }
            // Matching is by name alone: if a newer object has the same name as a listed one, the
            // newer object is not added and later list operations reach only the older one.
            if(go.name == effect.name)
            {
                isSame = true;
                break;
            }
        }

        if (!isSame)
        {
            ListEffect.Add(effect);
        }
    }

    /// <summary>
    /// Pauses one listed effect chosen by hero: Yadianna maps to "yadianna_dazhao", Kula to
    /// "kula_dazhao", and every other id to "Hurting". The match uses Contains, so "Hurting" finds
    /// HurtingEffect objects such as "Hurting0" or "Hurting12".
    /// </summary>
    public static void StopEffect(uint heroid)
    {
        string effectName = string.Empty;
        if (heroid == (uint)HeroId.Yadianna)
        {
            effectName = "yadianna_dazhao";
        }
        else if (heroid == (uint)HeroId.Kula)
        {
            effectName = "kula_dazhao";
        }
        else
        {
            effectName = "Hurting";
        }

        for (int i = 0; i < ListEffect.Count; i++)
        {
            if (ListEffect[i] == null)
            {
                continue;
            }
            if (ListEffect[i].name.Contains(effectName))
            {
                // Prefab effects carrying UnityAnimationScript pause through it; otherwise the
                // frame animation component is disabled, which ContinueAllEffect turns back on.
                UnityAnimationScript ua = ListEffect[i].GetComponent<UnityAnimationScript>();
                if (ua != null)
                {
                    ua.StopAnimation();
                }
                else
                {
                    // On this branch the object must have a UISpriteAnimation, since the result is
                    // used without a null check.
                    UISpriteAnimation script = ListEffect[i].GetComponent<UISpriteAnimation>();
                    script.enabled = false;
                }
                // Only the first match in list order is paused; with "Hurting0" and "Hurting1"
                // both listed, "Hurting1" keeps playing.
                break;
            }
        }
    }

    /// <summary>
    /// Resumes every live entry in ListEffect, whether or not StopEffect paused it. Entries with
    /// UnityAnimationScript continue through it, entries with only UISpriteAnimation are
    /// re-enabled, and entries with neither are left unchanged.
    /// </summary>
    public static void ContinueAllEffect()
    {
        for (int i = 0; i < ListEffect.Count; i++)
        {
            if (ListEffect[i] == null)
            {
                continue;
            }
            UnityAnimationScript ua = ListEffect[i].GetComponent<UnityAnimationScript>();
            if (ua == null)
            {
                UISpriteAnimation script = ListEffect[i].GetComponent<UISpriteAnimation>();
                if (script != null)
                {
                    script.enabled = true;
                }
            }
            else
            {
                ua.ContinueAnimation();
            }
        }
    }

    /// <summary>
    /// Removes the first live entry whose name equals name exactly, unlike StopEffect's substring
    /// match. If it has SelfDestroy, a destroy time of 0 is set before the entry is dropped from
    /// the list. Destroyed entries met on the way are pruned.
    /// </summary>
    static void RemoveEffect(string name)
    {
        for (int i = 0; i < ListEffect.Count; i++)
        {
            if (ListEffect[i] == null)
            {
                ListEffect.Remove(ListEffect[i]);
            }
            else if (ListEffect[i].name == name)
            {
                // Objects without SelfDestroy are only taken off the list; their GameObject is
                // left in the scene.
                SelfDestroy script = ListEffect[i].GetComponent<SelfDestroy>();
                if (script != null)
                {
                    script.SetDestroyTime(0f);
                }
                ListEffect.Remove(ListEffect[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Clears a fighter's ongoing effects. Yadianna and Kula entries are removed from ListEffect by
    /// name (Kula also removes "kula_c"). For any other hero the fighter's children are walked:
    /// freeze children are resolved at once, other frame animations are destroyed by their own
    /// name, and remaining children are kept.
    /// </summary>
    public static void RemoveHeroEffect(FighterInfo hero)
    {
        if (hero.heroId_ == (uint)HeroId.Yadianna)
        {
            RemoveEffect("yadianna_dazhao");
        }
        else if (hero.heroId_ == (uint)HeroId.Kula)
        {
            RemoveEffect("kula_dazhao");
            RemoveEffect("kula_c");
        }
        else
        {
            foreach (Transform child in hero.ctrl_.transform)
            {
                if (child.name.Contains("Ice"))
                {
                    // Re-arms the freeze with a delay of 0 and its stored effectID, so Ice_next
                    // runs as soon as SelfCall fires. Ice_next then plays the break stage and
                    // restores the white tint.
                    SelfCall ss = child.GetComponent<SelfCall>();
                    ss.SetCallTime(0, ss.effectID, Ice_next);
                }
                else if(child.GetComponent<UISpriteAnimation>() != null)
                {
                    AnimationFrameManager.DestroyAnimation(child.name);
                }        
            }
        }
    }

    /// <summary>
    /// Requests immediate destruction of every live listed object that has SelfDestroy, then
    /// empties the list. After this call AddEffect and HurtingEffect start from an empty list.
    /// </summary>
    public static void RemoveAllEffect()
    {
        for (int i = 0; i < ListEffect.Count; i++)
        {
            if (ListEffect[i] == null)
            {
                continue;
            }
            SelfDestroy script = ListEffect[i].GetComponent<SelfDestroy>();
            if (script != null)
            {
                script.SetDestroyTime(0f);
            }
        }
        ListEffect.Clear();
    }


    /// <summary>
    /// Exact-name lookup in ListEffect; an empty list returns false.
    /// </summary>
    static bool IsInEffectList(string name)
    {
        bool ret = false;
        foreach (GameObject go in ListEffect)
        {
            if (go.name == name)
            {
                ret = true;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// First stage of a freeze. For curIce 3 the id is "ice3" and the sprite is named "Ice_aice3".
    /// The sprite is placed at (-width/5, height/3) of the spine size, sized to twice that size,
    /// and played once. SelfCall calls Ice_next with "ice3" after time seconds, and the fighter is
    /// tinted toward (0, 0.6, 1) meanwhile.
    /// </summary>
    public static void IceEffect(Transform parent, float time)
    {
        string path = "other/Ice_a";
        string name = ICE + curIce;
        Vector2 heroSize = SpineMgr.GetSpineSize(parent.gameObject);
        // CreateAnimationSprite and Play must receive the same name string, because later lookups
        // and destroys address the animation only by that name.
        GameObject animation = AnimationFrameManager.CreateAnimationSprite("Ice_a" + name, path, parent, -heroSize.x / 5, heroSize.y / 3, 1f, 30);
        // Mathf.Abs keeps the dimensions positive if the reported size has a negative component; a
        // size of (-80, 120) gives a 160 x 240 sprite.
        animation.GetComponent<UISprite>().SetDimensions((int)(Mathf.Abs(heroSize.x) * 2), (int)(Mathf.Abs(heroSize.y) * 2));
        AnimationFrameManager.Play("Ice_a" + name, AnimationFrameManager.ANITYPE_NOLOOPSHOW, 15);
        animation.GetComponent<SelfCall>().SetCallTime(time, name, Ice_next);
        // Increment after scheduling so the id already handed to SelfCall matches the name just
        // created.
        curIce++;
        // A time of 0 selects the instant setSpineColor path in ChangeColorEffect.
        ChangeColorEffect(parent, new Vector3(0, 0.6f, 1), 0f); 
    }
    /// <summary>
    /// Second stage of a freeze, called by SelfCall with the id from IceEffect or from
    /// RemoveHeroEffect. It returns quietly if "Ice_a"+id no longer exists, so a freeze that was
    /// already resolved does nothing.
    /// </summary>
    static void Ice_next(string id)
    {
        GameObject target = AnimationFrameManager.GetAnimationFrame("Ice_a" + id);
        if (target == null)
            return;
        // The parent is read before DestroyAnimation because the break sprite and the colour reset
        // both need the fighter transform, and the Ice_a object is destroyed next.
        Transform p = target.transform.parent;
        AnimationFrameManager.DestroyAnimation("Ice_a" + id);


        Vector2 heroSize = SpineMgr.GetSpineSize(p.gameObject);
        string path = "other/Ice_b";
        // The break sprite uses a fixed offset of (-10, 30), not the size-based offset of the
        // first stage, but the same doubled dimensions.
        GameObject animation = AnimationFrameManager.CreateAnimationSprite("Ice_b" + id, path, p, -10, 30, 1f, 30);
        animation.GetComponent<UISprite>().SetDimensions((int)(Mathf.Abs(heroSize.x) * 2), (int)(Mathf.Abs(heroSize.y) * 2));
        AnimationFrameManager.Play("Ice_b" + id, AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
        // Restores the neutral white tint set back from the freeze colour.
        ChangeColorEffect(p, new Vector3(1, 1, 1), 0f);       
    }

    
    static int curYun = 0;
    static string YUN = "yun";
    /// <summary>
    /// Looping marker placed at the top of the fighter (y = spine height). For curYun 0 the sprite
    /// is "yun_ayun0", and Yun_next receives "yun0" after time seconds and destroys it.
    /// </summary>
    public static void YunEffect(Transform parent, float time)
    {
        string path = "other/yun_a";
        string name = YUN + curYun;
        Vector2 heroSize = SpineMgr.GetSpineSize(parent.gameObject);
        GameObject animation = AnimationFrameManager.CreateAnimationSprite("yun_a" + name, path, parent, 0, heroSize.y, 1f, 30);
        AnimationFrameManager.Play("yun_a" + name, AnimationFrameManager.ANITYPE_LOOP, 15);
        animation.GetComponent<SelfCall>().SetCallTime(time, name, Yun_next);
        curYun++;
    }
    /// <summary>
    /// Rebuilds the sprite name from the id; the prefix must stay equal to the one used in
    /// YunEffect.
    /// </summary>
    static void Yun_next(string id)
    {
        AnimationFrameManager.DestroyAnimation("yun_a" + id);
    }



    static int curSilence = 0;
    static string SILENCE = "silence";
    /// <summary>
    /// Same pattern as YunEffect with the "cenmo_a" animation and the "silence" counter: curSilence
    /// 2 creates "cenmo_asilence2", which Slience_next destroys after time seconds.
    /// </summary>
    public static void SilenceEffect(Transform parent, float time)
    {
        string path = "other/cenmo_a";
        string name = SILENCE + curSilence;
        Vector2 heroSize = SpineMgr.GetSpineSize(parent.gameObject);
        GameObject animation = AnimationFrameManager.CreateAnimationSprite("cenmo_a" + name, path, parent, 0, heroSize.y, 1f, 30);
        AnimationFrameManager.Play("cenmo_a" + name, AnimationFrameManager.ANITYPE_LOOP, 15);
        animation.GetComponent<SelfCall>().SetCallTime(time, name, Slience_next); 
        curSilence++;
    }     
    /// <summary>
    /// Prefix "cenmo_a" must match SilenceEffect or the destroy misses.
    /// </summary>
    static void Slience_next(string id)
    {
        AnimationFrameManager.DestroyAnimation("cenmo_a"+id);
    }



    static int curWuliMainyi = 0;
    static string WULIMIANYI = "WuliMianyi";    
    /// <summary>
    /// Unlike Yun and Silence, the sprite name is the id itself ("WuliMianyi0", "WuliMianyi1",
    /// ...), so the callback destroys the id with no prefix.
    /// </summary>
    public static void WuliMianyi(Transform parent, float time)
    {
        string path = "other/WuliMianyi";
        string name = WULIMIANYI + curWuliMainyi;
        Vector2 heroSize = SpineMgr.GetSpineSize(parent.gameObject);
        GameObject animation = AnimationFrameManager.CreateAnimationSprite(name, path, parent, 0, heroSize.y, 1f, 30);
        AnimationFrameManager.Play(name, AnimationFrameManager.ANITYPE_LOOP, 15);
        animation.GetComponent<SelfCall>().SetCallTime(time, name, Wulimianyi_next); 
        curWuliMainyi++;
    }
    /// <summary>
    /// The id is the full animation name, not a suffix.
    /// </summary>
    static void Wulimianyi_next(string id)
    {
        AnimationFrameManager.DestroyAnimation(id);
    }

   

    static int curMofaMainyi = 0;
    static string MOFAMIANYI = "MofaMianyi";
    /// <summary>
    /// Same naming as WuliMianyi: the sprite name "MofaMianyi"+counter is passed as the callback id
    /// and destroyed as is.
    /// </summary>
    public static void MofaMianyi(Transform parent, float time)
    {
        string path = "other/MofaMianyi";
        string name = MOFAMIANYI + curMofaMainyi;
        Vector2 heroSize = SpineMgr.GetSpineSize(parent.gameObject);
        GameObject animation = AnimationFrameManager.CreateAnimationSprite(name, path, parent, 0, heroSize.y, 1f, 30);
        AnimationFrameManager.Play(name, AnimationFrameManager.ANITYPE_LOOP, 15);
        animation.GetComponent<SelfCall>().SetCallTime(time, name, MofaMianyi_next);
        curMofaMainyi++;
    }
    static void MofaMianyi_next(string id)
    {
        AnimationFrameManager.DestroyAnimation(id);
    }


    static int curHurting = 0;
    static string HURTING = "Hurting";
    /// <summary>
    /// Looping hurt animation at the fighter origin, played at speed 20 and named
    /// "Hurting"+counter. It is added straight to ListEffect, so StopEffect's "Hurting" match and
    /// the resume and clear calls can reach it. Hurting_next destroys it after time seconds.
    /// </summary>
    public static void HurtingEffect(Transform parent, float time)
    {
        string path = "aken/aken_hurtting";
        string name = HURTING + curHurting;
        Vector2 heroSize = SpineMgr.GetSpineSize(parent.gameObject);
        GameObject animation = AnimationFrameManager.CreateAnimationSprite(name, path, parent, 0, 0, 1f, 30);
        AnimationFrameManager.Play(name, AnimationFrameManager.ANITYPE_LOOP, 20);
        animation.GetComponent<SelfCall>().SetCallTime(time, name, Hurting_next); 
        curHurting++;
        ListEffect.Add(animation);
    }
    static void Hurting_next(string id)
    {
        // The id is the full name; the object may still sit in ListEffect afterwards, and the list
        // passes skip it once it reads as null.
        AnimationFrameManager.DestroyAnimation(id);
    }



    static int curPojia = 0;
    static string POJIA = "Pojia";
    /// <summary>
    /// Plays the Pojia animation once above the fighter, then shows the debuff popup. The popup
    /// index is the last character of the parent's name: "hero3" gives 3 with isHero true. A
    /// non-digit last character makes int.Parse throw FormatException, and an empty name makes
    /// Substring throw.
    /// </summary>
    public static void PojiaEffect(Transform parent)
    {
        string path = "other/Pojia";
        string name = POJIA + curPojia;
        Vector2 heroSize = SpineMgr.GetSpineSize(parent.gameObject);
        GameObject animation = AnimationFrameManager.CreateAnimationSprite(name, path, parent, 0, heroSize.y, 1f, 30);
        AnimationFrameManager.Play(name, AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 20);
        curPojia++;

        bool isHero = (parent.name.Contains("hero"));
        DebuffShow(parent, int.Parse(parent.name.Substring(parent.name.Length-1)), 0, isHero == true);

    }




    /// <summary>
    /// Shows the two pre-big-skill animations on target unless either is already present, so
    /// repeated calls during one charge do not stack. Stage a sits at half height; stage b sits at
    /// the origin, and its UIPanel is given render queue lowDepth.
    /// </summary>
    static void PreBigSkillEffect(Transform target)
    {
        if (target.Find("PreBigSkill_a") != null || target.Find("PreBigSkill_b") != null)
        {
            return;
        }
        string path = "other/PreBigSkill_a";
        Vector2 heroSize = SpineMgr.GetSpineSize(target.gameObject);
        AnimationFrameManager.CreateAnimationSprite("PreBigSkill_a", path, target, 0, heroSize.y / 2, 1f, 30);
        AnimationFrameManager.Play("PreBigSkill_a", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);

        path = "other/PreBigSkill_b";
        heroSize = SpineMgr.GetSpineSize(target.gameObject);
        GameObject animation = AnimationFrameManager.CreateAnimationSprite("PreBigSkill_b", path, target, 0, 0, 1f, 30);
        AnimationFrameManager.Play("PreBigSkill_b", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
        // The PreBigSkill_b prefab must carry a UIPanel, since the component is used without a
        // null check.
        animation.GetComponent<UIPanel>().startingRenderQueue = lowDepth;
    }


    /// <summary>
    /// Tints the fighter's spine through the SpineColor on its "Unit" child, always starting from
    /// white (1,1,1). A non-zero time uses the timed variant; 0 applies the colour at once. A
    /// target without "Unit" or without SpineColor throws.
    /// </summary>
    public static void ChangeColorEffect(Transform target, Vector3 color, float time = 0f)
    {
        SpineColor sc = target.Find("Unit").GetComponent<SpineColor>();
        if (time != 0)
        {
            sc.setSpineColor_time(new Vector3(1, 1, 1), color, time);
        }
        else
        {
            sc.setSpineColor(new Vector3(1, 1, 1), color);
        }
    }

    /// <summary>
    /// Shared scale and offset for all three powerMax stages; the offsets of 0 centre them on the
    /// parent.
    /// </summary>
    static float MaxNengliangscale = 1.3f;
    static int MaxNengliangX = 0;
    static int MaxNengliangY = 0;
    /// <summary>
    /// Starts the full-power indicator for slot idx unless powerMax_a or powerMax_b+idx already
    /// exists. Stage a plays once, and its SelfCall keeps idx as a string so MaxNengliangShow_next
    /// can read it back.
    /// </summary>
    public static void MaxNengliangShow(Transform parent, int idx)
    {
        if (parent.Find("powerMax_a") != null || parent.Find("powerMax_b" + idx) != null)
        {
            return;
        }
        string path = "other/powerMax_a";
        GameObject animation = AnimationFrameManager.CreateAnimationSprite("powerMax_a", path, parent, MaxNengliangX, MaxNengliangY, MaxNengliangscale, 30);
        AnimationFrameManager.Play("powerMax_a", AnimationFrameManager.ANITYPE_NOLOOPCALL, 15, MaxNengliangShow_next);
        animation.GetComponent<SelfCall>().SaveAnimationID(idx.ToString());

        // The first-fight help is anchored to parent.parent and parent; MaxNengliangShow_end
        // cancels it.
        FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTFIGHT, parent.parent, parent);
    }
    /// <summary>
    /// Callback after powerMax_a ends; target is the transform the animation was created under. It
    /// reads idx back from powerMax_a's SelfCall (for example "2") and loops "powerMax_b2" until
    /// MaxNengliangShow_end.
    /// </summary>
    static void MaxNengliangShow_next(Transform target)
    {
        int idx = int.Parse(target.Find("powerMax_a").GetComponent<SelfCall>().effectID);
        string path = "other/powerMax_b";
        AnimationFrameManager.CreateAnimationSprite("powerMax_b" + idx, path, target, MaxNengliangX, MaxNengliangY, MaxNengliangscale, 30);
        AnimationFrameManager.Play("powerMax_b" + idx, AnimationFrameManager.ANITYPE_LOOP, 15);
    }

    /// <summary>
    /// Only acts while powerMax_b+idx exists: destroys it, plays powerMax_c once and cancels the
    /// current help. A second call for the same idx returns early.
    /// </summary>
    public static void MaxNengliangShow_end(Transform target, int idx)
    {
        if (target.Find("powerMax_b" + idx) == null)
        {
            return;
        }
        AnimationFrameManager.DestroyAnimation("powerMax_b" + idx);

        string path = "other/powerMax_c";
        AnimationFrameManager.CreateAnimationSprite("powerMax_c", path, target, MaxNengliangX, MaxNengliangY, MaxNengliangscale, 30);
        AnimationFrameManager.Play("powerMax_c", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);

        FirstHelpManager.CancelcurFirstHelp();
    }

    /// <summary>
    /// Shows the floating debuff label "fight_debuff"+idx above target. If the child already
    /// exists, its position and alpha tweens restart from the beginning instead of creating a
    /// second label; otherwise the prefab is created at spine height under that name.
    /// </summary>
    public static void DebuffShow(Transform target, int idx, byte state, bool isHero)
    {
        string debuff = "fight_debuff" + idx;
        Transform debuffT = target.Find(debuff);
        if (debuffT != null)
        {
            UISprite image = debuffT.GetComponent<UISprite>();

            TweenPosition script3 = debuffT.GetComponent<TweenPosition>();
            // ResetToBeginning before PlayForward makes a repeat hit replay the whole rise and
            // fade.
            script3.ResetToBeginning();
            script3.PlayForward();
            TweenAlpha script4 = debuffT.GetComponent<TweenAlpha>();
            script4.ResetToBeginning();
            script4.PlayForward();

            return;
        }
        string prefabpath = GamePath.S_PATH_UI + "fight_debuff";
        Vector2 heroSize = SpineMgr.GetSpineSize(target.gameObject);
        GameObject series = ResourceManager.CreatePrefabToParent(prefabpath, target, 0f, heroSize.y, debuff);

        TweenPosition script = series.GetComponent<TweenPosition>();
        // The rise covers 70 units from the spawn point: from (x, y) to (x, y + 70), and the
        // two-argument Vector3 sets z to 0.
        script.from = series.transform.localPosition;
        script.to = new Vector3(script.from.x, script.from.y + 70);
        script.PlayForward();
        TweenAlpha script2 = series.GetComponent<TweenAlpha>();
        script2.PlayForward();
    }

    /// <summary>
    /// Shows "+damage" in solid green on the fighter's reusable "AddLabel" child. The tweens
    /// restart on every call, so quick repeats restart the same label instead of stacking copies.
    /// </summary>
    public static void AddNumShow(uint damage, FighterInfo hero)
    {
        Transform tran = hero.ctrl_.transform.FindChild("AddLabel");
        tran.gameObject.SetActive(true);
        UILabel label = tran.GetComponent<UILabel>();
        label.text = "+" + damage.ToString();
        label.gradientTop = Color.green;
        label.gradientBottom = Color.green;
        TweenPosition script = tran.GetComponent<TweenPosition>();
        script.ResetToBeginning();
        script.PlayForward();
        TweenColor script2 = tran.GetComponent<TweenColor>();
        script2.ResetToBeginning();
        script2.PlayForward();
    }

    /// <summary>
    /// Public one-shot flag: the next HurtNumShow call uses the larger font and prefixed text, then
    /// clears it.
    /// </summary>
    public static bool isBaoji = false;
    /// <summary>
    /// Shows "-damage" on the reusable "HurtLabel" child. The gradient depends on the side: S_SELF
    /// fighters get red shades, and all other types get yellow to pale yellow.
    /// </summary>
    public static void HurtNumShow(uint damage, byte hurttype, FighterInfo hero)
    {
        Transform tran = hero.ctrl_.transform.FindChild("HurtLabel");
        tran.gameObject.SetActive(true);
        UILabel label = tran.GetComponent<UILabel>();

        if (hero.type_ == FighterType.S_SELF)
        {
            label.gradientTop = new Color(234f / 255, 64f / 255, 64f / 255);
            label.gradientBottom = Color.red;

        }
        else
        {
            label.gradientTop = new Color(1, 195f / 255, 0);
            label.gradientBottom = new Color(250f / 255, 1, 200f / 255);
        }

        // The flag is cleared as soon as it is read, so only one label uses the bigger style;
        // damage 150 with the flag set shows the prefixed text followed by 150 at size 25.
        if (isBaoji)
        {
            label.fontSize = 25;
            isBaoji = false;
            label.text = "-暴击" + damage.ToString();
        }
        else
        {
            label.fontSize = 23;
            label.text = "-" + damage.ToString();
        }

        TweenPosition script = tran.GetComponent<TweenPosition>();
        script.ResetToBeginning();
        script.PlayForward();
        TweenColor script2 = tran.GetComponent<TweenColor>();
        script2.ResetToBeginning();
        script2.PlayForward();

    }

    /// <summary>
    /// Shows power gained on the "NengliangLabel" child. A value exactly equal to
    /// FightConst.S_KILLADDNENGLIANG shows the fixed kill-reward text; any other value shows "+"
    /// and the number.
    /// </summary>
    public static void PowerNumShow(float power, FighterInfo hero)
    {
        Transform tran = hero.ctrl_.transform.FindChild("NengliangLabel");
        tran.gameObject.SetActive(true);
        UILabel label = tran.GetComponent<UILabel>();
        if (power == FightConst.S_KILLADDNENGLIANG)
        {
            label.text = "击杀奖励\r\n+300能量";
        }
        else
        {
            label.text = "+" + power.ToString();
        }
        TweenPosition script = tran.GetComponent<TweenPosition>();
        script.ResetToBeginning();
        script.PlayForward();
        TweenColor script2 = tran.GetComponent<TweenColor>();
        // The colour tween fades the label from alpha 1 to 0 in a fixed colour per side: blue
        // (57,107,227) for S_SELF, red (227,35,35) for the others.
        if (hero.type_ == FighterType.S_SELF)
        {
            script2.from = new Color(57f / 255, 107f / 255, 227f / 255, 1f);
            script2.to = new Color(57f / 255, 107f / 255, 227f / 255, 0f);
        }
        else
        {
            script2.from = new Color(227f / 255, 35f / 255, 35f / 255, 1f);
            script2.to = new Color(227f / 255, 35f / 255, 35f / 255, 0f);
        }
        script2.ResetToBeginning();
        script2.PlayForward();
        
    }

    /// <summary>
    /// Plays the hit animation on target's "HurtAni" child, taking the frames from the attacker's
    /// shoujiPath. It returns while HurtAni is active, so overlapping hits do not restart it.
    /// </summary>
    public static void HurtEffect(FighterInfo target, FighterInfo from)
    {
        Transform script = target.ctrl_.transform.FindChild("HurtAni");
        if (script.gameObject.activeSelf)
        {
            return;
        }

        
        CHeroInfo fromHi = DataManager.GetHeroInfo(from.heroId_);
        string path = fromHi.shoujiPath;
        UISprite sprite = script.gameObject.GetComponent<UISprite>();

        if (target.type_ == FighterType.S_MONSTER)
        {
            // A quaternion with only y non-zero and w zero is a half turn about the y axis,
            // mirroring the sprite for monsters; the same form is used throughout this class.
            script.gameObject.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
        }

        UIAtlas ui = ResourceManager.GetFrameAnimationAltas(path);
        // The atlas is swapped only when its name differs, which leaves the current frame alone
        // when the same attacker hits again; on a swap the first sprite of the new atlas is shown.
        if(sprite.atlas.name != ui.name)
        {
            sprite.atlas = ui;
            sprite.spriteName = ui.spriteList[0].name.ToString();
        }
       
        UISpriteAnimation uis = script.gameObject.GetComponent<UISpriteAnimation>();
        if (script.gameObject.activeSelf)
        {
            return;
        }
        // Configured as a single play that starts on activation, then activated to begin.
        uis.loop = false;
        uis.PlayOnceActive = true;
        uis.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets a projectile sprite to the zidanPath atlas of target's hero. An empty path or an atlas
    /// with the same name leaves prefab unchanged; otherwise it shows the atlas's first sprite at
    /// pixel-perfect size.
    /// </summary>
    public static void ShoottingEffect(UISprite prefab,FighterInfo target)
    {   
        CHeroInfo thi = DataManager.GetHeroInfo(target.heroId_);
        string path = thi.zidanPath;
        if (path == string.Empty)
        {
            return;
        }

        UIAtlas ui = ResourceManager.GetFrameAnimationAltas(path);
        if (prefab.atlas.name == ui.name)
        {
            return;
        }
        prefab.atlas = ui;
        prefab.spriteName = ui.spriteList[0].name.ToString();
        prefab.MakePixelPerfect();
    }

    /// <summary>
    /// Plays the hero's ptQianyaoPath animation once on the fighter at ptQianyaoPos, scale 1.5, at
    /// speed ptQianyaoSudu truncated to int. Heroes without that path get nothing.
    /// </summary>
    static public void PreShootEffect(FighterInfo target)
    {
        CHeroInfo thi = DataManager.GetHeroInfo(target.heroId_);
        string path = thi.ptQianyaoPath;
        if (path == string.Empty)
        {
            return;
        }
        float posX = thi.ptQianyaoPos[0];
        if (target.type_ == FighterType.S_MONSTER)
        {
            // Monsters mirror the x offset and shift it 10 more to the left: ptQianyaoPos[0] = 40
            // gives -50.
            posX = -posX - 10;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("preShoot", path, target.ctrl_.transform, posX, thi.ptQianyaoPos[1], 1.5f, 30);
        if(target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localEulerAngles = new Vector3(0, 180, 0);            
        }
        AnimationFrameManager.Play("preShoot", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, (int)thi.ptQianyaoSudu);
    }
    /// <summary>
    /// Same as PreShootEffect but with the ptHouyao path and position and a fixed speed of 10; the
    /// monster x offset is mirrored the same way.
    /// </summary>
    static public void AffterPreShootEffect(FighterInfo target)
    {
        CHeroInfo thi = DataManager.GetHeroInfo(target.heroId_);
        string path = thi.ptHouyaoPath;
        if (path == string.Empty)
        {
            return;
        }
        float posX = thi.ptHouyaoPos[0];
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX - 10;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("afterShoot", path, target.ctrl_.transform, posX, thi.ptHouyaoPos[1], 1.5f, 30);
        if(target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localEulerAngles = new Vector3(0, 180, 0);            
        }
        AnimationFrameManager.Play("afterShoot", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 10);
    }

    #region ---------- Heroskill ----------

    static float maxScale = 1.5f;
    /// <summary>
    /// Starts the big-skill wind-up: a non-monster fighter is added to the fight's
    /// needStopFighters_ list, the two PreBigSkill animations play, and PreBaoBigSkill places the
    /// zhuiquanzong_aa stage at half the spine height.
    /// </summary>
    static public void PreBigSkillEffect(FighterInfo target, float posX = 0, float posY = 0)
    {
        if (target.type_ != FighterType.S_MONSTER)
        {
            FightPanel.instance_.fight_.needStopFighters_.Add(target);
        }
        PreBigSkillEffect(target.ctrl_.transform);
        Vector2 heroSize = SpineMgr.GetSpineSize(target.ctrl_);
        PreBaoBigSkill(target, new Vector3(0, heroSize.y / 2));
    }

    /// <summary>
    /// Selects the wind-up from the last character of indexName_: a name ending in "3" that equals
    /// SkillId.Skill3 runs PreSkill3Effect. A non-digit last character makes int.Parse throw, and a
    /// value matching none of the three ids does nothing.
    /// </summary>
    public static void PreSkillEffect(FighterInfo target, SkillInfo si)
    {
        int lastChar = int.Parse(si.indexName_.Substring(si.indexName_.Length-1, 1));
        if (lastChar == (int)SkillId.Skill2)
        {
            PreSkill2Effect(target);
        }
        else if (lastChar == (int)SkillId.Skill3)
        {
            PreSkill3Effect(target);
        }
        else if (lastChar == (int)SkillId.Skill4)
        {
            PreSkill4Effect(target);
        }
    }

    static void PreSkill2Effect(FighterInfo target)
    {
    }

    /// <summary>
    /// Only Kula has a Skill3 wind-up: the kula_a animation with the blue tint used for non-big
    /// skills.
    /// </summary>
    static void PreSkill3Effect(FighterInfo target)
    {
        if (target.heroId_ == (uint)HeroId.Kula)
        {
            PreKulaBigSkill(target,false);
        }
    }
    static void PreSkill4Effect(FighterInfo target)
    {

    }
    /// <summary>
    /// Distance between consecutive bashen_ab segments, and the unit that divides the gap between
    /// fighters into a segment count.
    /// </summary>
    const int BigSkillLengthX = 55;

    //chenguohan
    static public void chenguohan2Skill(FighterInfo target)
    {
        // Fixed-name effect: it returns while a chenguohan_b child exists, so repeat calls during
        // one play are ignored. The 75 x offset is mirrored for monsters.
        if (target.ctrl_.transform.Find("chenguohan_b") != null)
        {
            return;
        }
        string path = "chenguohan/chenguohan_b";
        int posX = 75;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("chenguohan_b", path, target.ctrl_.transform, posX, 0, 1.5f, 30);
        AnimationFrameManager.Play("chenguohan_b", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
    } 
    
    //dramer
    static public void damenBigSkill(FighterInfo target)
    {
        // No duplicate check and no mirroring: each call adds damen_a at (0, 54) on the fighter.
        string path = "damen/damen_a";
        AnimationFrameManager.CreateAnimationSprite("damen_a", path, target.ctrl_.transform, 0, 54, 1.5f, 30);
        AnimationFrameManager.Play("damen_a", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
    }
    static public void damen2Skill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("damen_b") != null)
        {
            return;
        }
        string path = "damen/damen_b";
        int posX = 0;
        if (target.type_ == FighterType.S_MONSTER)
        {
            // posX is 0, so mirroring leaves it unchanged; the effect is centred at any facing.
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("damen_b", path, target.ctrl_.transform, posX, 66, 2f, 30);
        AnimationFrameManager.Play("damen_b", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
    }


    //bashen
    static void PreBashenBigSkill(FighterInfo target)
    {
        // Always centred, since posX is 0; only the rotation changes for monsters.
        string path = "bashen/bashen_aa";
        int posX = 0;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("bashen_aa", path, target.ctrl_.transform, posX, 45, 1.5f, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("bashen_aa", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 25);
    }

    /// <summary>
    /// Starts a chain of bashen_ab segments from the attacker toward target. count is the
    /// horizontal gap divided by 55: fighters at x = -200 and x = 100 give 300 / 55 = 5. The first
    /// segment sits 175 ahead (55 + 120) at scale 4. The count is saved on its SelfCall, and
    /// bashenBigSkill_next runs when it ends.
    /// </summary>
    static public void bashenBigSkill(FighterInfo from, FighterInfo target)
    {
        string path = "bashen/bashen_ab";
        int posX = BigSkillLengthX + 120;
        int length = (int)Mathf.Abs(from.ctrl_.transform.localPosition.x - target.ctrl_.transform.localPosition.x);
        int count = length / BigSkillLengthX;
        if (from.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;            
        }

        GameObject go = AnimationFrameManager.CreateAnimationSprite("bashen_ab", path, from.ctrl_.transform, posX, -30, 4, 30, AnimationFrameManager.ANIWAY_DOWN);
        if (from.type_ == FighterType.S_MONSTER)
        {
            go.transform.localEulerAngles = new Vector3(0, 180);
        }
        AnimationFrameManager.Play("bashen_ab", AnimationFrameManager.ANITYPE_NOLOOPCALL, 15, bashenBigSkill_next);
        go.GetComponent<SelfCall>().SaveAnimationID(count.ToString());
    }

    /// <summary>
    /// Continues the bashen chain on the attacker's transform. It reads the remaining count from
    /// the bashen_ab found there and places the next segment 55 further along the facing given by
    /// Unit's rotation. With a saved count of 5, calls with 5, 4, 3, 2 and 1 each add a chained
    /// segment and the call with 0 adds a final one that destroys itself, seven segments in all.
    /// </summary>
    static void bashenBigSkill_next(Transform target)
    {
        SelfCall script = target.Find("bashen_ab").GetComponent<SelfCall>();
        int c = int.Parse(script.effectID);
        if (c > 0)
        { 
            string path = "bashen/bashen_ab";
            int posX = (int)script.transform.localPosition.x;
            Quaternion q = target.Find("Unit").localRotation;
            // A non-zero y in Unit's rotation is treated as facing left, so the step is
            // subtracted.
            if (q.y != 0)
            {
                posX -= BigSkillLengthX;
            }
            else
            {
                posX += BigSkillLengthX;
            }
           
            GameObject go = AnimationFrameManager.CreateAnimationSprite("bashen_ab", path, target, posX, -30, 2.5f, 30, AnimationFrameManager.ANIWAY_DOWN);
            if (q.y != 0)
            {
                go.transform.localEulerAngles = new Vector3(0, 180);
            }
            AnimationFrameManager.Play("bashen_ab", AnimationFrameManager.ANITYPE_NOLOOPCALL, 15, bashenBigSkill_next);
            // The decremented count is stored on the new segment, the one the next callback will
            // read.
            c -= 1;
            go.GetComponent<SelfCall>().SaveAnimationID(c.ToString());
        }
        else
        {
            string path = "bashen/bashen_ab";
            int posX = (int)script.transform.localPosition.x;
            Quaternion q = target.Find("Unit").localRotation;
            if (q.y != 0)
            {
                posX -= BigSkillLengthX;
            }
            else
            {
                posX += BigSkillLengthX;
            }

            GameObject go = AnimationFrameManager.CreateAnimationSprite("bashen_ab", path, target, posX, -30, 2.5f, 30, AnimationFrameManager.ANIWAY_DOWN);
            if (q.y != 0)
            {
                go.transform.localEulerAngles = new Vector3(0, 180);
            }
            AnimationFrameManager.Play("bashen_ab", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
        }
    }

    /// <summary>
    /// Prepares a hidden bashen_aa 70 ahead of the attacker and plays it once after 0.5 s through
    /// SelfCall. It returns if one is already present.
    /// </summary>
    static public void bashen2Skill(FighterInfo from)
    {
        if (from.ctrl_.transform.Find("bashen_aa") != null)
        {
            return;
        }
        string path = "bashen/bashen_aa";
        int posX = 70;
        if (from.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("bashen_aa", path, from.ctrl_.transform, posX, 55, 3, 30);

        if (from.type_ == FighterType.S_MONSTER)
        {
            go.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        // Adds a half turn on y and tilts -45 on z after the monster flip: a monster goes from y
        // 180 to 360 (the same as 0), and a hero from 0 to 180.
        go.transform.localEulerAngles = new Vector3(0, go.transform.localEulerAngles.y + 180, -45);
        go.SetActive(false);
        go.GetComponent<SelfCall>().SetCallTime(0.5f, "0", bashen2Skill_next);
    }
    /// <summary>
    /// Plays the hidden bashen_aa by name; the id argument is not needed because the name is fixed.
    /// </summary>
    static void bashen2Skill_next(string id)
    {
        AnimationFrameManager.Play("bashen_aa", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
    }

    /// <summary>
    /// Two-stage effect: bashen_ca plays once at height 66, then bashen3Skill_next spawns bashen_cb
    /// at 150. The guard covers both stages, so no new cast starts until both are gone.
    /// </summary>
    static public void bashen3Skill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("bashen_ca") != null || target.ctrl_.transform.Find("bashen_cb") != null)
        {
            return;
        }
        string path = "bashen/bashen_ca";
        AnimationFrameManager.CreateAnimationSprite("bashen_ca", path, target.ctrl_.transform, 0, 66, 2, 30);
        AnimationFrameManager.Play("bashen_ca", AnimationFrameManager.ANITYPE_NOLOOPCALL, 25, bashen3Skill_next);
    }
    static void bashen3Skill_next(Transform target)
    {
        string path = "bashen/bashen_cb";
        AnimationFrameManager.CreateAnimationSprite("bashen_cb", path, target, 0, 150, 2, 30);
        AnimationFrameManager.Play("bashen_cb", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
    }

    /// <summary>
    /// One-shot hit effect at scale 0.8, skipped while a bashen_cc child already exists.
    /// </summary>
    static public void bashen3Skill_Hurt(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("bashen_cc") != null)
        {
            return;
        }
        string path = "bashen/bashen_cc";
        AnimationFrameManager.CreateAnimationSprite("bashen_cc", path, target.ctrl_.transform, 0, 55, 0.8f, 30);
        AnimationFrameManager.Play("bashen_cc", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
    }

    /// <summary>
    /// No duplicate check: each call adds a bashen_d 150 ahead, mirrored for monsters.
    /// </summary>
    static public void bashen4Skill(FighterInfo target)
    {
        string path = "bashen/bashen_d";
        int posX = 150;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("bashen_d", path, target.ctrl_.transform, posX, 45, 1.5f, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("bashen_d", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
    }

    //yadianna
    static public void yadiannaBigSkill(FighterInfo target)
    {
        string strPath = "UnityAnimation/yadianna_dazhao";
        GameObject ua = ResourceManager.CreatePrefabToParent(strPath, target.ctrl_.transform, 150, 225, "yadianna_dazhao" + target.ctrl_.name);
        ua.transform.localScale = new Vector3(1, 1);
        AddEffect(ua);
    }

    /// <summary>
    /// Starts a three-stage effect (ba once, bb repeated, bc once) lasting about as long as the
    /// hero's second skill. It returns while any stage is present.
    /// </summary>
    static public void yadianna2Skill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("yadianna_ba") != null || target.ctrl_.transform.Find("yadianna_bb") != null || target.ctrl_.transform.Find("yadianna_bc") != null)
        {
            return;
        }
        string path = "yadianna/yadianna_ba";
        UIAtlas atlas = ResourceManager.GetFrameAnimationAltas(path);
        // Cycle length at 0.05 s per frame: a 20-frame atlas gives 1 s.
        float time1 = 0.05f * atlas.spriteList.Count;

        CHeroInfo kulaInfo = DataManager.GetHeroInfo(target.heroId_);
        SkillInfo ksi = SkillData.GetSkillInfo(kulaInfo.skills[1]);
        // Total time is twice the lead-in plus the use time of skills[1]; with 0.5 and 1.0 that is
        // 2.0 s, which gives count = 2 for 1 s cycles.
        float bigSkillAnimationTime = ksi.beforeUseTime_ * 2 + ksi.useTime_;
        int count = (int)(bigSkillAnimationTime / time1);
        int posX = 75;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("yadianna_ba", path, target.ctrl_.transform, posX, 45, 1f, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("yadianna_ba", AnimationFrameManager.ANITYPE_NOLOOPCALL, 10, yadianna2Skill_loop);
        go.GetComponent<SelfCall>().SaveAnimationID(count.ToString());
    }
    /// <summary>
    /// Drives the yadianna2 stages. The counter is read from yadianna_ba if present, else from
    /// yadianna_bb. While it is above zero it decrements once per call; the first call after ba
    /// creates a looping bb whose SelfCall takes over the counter. At zero it plays bc once and
    /// destroys bb.
    /// </summary>
    static void yadianna2Skill_loop(Transform target)
    {
        SelfCall script = null;
        Transform st = target.Find("yadianna_ba");
        if (st != null)
        {
            script = st.GetComponent<SelfCall>();
        }
        if (script == null)
        {
            script = target.Find("yadianna_bb").GetComponent<SelfCall>();
        }
        int c = int.Parse(script.effectID);
        if (c > 0)
        {
            // bb is created only while ba still exists; later calls come from bb's looping
            // callback and only count down.
            if (st != null)
            {            
                string path = "yadianna/yadianna_bb";
                int posX = 75;
                Quaternion q = target.Find("Unit").localRotation;
                if (q.y != 0)
                {
                    posX = -posX;
                }
                GameObject go = AnimationFrameManager.CreateAnimationSprite("yadianna_bb", path, target, posX, 45, 1f, 30);
                if (q.y != 0)
                {
                    go.transform.localRotation = new Quaternion(0, 180, 0, 0);
                }
                AnimationFrameManager.Play("yadianna_bb", AnimationFrameManager.ANITYPE_LOOPCALL, 15, yadianna2Skill_loop);
                script = go.transform.GetComponent<SelfCall>();
            }
            c -= 1;
            script.SaveAnimationID(c.ToString());
        }
        else
        {
            // Final stage: bc plays once facing the same way as Unit, and the looping bb is
            // removed.
            string path = "yadianna/yadianna_bc";
            int posX = 75;
            Quaternion q = target.Find("Unit").localRotation;
            if (q.y != 0)
            {
                posX = -posX;
            }
            GameObject go = AnimationFrameManager.CreateAnimationSprite("yadianna_bc", path, target, posX, 45, 1f, 30);
            if (q.y != 0)
            {
                go.transform.localRotation = new Quaternion(0, 180, 0, 0);
            }
            AnimationFrameManager.Play("yadianna_bc", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 5);
            AnimationFrameManager.DestroyAnimation("yadianna_bb");
        }
    }

    /// <summary>
    /// Plays yadianna_ca once and launches a looping yadianna_cb ball that moves in 2 s to the
    /// screen edge the fighter faces. The tween is registered in yadianna3Ball so yadianna3Skill_nn
    /// can clean it up. It returns while a yadianna_ca child exists.
    /// </summary>
    static public void yadianna3Skill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("yadianna_ca") != null)
        {
            return;
        }
        string path = "yadianna/yadianna_ca";
        int posX = 60;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("yadianna_ca", path, target.ctrl_.transform, posX, 66, 1.8f, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("yadianna_ca", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 12);

        path = "yadianna/yadianna_cb";
        go = AnimationFrameManager.CreateAnimationSprite("yadianna_cb", path, target.ctrl_.transform, posX, 66, 1.8f, 30);

        AnimationFrameManager.Play("yadianna_cb", AnimationFrameManager.ANITYPE_LOOP, 15);
        TweenPosition script = go.AddComponent<TweenPosition>();
        script.from = go.transform.localPosition;

        // The ball is a child of the fighter, so the fighter's x is subtracted to reach the edge
        // in parent space: width 960 and fighter x -200 give a local target of 680, which is x 480
        // on the parent.
        float distance = GameScreen.SCREEN_WIDTH/2 - target.ctrl_.transform.localPosition.x;
        // A negative posX means a monster, which fires toward the left edge.
        if (posX < 0)
        {
            distance = -GameScreen.SCREEN_WIDTH/2 - target.ctrl_.transform.localPosition.x;
        }
        script.to = new Vector3(distance, go.transform.localPosition.y, go.transform.localPosition.z);
        script.duration = 2f;
        script.AddOnFinished(yadianna3Skill_nn);
        yadianna3Ball.Add(script);        
    }

    /// <summary>
    /// Ball tweens still in flight for yadianna3Skill_nn; an entry is removed when its tween has
    /// finished and been handled.
    /// </summary>
    static List<TweenPosition> yadianna3Ball = new List<TweenPosition>();   
    static float snowTime = 0;
    /// <summary>
    /// Runs on every ball's finish. It handles the first tween found disabled, which a finished
    /// tween is: it unhooks the callback, destroys the ball and plays yadianna_cc at the ball's x.
    /// </summary>
    static void yadianna3Skill_nn()
    {
        foreach (TweenPosition tp in yadianna3Ball)
        {
            if (!tp.enabled)
            {
                tp.RemoveOnFinished(new EventDelegate(yadianna3Skill_nn));
                tp.gameObject.GetComponent<SelfDestroy>().SetDestroyTime(0);
                string spath = "yadianna/yadianna_cc";
                AnimationFrameManager.CreateAnimationSprite("yadianna_cc", spath, tp.transform.parent, tp.transform.localPosition.x, 66, 1.8f, 30);
                AnimationFrameManager.Play("yadianna_cc", AnimationFrameManager.ANITYPE_NOLOOPCALL, 15);
                // The loop breaks right after Remove because changing the list while a foreach is
                // running over it would throw on the next step.
                yadianna3Ball.Remove(tp);
                break;
            }
        }
    }

    //kula
    static void PreKulaBigSkill(FighterInfo target, bool isBigSkill)
    {
        string path = "kula/kula_a";
        GameObject go = AnimationFrameManager.CreateAnimationSprite("kula_a", path, target.ctrl_.transform, 0, 66, 1.5f, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("kula_a", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
        if (!isBigSkill)
        {
            go.GetComponent<UISprite>().color = Color.blue;
        }
    }

    /// <summary>
    /// Creates the Kula big-skill prefab 280 ahead (mirrored for monsters) at height 225, named
    /// with the fighter object's name, and registers it through AddEffect for the stop, resume and
    /// removal calls.
    /// </summary>
    static public void kulaBigSkill(FighterInfo target)
    {
        string strPath = "UnityAnimation/kula_dazhao";
        int posX = 280;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject ua = ResourceManager.CreatePrefabToParent(strPath, target.ctrl_.transform, posX, 225, "kula_dazhao" + target.ctrl_.name);
        ua.transform.localScale = new Vector3(1, 1);
        if (target.type_ == FighterType.S_MONSTER)
        {
            ua.transform.localEulerAngles = new Vector3(0, 180);
        }
        AddEffect(ua);
    }

    /// <summary>
    /// Pairs two animations: a looping kula_ba on the attacker and a one-shot kula_bb on target.
    /// When kula_bb ends, kula2Skill_next destroys kula_ba, so the loop lasts as long as the hit
    /// animation.
    /// </summary>
    static public void kula2Skill(FighterInfo from, FighterInfo target)
    {
        string path = "kula/kula_ba";
        int posX = -30;
        if (from.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("kula_ba", path, from.ctrl_.transform, posX, 30, 3, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("kula_ba", AnimationFrameManager.ANITYPE_LOOP, 15);

        path = "kula/kula_bb";
        go = AnimationFrameManager.CreateAnimationSprite("kula_bb", path, target.ctrl_.transform, 0, 66, 2, 30);
        AnimationFrameManager.Play("kula_bb", AnimationFrameManager.ANITYPE_NOLOOPCALL, 15, kula2Skill_next);
    }
    static void kula2Skill_next(Transform target)
    {
        AnimationFrameManager.DestroyAnimation("kula_ba");
    }

    static public void kula3Skill(FighterInfo target, float time)
    {
    }
    static void kula3Skll_end(Transform target)
    {
    }

    //along
    static public void alongBigSkill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("along_a") != null)
        {
            return;
        }
        string path = "along/along_a";
        int posX = 45;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("along_a", path, target.ctrl_.transform, posX, 75, 4, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("along_a", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 25);
    }

    /// <summary>
    /// Alternating along_b plays filling time seconds. A cycle is frames / 30 s; with 15 frames
    /// that is 0.5 s, so time 2 gives (int)(2 / 0.5) * 2 = 8. The count is saved on the first
    /// along_b, and along2Skill_next continues the chain.
    /// </summary>
    static public void along2Skill(FighterInfo target, float time)
    {
        if (target.ctrl_.transform.Find("along_b") != null)
        {
            return;
        }
        float bigSkillAnimationTime = time;
        int id = 30;
        string path2 = "along/along_b";
        UIAtlas atlas = ResourceManager.GetFrameAnimationAltas(path2);
        float time1 = (1f / id) * atlas.spriteList.Count;
        int count = (int)(bigSkillAnimationTime / time1) * 2;

        int posX = -75;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("along_b", path2, target.ctrl_.transform, posX, 75, 2.5f, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("along_b", AnimationFrameManager.ANITYPE_NOLOOPCALL, id, along2Skill_next);
        go.GetComponent<SelfCall>().SaveAnimationID(count.ToString());
    }

    /// <summary>
    /// Each call plays another along_b and decrements the counter stored on the along_b found under
    /// target. The chain continues while the counter is 0 or more, so a count of 8 yields nine
    /// further plays. An empty effectID ends the chain without parsing.
    /// </summary>
    static void along2Skill_next(Transform target)
    {
        SelfCall script = target.Find("along_b").GetComponent<SelfCall>();
        if (script.effectID == string.Empty)
        {
            return;
        }
        int c = int.Parse(script.effectID);
        if (c >= 0)
        {
            string path = "along/along_b";
            int posX;
            // isOdd is true for even c: even counts play on the right (x 75) and odd ones on the
            // left (x -75) mirrored, so consecutive plays alternate sides.
            bool isOdd = (c % 2) == 0 ? true : false;
            if (isOdd)
            {
                posX = 75;
            }
            else
            {
                posX = -75;
            }
            GameObject go = AnimationFrameManager.CreateAnimationSprite("along_b", path, target, posX, 75, 2.5f, 30);
            if (!isOdd)
            {
                go.transform.localRotation = new Quaternion(0, 180, 0, 0);
            }
            AnimationFrameManager.Play("along_b", AnimationFrameManager.ANITYPE_NOLOOPCALL, 30, along2Skill_next);
            c -= 1;
            script.SaveAnimationID(c.ToString());
        }
    }

    //dongzhang
    static List<TweenPosition> dongzhangSkill = new List<TweenPosition>();
    /// <summary>
    /// Looping wind-up for the Dongzhang big skill; dongzhangBigSkill destroys it by name. The x
    /// offset of 75 is not mirrored, only the rotation.
    /// </summary>
    static public void PreDongzhangBigSkill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("dongzhang_aa") != null)
        {
            return;
        }
        string path = "dongzhang/dongzhang_aa";
        GameObject go = AnimationFrameManager.CreateAnimationSprite("dongzhang_aa", path, target.ctrl_.transform, 75, 75, 2, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("dongzhang_aa", AnimationFrameManager.ANITYPE_LOOP, 20);
    }

    /// <summary>
    /// Replaces the wind-up with a looping dongzhang_ab projectile that moves in 2 s to the screen
    /// edge the fighter faces, using the same edge formula as yadianna3Skill. The tween is
    /// registered in dongzhangSkill for dongzhangBigSkill_end.
    /// </summary>
    static public void dongzhangBigSkill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("dongzhang_ab") != null)
        {
            return;
        }
        AnimationFrameManager.DestroyAnimation("dongzhang_aa");
        string path = "dongzhang/dongzhang_ab";
        int posX = 75;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("dongzhang_ab", path, target.ctrl_.transform, posX, 125, 3.5f, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("dongzhang_ab", AnimationFrameManager.ANITYPE_LOOP, 20);
        TweenPosition script = go.AddComponent<TweenPosition>();
        script.from = go.transform.localPosition;

        float distance = GameScreen.SCREEN_WIDTH / 2 - target.ctrl_.transform.localPosition.x;
        if (posX < 0)
        {
            distance = -GameScreen.SCREEN_WIDTH / 2 - target.ctrl_.transform.localPosition.x;
        }
        script.to = new Vector3(distance, go.transform.localPosition.y, go.transform.localPosition.z);
        script.duration = 2f;
        script.AddOnFinished(dongzhangBigSkill_end);
        dongzhangSkill.Add(script);
    }

    /// <summary>
    /// Runs on each projectile's finish: destroyed entries are pruned, and the first finished
    /// (disabled) tween is unhooked, its object destroyed and removed. The loop stops right after
    /// that removal.
    /// </summary>
    static void dongzhangBigSkill_end()
    {
        for (int i = 0; i < dongzhangSkill.Count; i++)
        {
            TweenPosition tp = dongzhangSkill[i];
            if (tp == null)
            {
                dongzhangSkill.Remove(tp);
            }
            else if (!tp.enabled)
            {
                tp.RemoveOnFinished(new EventDelegate(dongzhangBigSkill_end));
                tp.gameObject.GetComponent<SelfDestroy>().SetDestroyTime(0);
                dongzhangSkill.Remove(tp);
                break;
            }
        }
    }

    /// <summary>
    /// dongzhang_b plays once 80 ahead, then dongzhang2Skill_next adds a flipped second play in the
    /// same spot.
    /// </summary>
    static public void dongzhang2Skill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("dongzhang_b") != null)
        {
            return;
        }
        string path = "dongzhang/dongzhang_b";
        int posX = 80;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("dongzhang_b", path, target.ctrl_.transform, posX, 60, 2, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("dongzhang_b", AnimationFrameManager.ANITYPE_NOLOOPCALL, 25, dongzhang2Skill_next);
    }

    /// <summary>
    /// Second play: the x side follows Unit's facing, and the sprite is flipped on y and z relative
    /// to the first one; for a fighter facing left the euler angles are then set to (0, 180, 0).
    /// </summary>
    static void dongzhang2Skill_next(Transform target)
    {
        if (target.Find("dongzhang_b") == null)
        {
            return;
        }
        string path = "dongzhang/dongzhang_b";
        Quaternion q = target.Find("Unit").localRotation;
        int posX = 80;
        if (q.y != 0)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("dongzhang_b", path, target, posX, 60, 2, 30);
        go.transform.localEulerAngles = new Vector3(0, go.transform.localEulerAngles.y - 180, -180);
        if (q.y != 0)
        {
            go.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        AnimationFrameManager.Play("dongzhang_b", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 25);
    }

    //buzhihuowu
    static int curBuzhihuowuSkill = 0;
    /// <summary>
    /// Looping big-skill aura named with a counter ("buzhihuowu_aa0", ...); after time seconds
    /// buzhihuowuBigSkill_end gets the counter as id. The x offset is 0, so only the rotation
    /// changes for monsters.
    /// </summary>
    static public void buzhihuowuBigSkill(FighterInfo target, float time)
    {
        if (target.ctrl_.transform.Find("buzhihuowu_aa") != null)
        {
            return;
        }
        string path = "buzhihuowu/buzhihuowu_aa";
        int posX = 0;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("buzhihuowu_aa" + curBuzhihuowuSkill, path, target.ctrl_.transform, posX, 60, 3, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("buzhihuowu_aa" + curBuzhihuowuSkill, AnimationFrameManager.ANITYPE_LOOP, 25);
        go.GetComponent<SelfCall>().SetCallTime(time, curBuzhihuowuSkill.ToString(), buzhihuowuBigSkill_end);
        curBuzhihuowuSkill++;
    }

    /// <summary>
    /// Replaces the aura with the one-shot buzhihuowu_ab at (-10, 30) on the same parent; if the
    /// aura is already gone it does nothing.
    /// </summary>
    static void buzhihuowuBigSkill_end(string id)
    {
        GameObject target = AnimationFrameManager.GetAnimationFrame("buzhihuowu_aa" + id);
        if (target == null)
            return;
        // The parent is read before the aura is destroyed, because the follow-up sprite needs it.
        Transform p = target.transform.parent;
        AnimationFrameManager.DestroyAnimation("buzhihuowu_aa" + id);
        string path = "buzhihuowu/buzhihuowu_ab";
        GameObject go = AnimationFrameManager.CreateAnimationSprite("buzhihuowu_ab" + id, path, p, -10, 30, 1f, 30);
        AnimationFrameManager.Play("buzhihuowu_ab" + id, AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
    }

    /// <summary>
    /// One-shot 80 ahead at scale 2, mirrored for monsters; skipped while a buzhihuowu_b child
    /// exists.
    /// </summary>
    static public void buzhihuowu2Skill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("buzhihuowu_b") != null)
        {
            return;
        }
        string path = "buzhihuowu/buzhihuowu_b";
        int posX = 80;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("buzhihuowu_b", path, target.ctrl_.transform, posX, 60, 2, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("buzhihuowu_b", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 20);
    }

    /// <summary>
    /// Same layout as buzhihuowu2Skill with the buzhihuowu_c animation.
    /// </summary>
    static public void buzhihuowu3Skill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("buzhihuowu_c") != null)
        {
            return;
        }
        string path = "buzhihuowu/buzhihuowu_c";
        int posX = 80;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("buzhihuowu_c", path, target.ctrl_.transform, posX, 60, 2, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("buzhihuowu_c", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 20);
    }
    //->buzhihuowu 


    //caoti
    static int curCaotiSkill = 0;
    /// <summary>
    /// Looping caoti_aa wind-up named with a counter; it ends 0.5 s after time, when
    /// PreCaotiBigSkill_end replaces it. There is no duplicate check, so each call adds another
    /// instance.
    /// </summary>
    static public void PreCaotiBigSkill(FighterInfo target, float time)
    {
        string path = "caoti/caoti_aa";
        int posX = 30;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("caoti_aa" + curCaotiSkill, path, target.ctrl_.transform, posX, 100, 2.5f, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("caoti_aa" + curCaotiSkill, AnimationFrameManager.ANITYPE_LOOP, 20);
        go.GetComponent<SelfCall>().SetCallTime(time + 0.5f, curCaotiSkill.ToString(), PreCaotiBigSkill_end);
        curCaotiSkill++;
    }
    /// <summary>
    /// Swaps the wind-up for caoti_ab 120 ahead in the direction Unit faces; when caoti_ab ends,
    /// caotiBigSkill_end plays caoti_ac in the same spot.
    /// </summary>
    static void PreCaotiBigSkill_end(string id)
    {
        GameObject target = AnimationFrameManager.GetAnimationFrame("caoti_aa" + id);
        if (target == null)
            return;
        Transform p = target.transform.parent;
        AnimationFrameManager.DestroyAnimation("caoti_aa" + id);
        string path = "caoti/caoti_ab";
        // Facing is read through target's parent, the fighter, before any new sprite exists.
        Quaternion q = target.transform.parent.Find("Unit").localRotation;
        int posX = 120;
        if (q.y != 0)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("caoti_ab" + id, path, p, posX, 50, 2.5f, 30);
        if (q.y != 0)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("caoti_ab" + id, AnimationFrameManager.ANITYPE_NOLOOPCALL, 15, caotiBigSkill_end);
    }
    /// <summary>
    /// Final stage caoti_ac, flipped relative to caoti_ab by the -180 on y and z; for a fighter
    /// facing left the euler angles are then set to (0, 180, 0).
    /// </summary>
    static void caotiBigSkill_end(Transform target)
    {      
        string path = "caoti/caoti_ac";
        Quaternion q = target.Find("Unit").localRotation;
        int posX = 120;
        if (q.y != 0)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("caoti_ac", path, target, posX, 50, 2.5f, 30);
        go.transform.localEulerAngles = new Vector3(0, go.transform.localEulerAngles.y - 180, -180);
        if (q.y != 0)
        {
            go.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        AnimationFrameManager.Play("caoti_ac", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 20);
    }

    /// <summary>
    /// First of three hit variants: caoti_ba, 80 ahead at scale 2, mirrored for monsters.
    /// </summary>
    static public void caoti2Skill_One(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("caoti_ba") != null)
        {
            return;
        }
        string path = "caoti/caoti_ba";
        int posX = 80;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("caoti_ba", path, target.ctrl_.transform, posX, 60, 2, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("caoti_ba", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 20);
    }
    /// <summary>
    /// Second variant: caoti_bb in the same place as the first.
    /// </summary>
    static public void caoti2Skill_Two(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("caoti_bb") != null)
        {
            return;
        }
        string path = "caoti/caoti_bb";
        int posX = 80;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("caoti_bb", path, target.ctrl_.transform, posX, 60, 2, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("caoti_bb", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 20);
    }
    /// <summary>
    /// Third variant: the same caoti_bb flipped by -180 on y and z. It shares caoti_bb's name, so
    /// it is skipped while the second variant's sprite is still present.
    /// </summary>
    static public void caoti2Skill_Three(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("caoti_bb") != null)
        {
            return;
        }
        string path = "caoti/caoti_bb";
        int posX = 80;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("caoti_bb", path, target.ctrl_.transform, posX, 60, 2, 30);
        go.transform.localEulerAngles = new Vector3(0, go.transform.localEulerAngles.y - 180, -180);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("caoti_bb", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 20);
    }

    /// <summary>
    /// caoti_ca plays once, then caoti3Skill_next adds caoti_cb above it at 150; skipped while
    /// either stage exists.
    /// </summary>
    static public void caoti3Skill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("caoti_ca") != null || target.ctrl_.transform.Find("caoti_cb") != null)
        {
            return;
        }
        string path = "caoti/caoti_ca";
        AnimationFrameManager.CreateAnimationSprite("caoti_ca", path, target.ctrl_.transform, 0, 66, 2, 30);
        AnimationFrameManager.Play("caoti_ca", AnimationFrameManager.ANITYPE_NOLOOPCALL, 25, caoti3Skill_next);
    }
    static void caoti3Skill_next(Transform target)
    {
        string path = "caoti/caoti_cb";
        AnimationFrameManager.CreateAnimationSprite("caoti_cb", path, target, 0, 150, 2, 30);
        AnimationFrameManager.Play("caoti_cb", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
    }

    /// <summary>
    /// Plays caoti_d without looping and keeps it until time seconds pass; caoti4Skill_next then
    /// swaps it for caoti_ac by the fixed name. No counter is used, so only one caoti_d can be
    /// tracked at a time.
    /// </summary>
    static public void caoti4Skill(FighterInfo target, float time)
    {
        if (target.ctrl_.transform.Find("caoti_d") != null)
        {
            return;
        }
        string path = "caoti/caoti_d";
        int posX = 80;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("caoti_d", path, target.ctrl_.transform, posX, 60, 2, 30);
        go.transform.localEulerAngles = new Vector3(0, go.transform.localEulerAngles.y - 180, -180);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("caoti_d", AnimationFrameManager.ANITYPE_NOLOOP, 20);
        go.GetComponent<SelfCall>().SetCallTime(time, string.Empty, caoti4Skill_next);
    }
    /// <summary>
    /// Returns if caoti_d is gone. Otherwise it reads the parent, destroys caoti_d and plays
    /// caoti_ac once, facing as Unit does.
    /// </summary>
    static void caoti4Skill_next(string id)
    {
        GameObject target = AnimationFrameManager.GetAnimationFrame("caoti_d");
        if (target == null)
            return;
        AnimationFrameManager.DestroyAnimation("caoti_d");
        Transform p = target.transform.parent;
        string path = "caoti/caoti_ac";
        int posX = 80;
        Quaternion q = p.Find("Unit").localRotation;
        if (q.y != 0)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("caoti_ac", path, p, posX, 60, 2, 30);
        go.transform.localEulerAngles = new Vector3(0, go.transform.localEulerAngles.y - 180, -180);
        if (q.y != 0)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("caoti_ac", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 20);
    }
    //->caoti

    //aken
    static int curAkenSkill = 0;
    /// <summary>
    /// Looping big-skill effect placed 430 ahead, named with a counter and destroyed after time
    /// seconds through akenBigSkill_end.
    /// </summary>
    static public void akenBigSkill(FighterInfo target, float time)
    {
        if (target.ctrl_.transform.Find("aken_a") != null)
        {
            return;
        }
        string path = "aken/aken_a";
        int posX = 430;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("aken_a" + curAkenSkill, path, target.ctrl_.transform, posX, 60, 2, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("aken_a" + curAkenSkill, AnimationFrameManager.ANITYPE_LOOP, 20);
        go.GetComponent<SelfCall>().SetCallTime(time, curAkenSkill.ToString(), akenBigSkill_end);
        curAkenSkill++;
    }
    static void akenBigSkill_end(string id)
    {
        GameObject target = AnimationFrameManager.GetAnimationFrame("aken_a" + id);
        if (target == null)
            return;
        AnimationFrameManager.DestroyAnimation("aken_a" + id);
    }

    /// <summary>
    /// Same alternating-chain scheme as along2Skill with aken/aken_b at scale 1: a 15-frame atlas
    /// and time 2 give count 8, and aken2Skill_next continues.
    /// </summary>
    static public void aken2Skill(FighterInfo target, float time)
    {
        if (target.ctrl_.transform.Find("aken_b") != null)
        {
            return;
        }
        float bigSkillAnimationTime = time;  //总时间
        int id = 30;//动画播放速度       
        string path2 = "aken/aken_b";
        UIAtlas atlas = ResourceManager.GetFrameAnimationAltas(path2);
        float time1 = (1f / id) * atlas.spriteList.Count;
        int count = (int)(bigSkillAnimationTime / time1) * 2;

        int posX = -75;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("aken_b", path2, target.ctrl_.transform, posX, 75, 1f, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("aken_b", AnimationFrameManager.ANITYPE_NOLOOPCALL, id, aken2Skill_next);
        go.GetComponent<SelfCall>().SaveAnimationID(count.ToString());
    }

    /// <summary>
    /// Mirrors along2Skill_next: it continues while the stored counter is 0 or more, alternating
    /// sides by parity.
    /// </summary>
    static void aken2Skill_next(Transform target)
    {
        SelfCall script = target.Find("aken_b").GetComponent<SelfCall>();
        if (script.effectID == string.Empty)
        {
            return;
        }
        int c = int.Parse(script.effectID);
        if (c >= 0)
        {
            string path = "aken/aken_b";
            int posX;
            bool isOdd = (c % 2) == 0 ? true : false;
            if (isOdd)
            {
                posX = 75;
            }
            else
            {
                posX = -75;
            }
            GameObject go = AnimationFrameManager.CreateAnimationSprite("aken_b", path, target, posX, 75, 1f, 30);
            if (!isOdd)
            {
                go.transform.localRotation = new Quaternion(0, 180, 0, 0);
            }
            AnimationFrameManager.Play("aken_b", AnimationFrameManager.ANITYPE_NOLOOPCALL, 30, aken2Skill_next);
            c -= 1;
            script.SaveAnimationID(c.ToString());
        }
        return;
    }

    /// <summary>
    /// One-shot 25 ahead at scale 3, mirrored for monsters; skipped while an aken_c child exists.
    /// </summary>
    static public void aken3Skill(FighterInfo target)
    {
        if (target.ctrl_.transform.Find("aken_c") != null)
        {
            return;
        }
        string path = "aken/aken_c";
        int posX = 25;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("aken_c", path, target.ctrl_.transform, posX, 60, 3, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("aken_c", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 20);
    }

    //zhuiquanzong
    public static void PreBaoBigSkill(FighterInfo target, Vector3 pos)
    {
        if (target.ctrl_.transform.Find("zhuiquanzong_aa") != null)
        {
            return;
        }
        string path = "zhuiquanzong/zhuiquanzong_aa";
        int posX = (int)pos.x;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("zhuiquanzong_aa", path, target.ctrl_.transform, posX, pos.y, 2, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("zhuiquanzong_aa", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 10);
    }

    /// <summary>
    /// Projectiles from baoSkill2 still in flight, handled by bao2Skill_nn.
    /// </summary>
    static List<TweenPosition> bao2Ball = new List<TweenPosition>();
    static public int curBaoSkill2 = 0;
    /// <summary>
    /// Fires a looping projectile from 30 ahead of the attacker toward position.x over time
    /// seconds, stopping 120 short on the attacker's side: a hero aiming at x 300 stops at 180, a
    /// monster at 420.
    /// </summary>
    public static void baoSkill2(FighterInfo from, Vector3 position, float time)
    {
        string path = "zhuiquanzong/zhuiquanzong_bb";
        int posX = 30;
        if (from.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("zhuiquanzong_bb" + curBaoSkill2, path, from.ctrl_.transform, posX, 30, 2, 30);
        if (from.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("zhuiquanzong_bb" + curBaoSkill2, AnimationFrameManager.ANITYPE_LOOP, 15);

        TweenPosition script = go.AddComponent<TweenPosition>();
        script.from = go.transform.localPosition;

        float distance = position.x;
        if (from.type_ == FighterType.S_MONSTER)
        {
            distance += 120;
        }
        else
        {
            distance -= 120;
        }
        script.to = new Vector3(distance, go.transform.localPosition.y, go.transform.localPosition.z);
        script.duration = time;
        script.AddOnFinished(bao2Skill_nn);
        curBaoSkill2++;

        bao2Ball.Add(script);
    }

    /// <summary>
    /// Runs on each projectile's finish: skips destroyed entries, and for the first finished
    /// (disabled) tween it unhooks the callback, destroys the projectile, plays zhuiquanzong_bc
    /// where it stopped and removes it from bao2Ball.
    /// </summary>
    static void bao2Skill_nn()
    {
        for (int i = 0; i < bao2Ball.Count; i++)
        {
            TweenPosition tp = bao2Ball[i];
            if (tp == null)
            {
                continue;
            }
            if (!tp.enabled)
            {
                tp.RemoveOnFinished(new EventDelegate(bao2Skill_nn));
                tp.gameObject.GetComponent<SelfDestroy>().SetDestroyTime(0);
                string spath = "zhuiquanzong/zhuiquanzong_bc";
                AnimationFrameManager.CreateAnimationSprite("zhuiquanzong_bc", spath, tp.transform.parent, tp.transform.localPosition.x, 66, 1.8f, 30);
                AnimationFrameManager.Play("zhuiquanzong_bc", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);
                bao2Ball.Remove(tp);
                break;

            }
        }
    }
    //<-zhuiquanzong

    //daxier
    static public int curDaxierBigSkill = 0;
    /// <summary>
    /// Looping effect 210 ahead at height (int)(180 * 0.75) = 135, scale 3. The full sprite name is
    /// the callback id, so daxierBigSkill_end destroys it by that name after time seconds.
    /// </summary>
    public static void daxierBigSkill(FighterInfo target, float time)
    {
        string path = "daxier/daxier_a";
        int posX = 210;
        if (target.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("daxier_a" + curDaxierBigSkill, path, target.ctrl_.transform, posX, (int)(180*0.75f), 3, 30);
        if (target.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("daxier_a" + curDaxierBigSkill, AnimationFrameManager.ANITYPE_LOOP, 15);
        go.GetComponent<SelfCall>().SetCallTime(time, "daxier_a" + curDaxierBigSkill, daxierBigSkill_end);
    }

    /// <summary>
    /// Returns if the named animation is already gone; otherwise destroys it.
    /// </summary>
    static void daxierBigSkill_end(string id)
    {
        GameObject target = AnimationFrameManager.GetAnimationFrame(id);
        if(target == null)
        {
            return;
        }
        AnimationFrameManager.DestroyAnimation(id);
    }
    //->daxier

    //tanke
    static public int curTankeSkill = 0;
    /// <summary>
    /// Fires the tanke attack from the attacker. tanke_aa is a one-shot flash 110 ahead; tanke_ab
    /// and tanke_ac are looping projectiles that each reach the screen edge the attacker faces in 1
    /// s, with tanke_ac 70 ahead and stopping 40 short of tanke_ab's end point. Both tweens go into
    /// tankeZidanList.
    /// </summary>
    public static void takenSkill(FighterInfo from, FighterInfo target, float time)
    {
        string path = "tanke/tanke_aa";
        int posX = 110;
        if (from.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        GameObject go = AnimationFrameManager.CreateAnimationSprite("tanke_aa" + curTankeSkill, path, from.ctrl_.transform, posX, 80, 2, 30);
        if (from.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("tanke_aa" + curTankeSkill, AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 15);

        path = "tanke/tanke_ab";
        posX = 110;
        if (from.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        go = AnimationFrameManager.CreateAnimationSprite("tanke_ab" + curTankeSkill, path, from.ctrl_.transform, posX, 80, 1, 30);
        if (from.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("tanke_ab" + curTankeSkill, AnimationFrameManager.ANITYPE_LOOP, 15);
        TweenPosition script = go.AddComponent<TweenPosition>();
        script.from = go.transform.localPosition;

        float distance = GameScreen.SCREEN_WIDTH / 2 - from.ctrl_.transform.localPosition.x;
        if (posX < 0)
        {
            distance = -GameScreen.SCREEN_WIDTH / 2 - from.ctrl_.transform.localPosition.x;
        }
        script.to = new Vector3(distance, go.transform.localPosition.y, go.transform.localPosition.z);
        script.duration = 1f;
        script.AddOnFinished(tankeSkill_nn);
        tankeZidanList.Add(script);


        path = "tanke/tanke_ac";
        posX = 70;
        if (from.type_ == FighterType.S_MONSTER)
        {
            posX = -posX;
        }
        go = AnimationFrameManager.CreateAnimationSprite("tanke_ac" + curTankeSkill, path, from.ctrl_.transform, posX, 80, 1, 30);
        if (from.type_ == FighterType.S_MONSTER)
        {
            go.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        AnimationFrameManager.Play("tanke_ac" + curTankeSkill, AnimationFrameManager.ANITYPE_LOOP, 15);

        script = go.AddComponent<TweenPosition>();
        script.from = go.transform.localPosition;

        // tanke_ac ends 40 units before the edge target: width 960 and attacker x -200 give 640
        // instead of 680.
        distance = GameScreen.SCREEN_WIDTH / 2 - from.ctrl_.transform.localPosition.x - 40;
        if (posX < 0)
        {
            distance = -GameScreen.SCREEN_WIDTH / 2 - from.ctrl_.transform.localPosition.x + 40;
        }
        script.to = new Vector3(distance, go.transform.localPosition.y, go.transform.localPosition.z);
        script.duration = 1f;
        script.AddOnFinished(tankeSkill_nn);
        tankeZidanList.Add(script);
    }
    static List<TweenPosition> tankeZidanList = new List<TweenPosition>();    
    /// <summary>
    /// Each finish handles one finished (disabled) tween: unhooks the callback, destroys its object
    /// and removes it; the break keeps the foreach from continuing over the changed list.
    /// </summary>
    static void tankeSkill_nn()
    {
        foreach (TweenPosition tp in tankeZidanList)
        {
            if (!tp.enabled)
            {
                tp.RemoveOnFinished(new EventDelegate(tankeSkill_nn));
                tp.gameObject.GetComponent<SelfDestroy>().SetDestroyTime(0);
                tankeZidanList.Remove(tp);
                break;

            }
        }
    }
    //tanke

    public static void MoveAni(Transform target)
    {
        Transform ani = target.Find("MoveAni");
        if(ani == null)
        {
            return;
        }
        if (target.Find("Unit").localRotation.y != 0)
        {
            ani.localEulerAngles = new Vector3(0,180,0);
            // The mirrored x must be undone by MoveAni_end; a calls of MoveAni and MoveAni_end
            // must alternate, or repeated calls flip x back and forth (30 to -30 to 30).
            ani.localPosition = new Vector3(-ani.localPosition.x, ani.localPosition.y, ani.localPosition.z);
        }
        ani.gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides MoveAni and, for a fighter facing left, negates x back to where it was before MoveAni.
    /// The rotation set by MoveAni is left as is.
    /// </summary>
    public static void MoveAni_end(Transform target)
    {
        Transform ani = target.Find("MoveAni");
        if (ani == null)
        {
            return;
        } 
        if (target.Find("Unit").localRotation.y != 0)
        {
            ani.localPosition = new Vector3(-ani.localPosition.x, ani.localPosition.y, ani.localPosition.z);
        }
        ani.gameObject.SetActive(false);
    }
    #endregion
}
