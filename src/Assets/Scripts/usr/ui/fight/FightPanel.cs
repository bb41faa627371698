/*
 * Runs the battle screen for two fight types, dungeon stages (S_FUBEN) and arena (S_ARENA), and
 * reports each result to the server. Open creates the panel prefab and calls Init, which sets the
 * music and creates both sides' fighters. Init places each fighter with SortHero and GetSortVal,
 * then starts PlayEnterAnimation. FinishEnterAnimation starts the Fight object and a FightProcess
 * tick every 0.05 seconds, which watches whoWin_. In a dungeon, curMiniPoint_ moves through three
 * monster waves, and PlayExitAnimation and FinishExitAnimation rebuild the monsters between waves.
 * Static callbacks such as MoveCB and PlayPtGongji reach the panel through the shared instance_
 * field.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightPanel : MonoBehaviour
{
    /// <summary>
    /// Joined with GamePath.S_PATH_UI to build the settlement panel path; both OpenResultUI and
    /// CreateJJCUI use it.
    /// </summary>
    private const string PREFAB_SETTLEMENTPANEL = "SettlementPanel";
    public List<GameObject> heroInfos_;
    /// <summary>
    /// Shown when a dungeon wave ends while auto mode is off; clicking it starts the exit walk
    /// toward the next wave.
    /// </summary>
    public UIButton nextPoint_;
    /// <summary>
    /// Toggles fight_.autoFlag_. Init shows it only for dungeon fights.
    /// </summary>
    public UIButton autoBtn_;

    /// <summary>
    /// Set by Init. Open does nothing while it is non-null, and the static callbacks and the result
    /// screens read the fight through it.
    /// </summary>
    public static FightPanel instance_;
    //小关卡前将id存在这里使用.
    static uint curMiniPoint_;

    /// <summary>
    /// Per-fighter record used to give each fighter a 1-based slot number within its row, so that
    /// FightData.GetFightPos can tell apart fighters that share a row.
    /// </summary>
    public class HeroSort
    {
        public uint heroId_;
        /// <summary>
        /// Side of the fighter: FighterType.S_SELF or FighterType.S_MONSTER.
        /// </summary>
        public byte lr_;
        /// <summary>
        /// Row taken from CHeroInfo.position; SortHero numbers rows 1, 2 and 3.
        /// </summary>
        public byte pos_;
        /// <summary>
        /// Order key taken from CHeroInfo.posSort. SortHero sorts by it before it numbers the
        /// slots.
        /// </summary>
        public byte sort_;
        /// <summary>
        /// Slot number within the row, counted from 1. It stays 0 for a row outside 1 to 3.
        /// </summary>
        public byte val_;
        /// <summary>
        /// Set by GetSortVal when the entry is handed out, so two copies of the same hero in the
        /// same row get different slots.
        /// </summary>
        public bool useFlag_;

        public HeroSort()
        {
            useFlag_ = false;
        }

        /// <summary>
        /// Orders two entries by row (pos_) ascending and returns -1, 1 or 0.
        /// </summary>
        public static int CompareTo1(HeroSort first, HeroSort second)
        {
            if (first.pos_ < second.pos_)
            {
                return -1;
            }
            else if (first.pos_ > second.pos_)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Orders two entries by sort_ ascending. List.Sort is not stable, so entries with equal
        /// sort_ can come out in either order.
        /// </summary>
        public static int CompareTo(HeroSort first, HeroSort second)
        {
            if (first.sort_ < second.sort_)
            {
                return -1;
            }
            else if (first.sort_ > second.sort_)
            {
                return 1;
            }

            return 0;
        }
    }

    /// <summary>
    /// Rebuilt from selfs_ by SortHero, then consumed entry by entry by GetSortVal.
    /// </summary>
    public List<HeroSort> selfSort_ = new List<HeroSort>();
    public List<HeroSort> monsterSort_ = new List<HeroSort>();

    /// <summary>
    /// Hero data for the player's side. Null entries are skipped when sorting and when creating
    /// fighters.
    /// </summary>
    public List<HeroInfo> selfs_;
    /// <summary>
    /// Hero data for the enemy side. FinishExitAnimation replaces it with each new wave.
    /// </summary>
    public List<HeroInfo> monsters_;
    public UITexture bgPic_;
    /// <summary>
    /// Battle state object: fighter lists, energy, timer and winner. Init creates it.
    /// </summary>
    public Fight fight_;
    public byte fightType_;
    /// <summary>
    /// While true, the repeating FightProcess tick returns at once and RefreshHeroIcon hides the
    /// full-energy effect. A result sets it to true; Init and FinishEnterAnimation set it back to
    /// false.
    /// </summary>
    public bool stop_;

    public void OpenAutoBtn(bool isOpen)
    {
        autoBtn_.gameObject.SetActive(isOpen);
    }
    public static void Open(List<HeroInfo> selfs, List<HeroInfo> monsters, byte fightType)
    {
        // 重复打开
        if (instance_ != null)
            return;

        // Creates the panel under the default UI parent. Init is called right after this, before
        // Unity runs Start on the new component.
        GameObject go = ResourceManager.CreatePrefabToParent(GamePath.S_PATH_UI + "FightPanel", ResourceManager.GetDefaultParent(), 0.0f, 0.0f, " ");
        go.name = "FightPanel";
        FightPanel fightpanel = go.GetComponent<FightPanel>();
        fightpanel.selfs_ = selfs;
        fightpanel.monsters_ = monsters;

        // Wave counter for dungeon stages, from 1 to 3. FightProcess increments it after each
        // result, FinishExitAnimation uses it to pick the next wave, and RefreshTurnLab shows it
        // as "n / 3".
        curMiniPoint_ = 1;
        fightpanel.Init(fightType);
    }




    /// <summary>
    /// hpTarget, hp and perhp are parallel lists: the same index holds one pending damage
    /// animation, with its target, the damage still left and the step per tick.
    /// </summary>
    List<FighterInfo> hpTarget = new List<FighterInfo>();
    List<uint> hp = new List<uint>();
    List<uint> perhp = new List<uint>();

    public static void Open(List<uint> heroIds, List<uint> zhanweiIds)
    {
    }

    /// <summary>
    /// 
    ///战斗结果
    /// </summary>
    public void ExitFightRet()
    {
        string worldMusicName = "";

        // A whoWin_ of 1 counts as a win in this file; OpenResultUI updates progress only for that
        // value.
        worldMusicName = (instance_.fight_.whoWin_ == 1) ? GamePath.S_PATH_AUDIO + "Fight/Victory" :
        GamePath.S_PATH_AUDIO + "Fight/Failure";

        AudioManager.Instance_.PlayAudio(worldMusicName, false, 1.0f, null);

        // Cheers are queued after the victory sound only on a win.
        worldMusicName = (instance_.fight_.whoWin_ == 1) ? GamePath.S_PATH_AUDIO + "Fight/Cheers" :
        string.Empty;

        AudioManager.Instance_.AddAudio(worldMusicName, false, 1.0f, null);

        // Invoke finds the method by its name string, so renaming OpenResultUI requires changing
        // this string too. The delay is 3 seconds.
        Invoke("OpenResultUI", 3);
    }
    void OpenResultUI()
    {
        // Hides every direct child except the one named fightBG, so only the background stays
        // behind the settlement panel.
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform tran = transform.GetChild(i);
            if (tran.name == "fightBG")
                continue;
            tran.gameObject.SetActive(false);
        }

        //成功的话，更新关卡进度
        if (instance_.fight_.whoWin_ == 1)
        {
            // Map point type 0 updates the normal-gate progress and any other type updates the
            // hard-gate progress.
            if (MapInfoPanel.instance_.mapPointInfo.type == 0)
            {
                // Progress only goes up. For example, with curNormalGatePoint at 5, winning point
                // 3 leaves it at 5, while winning point 7 sets it to 7.
                if (UtilManager.curNormalGatePoint<MapInfoPanel.instance_.mapPointInfo.point)
                {
                    UtilManager.curNormalGatePoint=MapInfoPanel.instance_.mapPointInfo.point;
                }
            }
            else
            {
                if (UtilManager.curHardGatePoint < MapInfoPanel.instance_.mapPointInfo.point)
                {
                    UtilManager.curHardGatePoint = MapInfoPanel.instance_.mapPointInfo.point;
                }
            }
        }


        string prefabName = GamePath.S_PATH_UI + PREFAB_SETTLEMENTPANEL;

        GameObject go = ResourceManager.CreatePrefabToParent(prefabName, instance_.transform.parent, 0.0f, 0.0f, " ");
        CMapPoint p = DataManager.GetMapPoint(MapInfoPanel.instance_.mapPointInfo.point);
        // Passes the winner, the mode value 2 (CreateJJCUI passes 1), the stars from CalStar and
        // the map point's hadStar.
        go.GetComponent<SettlementPanel>().Init(instance_.fight_.whoWin_, 2, instance_.fight_.CalStar(),p.hadStar);
    }


    /// <summary>
    /// Rebuilds both HeroSort lists from selfs_ and monsters_. Each list is sorted by posSort, and
    /// then slots are numbered per row. Every row has its own counter starting at 1. For example,
    /// player rows [1, 3, 1] after sorting give the two row-1 heroes slots 1 and 2, and the row-3
    /// hero slot 1.
    /// </summary>
    void SortHero()
    {
        selfSort_.Clear();
        monsterSort_.Clear();

        foreach (HeroInfo hi in selfs_)
        {
            if (hi == null)
                continue;

            CHeroInfo ch = DataManager.GetHeroInfo(hi.heroId);
            HeroSort hs = new HeroSort();
            hs.lr_ = FighterType.S_SELF;
            hs.pos_ = ch.position;
            hs.sort_ = ch.posSort;
            hs.heroId_ = hi.heroId;
            selfSort_.Add(hs);
        }

        selfSort_.Sort((HeroSort first, HeroSort second) => HeroSort.CompareTo(first, second));

        // Each row has its own counter, so the side-specific pairing of rows to counter names
        // further down does not change the numbers each row gets.
        byte rearVal = 1;
        byte middleVal = 1;
        byte frontVal = 1;
        foreach (HeroSort hs in selfSort_)
        {
            if (hs.pos_ == 3)
            {
                hs.val_ = rearVal;
                ++rearVal;
            }
            else if (hs.pos_ == 2)
            {
                hs.val_ = middleVal;
                ++middleVal;
            }
            else if (hs.pos_ == 1)
            {
                hs.val_ = frontVal;
                ++frontVal;
            }
        }

        foreach (HeroInfo hi in monsters_)
        {
            if (hi == null)
                continue;

            CHeroInfo ch = DataManager.GetHeroInfo(hi.heroId);
            HeroSort hs = new HeroSort();
            hs.lr_ = FighterType.S_MONSTER;
            hs.pos_ = ch.position;
            hs.sort_ = ch.posSort;
            hs.heroId_ = hi.heroId;
            monsterSort_.Add(hs);
        }

        monsterSort_.Sort((HeroSort first, HeroSort second) => HeroSort.CompareTo(first, second));

        // With no monsters there is nothing left to number.
        if (monsterSort_.Count == 0)
        {
            return;
        }
        rearVal = 1;
        middleVal = 1;
        frontVal = 1;
        foreach (HeroSort hs in monsterSort_)
        {
            if (hs.pos_ == 1)
            {
                hs.val_ = rearVal;
                ++rearVal;
            }
            else if (hs.pos_ == 2)
            {
                hs.val_ = middleVal;
                ++middleVal;
            }
            else if (hs.pos_ == 3)
            {
                hs.val_ = frontVal;
                ++frontVal;
            }
        }
    }

    /// <summary>
    /// Returns the slot of the first unused entry that matches side, row and hero id, and marks
    /// that entry used. SortHero must run right before a side is placed, because only a rebuild
    /// clears the used flags. When nothing matches, for example once every copy of a hero has been
    /// handed out, it returns 5.
    /// </summary>
    byte GetSortVal(byte lr, byte pos, uint heroId)
    {
        List<HeroSort> hsList;
        if (lr == FighterType.S_MONSTER)
        {
            hsList = monsterSort_;
        }
        else
        {
            hsList = selfSort_;
        }

        foreach (HeroSort hs in hsList)
        {
            if (lr == FighterType.S_MONSTER)
            {
                // Monster lookups write every scanned entry to the log.
                UtilManager.Log("hs.lr is " + hs.lr_);
                UtilManager.Log("hs.pos is " + hs.pos_);
                UtilManager.Log("hs.heroid is " + hs.heroId_);
                UtilManager.Log("hs.use flag is " + hs.useFlag_);
                UtilManager.Log("hs.val is " + hs.val_);
            }
            if (hs.lr_ == lr && hs.pos_ == pos && hs.heroId_ == heroId && !hs.useFlag_)
            {
                hs.useFlag_ = true;
                UtilManager.Log("hs.val is " + hs.val_);
                return hs.val_;
            }
        }
        UtilManager.Log("no find target.................");
        return 5;
    }

    /// <summary>
    /// Builds a HeroInfo with player 0, level, star and jie set to 1, zero exp, and four Save2DBStr
    /// skill entries whose first values run 1 to 4, each with second 30.
    /// </summary>
    HeroInfo MakeTestHero(uint heroId, ushort level = 1, byte star = 1, byte jie = 1)
    {
        HeroInfo h = new HeroInfo();
        h.heroId = heroId;
        h.playerId = 0;
        h.level = 1;
        h.star = 1;
        h.jie = 1;
        h.exp = 0;

        for (float i = 1.0f; i <= 4.0f; ++i)
        {
            Save2DBStr name = new Save2DBStr();
            name.first = i;
            name.second = 30;
            h.skills.Add(name);
        }
        return h;
    }
    public void Init(byte fightType)
    {
        // Set first, because RefreshHeroIcon returns early while instance_ is null, and the static
        // callbacks reach this panel through it.
        instance_ = this;

        string worldMusicName;
        float volume;
        // Arena music plays at volume 1.0. Dungeon music plays at 0.5 and uses the elite track
        // when the map point type is 1. Any other fight type gets the common track at 0.5.
        if (fightType == FightType.S_ARENA)
        {
            worldMusicName = GamePath.S_PATH_AUDIO + "Fight/ArenaBackMusic";
            volume = 1.0f;
        }
        else if (fightType == FightType.S_FUBEN)
        {
            if (MapInfoPanel.instance_.mapPointInfo.type == 1)
            {
                worldMusicName = GamePath.S_PATH_AUDIO + "Fight/EliteBackMusic";
            }
            else
            {
                worldMusicName = GamePath.S_PATH_AUDIO + "Fight/CommonBackMusic";
            }
            volume = 0.5f;
        }
        else
        {
            worldMusicName = GamePath.S_PATH_AUDIO + "Fight/CommonBackMusic";
            volume = 0.5f;
        }

        // Stops the audio that was playing before the fight music starts.
        AudioManager.Instance_.ClearPlayingAudioAndInvoke();
        AudioManager.Instance_.PlayAudio(worldMusicName, true, volume, null);

        fight_ = new Fight();
        // Must run before any GetSortVal call below, because it resets the used flags.
        SortHero();
        // Counts the placed player heroes from 1, matching the child names HeroIcon1, HeroIcon2
        // and so on. Null heroes do not advance it, so the icons stay contiguous.
        int i = 1;

        int self_monsterNumber = selfs_.Count;
        foreach (HeroInfo hi in selfs_)
        {
            if (hi == null)
                continue;

            GameObject go = SpineMgr.AddSpine(transform, hi.heroId);

            SpineMgr.ChangeSpineAnimation(go, SpineStr.go, true, 1.0f);

            go.name = "hero_" + hi.heroId;
            CHeroInfo baseHeroInfo = DataManager.GetHeroInfo(hi.heroId);
            
            // Screen position comes from side, row and slot. For example, the second row-1 hero
            // gets slot 2 and the position FightData returns for that slot.
            FightPos fp = FightData.GetFightPos(FighterType.S_SELF, baseHeroInfo.position, GetSortVal(FighterType.S_SELF, baseHeroInfo.position, hi.heroId));
            Vector3 addPos = new Vector3(fp.screen_.x, fp.screen_.y, -100);
            FighterInfo fi = new FighterInfo(hi, go, fp, FighterType.S_SELF);
            fight_.selfFighters_.Add(fi);
            go.transform.localPosition = addPos;

            // The click listener receives i - 1 as its flag, but ClickHeroIcon finds its fighter
            // by matching the icon object.
            Transform tran = transform.Find("HeroIcon" + i);

            //创建按钮事件
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(tran), ClickHeroIcon, i - 1);

            fi.heroIcon_ = tran.gameObject;
            i++;
        }

        // Up to five icon slots. Slots beyond the number of placed heroes are hidden. The others
        // get the head texture, a frame sprite picked by jie, stars and a grey tint for dead
        // heroes.
        for (int kk = 1; kk < 6; kk++)
        {
            Transform tran = transform.Find("HeroIcon" + kk);
            if (kk > fight_.selfFighters_.Count)
            {
                tran.gameObject.SetActive(false);
            }
            else
            {
                UITexture obj = tran.Find("head").GetComponent<UITexture>();
                obj.mainTexture = ResourceManager.GetHeroHeadTexture(fight_.selfFighters_[kk - 1].heroId_.ToString(), false);
                tran.Find("color").GetComponent<UISprite>().spriteName = UtilManager.color_HeadName + fight_.selfFighters_[kk - 1].heroInfo_.jie;

                tran.gameObject.SetActive(true);

                // 准备显示英雄星级
                for (byte j = 0; j < 5; ++j)
                {
                    // Shows as many stars as the hero's star value. For example, star 3 turns on
                    // star1 to star3 and hides star4 and star5.
                    if (j < selfs_[kk - 1].star)
                    {
                        tran.Find("Star").Find("star" + (j + 1).ToString() ).gameObject.SetActive(true);
                    }
                    else
                    {
                        tran.Find("Star").Find("star" + (j + 1).ToString() ).gameObject.SetActive(false);
                    }
                }

                // 如果是死亡状态--把头图灰度
                if (fight_.selfFighters_[kk - 1].baseState_.state_ == FighterState.S_DEATH)
                {
                    obj.color = Color.gray;
                }
                else
                {
                    obj.color = Color.white;
                }
            }
        }
        //怪物

        self_monsterNumber = monsters_.Count;
        // Unlike selfs_, monster entries are used without a null check.
        for (int x = 0; x < self_monsterNumber; ++x)
        {


            GameObject go = SpineMgr.AddSpine(transform, monsters_[x].heroId,true);
            SpineMgr.ChangeSpineAnimation(go, SpineStr.go, true, 1.0f);
            go.name = "monster_" + monsters_[x].heroId;
            CHeroInfo baseHeroInfo = DataManager.GetHeroInfo(monsters_[x].heroId);

            FightPos fp = FightData.GetFightPos(FighterType.S_MONSTER, baseHeroInfo.position, GetSortVal(FighterType.S_MONSTER, baseHeroInfo.position, monsters_[x].heroId));
            Vector3 addPos = new Vector3(fp.screen_.x, fp.screen_.y, -100);

            FighterInfo fi = new FighterInfo(monsters_[x], go, fp, FighterType.S_MONSTER);

            fight_.monsters_.Add(fi);
            go.transform.localPosition = addPos;
        }

        // A dungeon uses the map point's background with the "_1" suffix and shows the auto
        // button. Any other fight type uses the arena background and hides the button.
        if (fightType==FightType.S_FUBEN)
        {
            uint curPoint = MapInfoPanel.instance_.mapPointInfo.point;

            CMapPoint cmapInfo = DataManager.GetMapPoint(curPoint);
            bgPic_.mainTexture = ResourceManager.GetFightMapTexture(cmapInfo.bg + @"_1");
            bgPic_.transform.localRotation = new Quaternion(0, 180, 0, 0);
            autoBtn_.gameObject.SetActive(true);
        }
        else //竞技场
        {
            bgPic_.mainTexture = ResourceManager.GetFightMapTexture("jingjichang");
            bgPic_.transform.localRotation = new Quaternion(0, 180, 0, 0);
            autoBtn_.gameObject.SetActive(false);
        }

        stop_ = false;
        // Must be set before PlayEnterAnimation, because RefreshTurnLab inside it checks
        // fightType_.
        fightType_ = fightType;
        nextPoint_.gameObject.SetActive(false);
       
        RefreshHeroIcon();
        // Refreshes the fighters' depth values after all spines have been placed.
        fight_.RefreshHeroZ();

        PlayEnterAnimation();
    }

    public void Start()
    {
        // Init has already run from Open by now, so nextPoint_ and autoBtn_ both exist when the
        // listeners are attached.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(nextPoint_.transform), ClickNextPoint);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(autoBtn_.transform), ClickAutoBtn);
    }

	/// <summary>
	/// Swaps the button between its two sprite names and flips fight_.autoFlag_. If a wave has
	/// already ended (stop_) and auto mode has just turned on, it moves on to the next wave right
	/// away, as a next-point click would.
	/// </summary>
	void ClickAutoBtn(CtrlEventAcceptor acceptor, int flag,object obj)
	{
        if (autoBtn_.normalSprite == "zidonganniu")
        {
            autoBtn_.normalSprite = "dianjizidonganniu";
        }
        else if (autoBtn_.normalSprite == "dianjizidonganniu")
        {
            autoBtn_.normalSprite = "zidonganniu";
        }
        fight_.autoFlag_ = !fight_.autoFlag_;
        if (stop_ && fight_.autoFlag_)
        {
            PlayExitAnimation();
            nextPoint_.gameObject.SetActive(false);
        }
	}
	/// <summary>
	/// Starts the exit walk toward the next wave and hides the button so it cannot be clicked
	/// twice.
	/// </summary>
	void ClickNextPoint(CtrlEventAcceptor acceptor, int flag,object obj)
	{
        PlayExitAnimation();
        nextPoint_.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fires a hero's big skill by hand. The hero must be found by its icon, have full energy and
    /// at least one skill, and be neither dead nor fainted. The nearest target must also be within
    /// the skill's attackJuli_ range. On success, energy drops to 0 and fight_.UseBigSkill runs
    /// with the first skill.
    /// </summary>
    void ClickHeroIcon(CtrlEventAcceptor acceptor,int flag,object obj)
    {
        GameObject go = acceptor.gameObject;
        FighterInfo fi = null;
        foreach(FighterInfo fi_ in fight_.selfFighters_)
        {
            if (fi_.heroIcon_ == go)
            {
                fi = fi_;
                break;
            }
        }

        if (fi == null
            || fi.curnengliang_ < FightConst.S_MAXNENGLIANG
            || fi.skillInfos_.Count == 0
            || fi.baseState_.state_ == FighterState.S_DEATH
            || fi.HadState(FighterState.S_FAINT))
            return;

        FighterSkillInfo fsi = fi.skillInfos_[0];

        if (null == fsi)
            return;

        SkillInfo skillInfo = SkillData.GetSkillInfo(fsi.name_);
        FighterInfo target = fight_.FindNearestTarget(fi);

        if (null == target)
            return;

        float distance = UtilManager.Distance(target.ctrl_.transform.localPosition, fi.ctrl_.transform.localPosition);
        if (skillInfo.attackJuli_ < distance)
        {
            return;
        }

        // The icon index is the last character of the icon object's name; for example, "HeroIcon3"
        // gives 3. This works only for single-digit icon numbers.
        SkillManager.MaxNengliangShow_end(( acceptor).transform, int.Parse(acceptor.gameObject.name.Substring(  acceptor.gameObject.name.Length-1 ) ) );
        fi.curnengliang_ = 0;
        fight_.UseBigSkill(fi, fsi);
    }

    /// <summary>
    /// Writes a signed change into the fighter's label. For example, HP +20 shows "hp +20" and -5
    /// shows "hp -5". A value of 0 shows without a plus sign. Energy changes go to NengliangLabel
    /// the same way.
    /// </summary>
    void RefreshHeroBuffer(GameObject obj, byte bufType, int val)
    {
        if (!obj)
            return;

        if (bufType == FightBufferType.S_HP)
        {
            if (val > 0)
            {
                obj.transform.Find("HurtLabel").GetComponent<UILabel>().text = "hp +" + val;
            }
            else
            {
                obj.transform.Find("HurtLabel").GetComponent<UILabel>().text = "hp " + val;
            }
        }
        else if (bufType == FightBufferType.S_NENGLIANG)
        {
            if (val > 0)
            {
                obj.transform.Find("NengliangLabel").GetComponent<UILabel>().text = "nengliang +" + val;
            }
            else
            {
                obj.transform.Find("NengliangLabel").GetComponent<UILabel>().text = "nengliang " + val;
            }
        }
    }


    void PlayExitAnimation()
    {
        // 退场时候，首先检测自己是否需要改变战法
        fight_.ResetSelf();

        // Holds the longest walk time among living heroes, so the next wave waits for the slowest
        // one.
        float xianchangTime = 0;
        foreach (FighterInfo fi in fight_.selfFighters_)
        {
            if (fi.baseState_.state_ == FighterState.S_DEATH)
            {
                continue;
            }
            // Living heroes regain their per-wave HP and energy recovery, and non-zero amounts are
            // shown as floating numbers.
            fi.AddProperty((byte)UnitProperty.hp, fi.ubi_.hphuifu_);
            fi.AddProperty((byte)UnitProperty.nengliang, fi.ubi_.nenglianghuifu_);

            // 显示恢复数值
            if (fi.ubi_.hphuifu_ != 0)
            {
                SkillManager.AddNumShow((uint)fi.ubi_.hphuifu_, fi);
            }
            if (fi.ubi_.nenglianghuifu_ != 0)
            {
                SkillManager.PowerNumShow((float)((uint)fi.ubi_.nenglianghuifu_), fi);
            }

            SpineMgr.ChangeSpineAnimation(fi.ctrl_, SpineStr.go, true, 1.0f);

            Vector3 moveFrom = fi.ctrl_.transform.localPosition;
            // Each hero walks to x = FightConst.S_ENTERSIZE at 300 units per second. For example,
            // a 600-unit walk takes 2 seconds.
            Vector3 moveTo = new Vector3(FightConst.S_ENTERSIZE, moveFrom.y, moveFrom.z);
            float distance = UtilManager.Distance(moveTo, moveFrom);
            float time = distance / 300.0f;
            if (time > xianchangTime)
            {
                xianchangTime = time;
            }
            fi.ctrl_.transform.GetComponent<MoveCtrl>().MoveTo(moveTo, time);
        }

        RefreshHeroIcon();

        // Adds 0.2 seconds after the slowest walk. With the 2-second example, FinishExitAnimation
        // runs at 2.2 seconds.
        Invoke("FinishExitAnimation", xianchangTime + 0.2f);
    }

    /// <summary>
    /// Builds the next dungeon wave. FightProcess has already incremented curMiniPoint_, so a value
    /// of 2 loads monster2 with the "_1" background, and any other value loads monster3 with the
    /// "_2" background.
    /// </summary>
    void FinishExitAnimation()
    {
        // 恭喜你们摧毁了怪物
        monsters_.Clear();

        uint curPoint = MapInfoPanel.instance_.mapPointInfo.point;
        CMapPoint cmapInfo = DataManager.GetMapPoint(curPoint);
        List<float> u_ids;
        // 产生怪物
        if (curMiniPoint_ == 2)
        {
            u_ids = cmapInfo.monster2;
            bgPic_.mainTexture = ResourceManager.GetFightMapTexture(cmapInfo.bg + @"_1");
            bgPic_.transform.localRotation = new Quaternion(0, 0, 0, 0);
        }
        else
        {
            u_ids = cmapInfo.monster3;
            bgPic_.mainTexture = ResourceManager.GetFightMapTexture(cmapInfo.bg + @"_2");
            bgPic_.transform.localRotation = new Quaternion(0, 0, 0, 0);
        }


        monsters_ = new List<HeroInfo>();

        // Monster ids are stored as floats in the map data and cast to uint here.
        foreach (float u_id in u_ids)
        {
            HeroInfo hi = UtilManager.MakeMonster((uint)u_id);
            monsters_.Add(hi);
        }


        // Rebuilds the slots for the new wave. The living heroes then jump from their exit
        // positions back to their formation slots, and the new monsters are placed the same way.
        SortHero();
        foreach (FighterInfo fi in fight_.selfFighters_)
        {
            if (fi.baseState_.state_ == FighterState.S_DEATH)
            {
                continue;
            }
            GameObject go = fi.ctrl_;
            SpineMgr.ChangeSpineAnimation(go, SpineStr.go, true, 1.0f);
            CHeroInfo bhi = DataManager.GetHeroInfo(fi.heroId_);
            FightPos fp = FightData.GetFightPos(FighterType.S_SELF, bhi.position, GetSortVal(FighterType.S_SELF, bhi.position, fi.heroId_));
            Vector3 goPos = new Vector3(fp.screen_.x, fp.screen_.y, -100);
            go.transform.localPosition = goPos;
        }

        int num = monsters_.Count;
        for (int i = 0; i < num; ++i)
        {
            GameObject go = SpineMgr.AddSpine(transform, monsters_[i].heroId, true);
            SpineMgr.ChangeSpineAnimation(go, SpineStr.go, true, 1.0f);
            go.name = "monster_" + monsters_[i].heroId;
            CHeroInfo baseHeroInfo = DataManager.GetHeroInfo(monsters_[i].heroId);

            FightPos fp = FightData.GetFightPos(FighterType.S_MONSTER, baseHeroInfo.position, GetSortVal(FighterType.S_MONSTER, baseHeroInfo.position, monsters_[i].heroId));
            Vector3 addPos = new Vector3(fp.screen_.x, fp.screen_.y, -100);

            FighterInfo fi = new FighterInfo(monsters_[i], go, fp, FighterType.S_MONSTER);

            fight_.monsters_.Add(fi);
            go.transform.localPosition = addPos;
        }

        fight_.RefreshHeroZ();

        PlayEnterAnimation();
    }

    /// <summary>
    /// Sorts by x descending: the larger x comes first. For example, x = 100 against x = 50 returns
    /// -1, so 100 goes first.
    /// </summary>
    static int SortFighter(FighterInfo first, FighterInfo second)
    {
        if (first.ctrl_.transform.localPosition.x < second.ctrl_.transform.localPosition.x )
        {
            return 1;
        }
        else if (first.ctrl_.transform.localPosition.x == second.ctrl_.transform.localPosition.x)
        {
            return 0;
        }
        return -1;
    }

    /// <summary>
    /// Pushes every fighter off its slot by S_ENTERSIZE plus 30 units per place in order; for
    /// example, the third fighter gets 60 extra units. Player fighters move to lower x, in
    /// descending x order, and monsters move to higher x, in ascending x order after the Reverse.
    /// Each fighter then starts moving toward a target. The fight begins after the shortest
    /// returned move time.
    /// </summary>
    void PlayEnterAnimation()
    {
        // Starting value for the shortest-move search. If both lists are empty, the wait stays at
        // 100 seconds.
        float retrieveTime = 100.0f;

        fight_.selfFighters_.Sort((FighterInfo first ,FighterInfo second) => SortFighter(first,second));
        
        RefreshTurnLab();
        fight_.monsters_.Sort((FighterInfo first, FighterInfo second) => SortFighter(first, second));
        fight_.monsters_.Reverse();

        byte idx = 0;
        foreach (FighterInfo fi in fight_.selfFighters_)
        {
            // Dead fighters are hidden but still shifted and given a move.
            if (fi.baseState_.state_ == FighterState.S_DEATH)
            {
                fi.ctrl_.gameObject.SetActive(false);
            }
            Vector3 pos = fi.ctrl_.transform.localPosition;
            fi.ctrl_.transform.localPosition = new Vector3(pos.x - FightConst.S_ENTERSIZE - idx * 30, pos.y, pos.z);

            FighterInfo retrieve = fight_.FindAttackTarget(fi);
            float retrieveTimeTmp = fight_.MoveToMinTarget(fi, retrieve, fi.pgi_.gongjijuli_);
            if (retrieveTimeTmp < retrieveTime)
            {
                retrieveTime = retrieveTimeTmp;
            }

            if (fi.HadState(FighterState.S_MOVING))
            {
                StateInfo si = fi.GetState(FighterState.S_MOVING);
                si.time_ = si.maxTime_;
            }

            ++idx;    
        }

        idx = 0;
        foreach (FighterInfo fi in fight_.monsters_)
        {
            if (fi.baseState_.state_ == FighterState.S_DEATH)
            {
                fi.ctrl_.gameObject.SetActive(false);
            }
            Vector3 pos = fi.ctrl_.transform.localPosition;
            fi.ctrl_.transform.localPosition = new Vector3(pos.x + FightConst.S_ENTERSIZE + idx * 30, pos.y, pos.z);

            FighterInfo retrieve = fight_.FindAttackTarget(fi);
            float retrieveTimeTmp = fight_.MoveToMinTarget(fi, retrieve, fi.pgi_.gongjijuli_);
            if (retrieveTimeTmp < retrieveTime)
            {
                retrieveTime = retrieveTimeTmp;
            }

            if (fi.HadState(FighterState.S_MOVING))
            {
                StateInfo si = fi.GetState(FighterState.S_MOVING);
                si.time_ = si.maxTime_;
            }

            ++idx;
        }

        // Between waves, the earlier repeating FightProcess call is still running, with stop_ set.
        // Cancelling it here keeps FinishEnterAnimation from stacking a second repeat.
        CancelInvoke("FightProcess");
        Invoke("FinishEnterAnimation", retrieveTime);
    }

    void FinishEnterAnimation()
    {
        stop_ = false;
        // RefreshHeroIcon and PlayPtGongji are handed to the Fight object as callbacks.
        fight_.Start(fightType_,RefreshHeroIcon,PlayPtGongji);
        // Ticks 20 times a second, starting at once.
        InvokeRepeating("FightProcess", 0.0f, 0.05f);
        RefreshHeroIcon();
    }

    void RefreshTurnLab()
    {
        if (fightType_ == FightType.S_ARENA)
        {
            transform.Find("TurnLabel").gameObject.SetActive(false);
            return;
        }
        // Shows the wave counter; for example, the second dungeon wave shows "2 / 3".
        transform.Find("TurnLabel").GetComponent<UILabel>().text = (curMiniPoint_) + " / 3";
    }

    /// <summary>
    /// Per-tick driver. While whoWin_ is 0 it updates the timer and advances the Fight object. Once
    /// a winner is set, it handles the result once, then sets stop_ so later ticks return early.
    /// </summary>
    void FightProcess()
    {
        if (stop_)
        {
            return;
        }

        if (fight_.whoWin_ != 0)
        {
            if (fightType_ == FightType.S_FUBEN)
            {
                // On the third wave the result is sent whatever the winner. The message carries
                // the fight type, the map point, whoWin_, and the higher of the new and the
                // already held stars. For example, earning 2 stars with 3 held sends 3.
                if (curMiniPoint_ == 3)
                {
                    foreach (FighterInfo fi in fight_.selfFighters_)
                    {
                        if (fi.baseState_.state_ == FighterState.S_DEATH)
                        {
                            continue;
                        }
                        SpineMgr.ChangeSpineAnimation(fi.ctrl_, SpineStr.win, true, 0.0f);
                    }
                    BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.EXIT_FIGHT);
                    bs.WriteUShort(fightType_);
                    uint point = MapInfoPanel.instance_.mapPointInfo.point;
                    bs.WriteUint(point);
                    bs.WriteByte(fight_.whoWin_);
                    byte star = fight_.CalStar();
                    byte hadStar = MapInfoPanel.instance_.mapPointInfo.star;
                    bs.WriteByte(star > hadStar ? star : hadStar);

                    GameCenter.instance_.network_.StreamToServer(bs);
                }
                else
                {
                    // A win on wave 1 or 2 resets the living heroes' "Unit" rotation and sets them
                    // to idle. A win on wave 1 also triggers the first-help prompt for changing
                    // maps.
                    if (fight_.whoWin_ == 1)
                    {
                        foreach (FighterInfo fi in fight_.selfFighters_)
                        {
                            if (fi.baseState_.state_ == FighterState.S_DEATH)
                            {
                                continue;
                            }
                            fi.ctrl_.transform.Find("Unit").localRotation = new Quaternion(0, 0, 0, 0);
                            SpineMgr.ChangeSpineAnimation(fi.ctrl_, SpineStr.idle, true, 0.0f);
                        }
                        // 胜利检测回调
                        if (curMiniPoint_ == 1)
                        {
                            FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTCHANGEFIGHTMAP, transform );
                        }

                        fight_.ResetSelf();
                    }
                    else
                    {
                        // A loss before the third wave is sent at once, with the stars from
                        // CalStar alone rather than the higher of new and held.
                        fight_.ResetSelf();
                        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.EXIT_FIGHT);
                        bs.WriteUShort(fightType_);
                        uint point = MapInfoPanel.instance_.mapPointInfo.point;
                        bs.WriteUint(point);
                        bs.WriteByte(fight_.whoWin_);
                        byte star = fight_.CalStar();
                        bs.WriteByte(star);

                        GameCenter.instance_.network_.StreamToServer(bs);
                    }

                    // Runs after a win or a loss on an earlier wave. Auto mode goes straight into
                    // the exit walk; otherwise the next-point button is shown.
                    if (fight_.autoFlag_)
                    {
                        PlayExitAnimation();
                        nextPoint_.gameObject.SetActive(false);
                    }
                    else
                    {
                        nextPoint_.gameObject.SetActive(true);
                    }
                }
            }
            else if (fightType_ == FightType.S_ARENA)
            {
                if (fight_.whoWin_ == 1)
                {
                    foreach (FighterInfo fi in fight_.selfFighters_)
                    {
                        if (fi.baseState_.state_ == FighterState.S_DEATH)
                        {
                            continue;
                        }
                        SpineMgr.ChangeSpineAnimation(fi.ctrl_, SpineStr.win, true, 0.0f);
                    }
                }
                // Arena report: opponent id, winner, the hero count as a byte, then each hero id
                // in selfs_ order.
                BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.JJC_FIGHT);
                bs.WriteUint((uint)ArenaPanel.instance_.selectFighterID);
                bs.WriteByte(fight_.whoWin_);
                bs.WriteByte((byte)selfs_.Count);
                foreach (HeroInfo hi in(selfs_) )
                {
                    bs.WriteUint(hi.heroId);
                }
                GameCenter.instance_.network_.StreamToServer(bs);
            }
            // Incremented for both fight types. In a dungeon, it selects the wave that
            // FinishExitAnimation builds next.
            ++curMiniPoint_;

            fight_.monsters_.Clear();
            stop_ = true;
            RefreshHeroIcon();
            return;
        }

        UpdateTime();
        fight_.FightProcess();
    }

    /// <summary>
    /// Formats fight_.curTime_ seconds as minutes and seconds. For example, 7 gives "00:07" and 75
    /// gives "01:15", with a leading "0" put before the minute count.
    /// </summary>
    public void UpdateTime()
    {
        string text = string.Empty;
        int curTime = (int)fight_.curTime_;
        int microTime = curTime % 60;

        if (curTime < 60)
        {
            text = "00:" + curTime.ToString();
            if (microTime >= 10)
            {
                text = "00:" + curTime.ToString();
            }
            else
            {
                text = "00:0" + curTime.ToString();
            }
        }
        else
        {

            int minTime = curTime / 60;

            if (microTime >= 10)
            {
                text = "0" + minTime.ToString() + ":" + microTime.ToString();
            }
            else
            {
                text = "0" + minTime.ToString() + ":0" + microTime.ToString();
            }

        }

        transform.Find("TimeLabel").GetComponent<UILabel>().text = text;
    }

    public void UpdateTreature()
    {
        string text = fight_.curTreature.ToString();
        transform.Find("TreatureLabel").GetComponent<UILabel>().text = text;
    }

    public void UpdateMoney()
    {
          string text = fight_.curMoney.ToString();
        transform.Find("MoneyLabel").GetComponent<UILabel>().text = text;

    }

    /// <summary>
    /// Static callback passed to fight_.Start. It creates a Bullet UI object under the panel at
    /// from, flips it for monsters, tweens it to to over time, and sets it to destroy itself after
    /// the same time. It returns null when the prefab cannot be loaded.
    /// </summary>
    static GameObject PlayPtGongji(Vector3 from, Vector3 to, float time, FighterInfo fi)
    {
        GameObject newObj;
        GameObject prefab = ResourceManager.GetUIPrefab("Bullet") as GameObject;
        if (!prefab)
            return null;
        newObj = NGUITools.AddChild(instance_.gameObject, prefab);
        newObj.transform.localPosition = from;
        if (fi.type_ == FighterType.S_MONSTER)
        {
            newObj.transform.localRotation = new Quaternion(0, 180, 0, 0);
        }
        TweenPosition.Begin(newObj, time, to);
        SkillManager.ShoottingEffect(newObj.GetComponentInChildren<UISprite>(), fi);
        newObj.GetComponent<SelfDestroy>().SetDestroyTime(time);

        return newObj;
    }
    /// <summary>
    /// Static callback taking a fighter's control object. It looks for the fighter among the player
    /// fighters first, then among the monsters, and acts only while the fighter still has the
    /// S_MOVING state.
    /// </summary>
    static public void MoveCB(GameObject obj)
    {
        if (!instance_ || instance_.fight_ == null)
        {
            return;
        }
        List<FighterInfo> selfs = instance_.fight_.selfFighters_;
        foreach (FighterInfo fi in selfs)
        {
            if (fi.ctrl_ == obj)
            {
                if (fi.HadState(FighterState.S_MOVING))
                {
                    // In pre-attack, the fighter starts its attack, and its state timer gains
                    // S_EXCUTEDELTA when InitPreAttack returns true.
                    if (fi.baseState_.state_ == FighterState.S_PREATTACK)
                    {
                        if(instance_.fight_.InitPreAttack(fi))
                            fi.baseState_.time_ += FightConst.S_EXCUTEDELTA;
                    }
                    else if (fi.baseState_.state_ == FighterState.S_SKILLING)
                    {
                        // Break leaves only the player loop, so the monster list is still scanned
                        // before the method returns.
                        if (instance_.fight_.HadRunningSkill(fi))
                            break;
                        // The next attack is picked from the attack type and the attack count. A
                        // common attack goes through pre-attack. Any other result is mapped by
                        // GetRightSkill to a 1-based skill number, which is why the list index
                        // subtracts 1.
                        byte nextAttack = FightData.GetNextAttack(fi.ubi_.attackType_, fi.attackCount_);
                        if (nextAttack == WhatSkill.S_COMMON)
                        {
                            if(instance_.fight_.InitPreAttack(fi))
                                fi.baseState_.time_ += FightConst.S_EXCUTEDELTA;
                            return;
                        }
                        nextAttack = fi.GetRightSkill(nextAttack);
                        FighterSkillInfo skill = fi.skillInfos_[nextAttack - 1];
                        if (skill.level_ == 0)
                        {
                            UtilManager.Log("skilll name is " + skill.name_);
                            if (fi.baseState_.time_ == 0 && !fi.HadState(FighterState.S_MOVING))
                            {
                                if(instance_.fight_.InitPreAttack(fi))
                                    fi.baseState_.time_ += FightConst.S_EXCUTEDELTA;
                            }
                            return;
                        }

                        SkillInfo skillInfo = SkillData.GetSkillInfo(skill.name_);
                        
                        instance_.fight_.UseSkill(fi, skill);
                    }
                }
                return;
            }
        }

        // Same handling for monsters as for the player fighters above.
        List<FighterInfo> monsters = instance_.fight_.monsters_;
        foreach (FighterInfo fi in monsters)
        {
            if (fi.ctrl_ == obj)
            {
                if (fi.HadState(FighterState.S_MOVING))
                {
                    if (fi.baseState_.state_ == FighterState.S_PREATTACK)
                    {
                        if(instance_.fight_.InitPreAttack(fi))
                            fi.baseState_.time_ += FightConst.S_EXCUTEDELTA;
                    }
                    else if (fi.baseState_.state_ == FighterState.S_SKILLING )
                    {
                        if (instance_.fight_.HadRunningSkill(fi))
                            break;

                        byte nextAttack = FightData.GetNextAttack(fi.ubi_.attackType_, fi.attackCount_);
                        if (nextAttack == WhatSkill.S_COMMON)
                        {
                            if(instance_.fight_.InitPreAttack(fi))
                                fi.baseState_.time_ += FightConst.S_EXCUTEDELTA;
                            return;
                        }
                        nextAttack = fi.GetRightSkill(nextAttack);
                        FighterSkillInfo skill = fi.skillInfos_[nextAttack - 1];
                        if (skill.level_ == 0)
                        {
                            UtilManager.Log("skilll name is " + skill.name_);
                            if (fi.baseState_.time_ == 0 && !fi.HadState(FighterState.S_MOVING))
                            {
                                if(instance_.fight_.InitPreAttack(fi))
                                    fi.baseState_.time_ += FightConst.S_EXCUTEDELTA;
                            }
                            return;
                        }

                        SkillInfo skillInfo = SkillData.GetSkillInfo(skill.name_);

                        instance_.fight_.UseSkill(fi, skill);
                    }                    
                }
                return;
            }
        }
    }

    public void ShakeBG(float time)
    {
        // Passes the shake duration to the background's ShakeCtrl.
        bgPic_.GetComponent<ShakeCtrl>().SetTime(time);
    }

    /// <summary>
    /// Updates the player icons and the bars over each fighter. The full-energy effect is shown
    /// while the fight runs and a living hero's energy is at the maximum. It is ended when the
    /// fight is stopped or decided, when energy is below the maximum, or when the hero is dead.
    /// Slider values are curhp_ / maxhp_ and curnengliang_ / S_MAXNENGLIANG.
    /// </summary>
    void RefreshHeroIcon()
    {
        if (!instance_)
            return;

        List<FighterInfo> selfs = instance_.fight_.selfFighters_;
        for (byte i = 0; i < selfs.Count; ++i)
        {
            // Icons are read by list position, so every player fighter must have heroIcon_ set, as
            // Init does.
            GameObject fight_heroicon = instance_.fight_.selfFighters_[i].heroIcon_;
            GameObject hp = fight_heroicon.transform.Find("Hp").gameObject;
            GameObject nengliang = fight_heroicon.transform.Find("Nengliang").gameObject;

            if (!stop_
                && selfs[i].curnengliang_ >= FightConst.S_MAXNENGLIANG
                && selfs[i].baseState_.state_ != FighterState.S_DEATH)
                SkillManager.MaxNengliangShow(fight_heroicon.transform, int.Parse(fight_heroicon.name.Substring(fight_heroicon.name.Length - 1)));

            if (stop_
                || selfs[i].curnengliang_ < FightConst.S_MAXNENGLIANG
                || selfs[i].baseState_.state_ == FighterState.S_DEATH
                || fight_.whoWin_ != 0
                )
                SkillManager.MaxNengliangShow_end(fight_heroicon.transform, int.Parse(fight_heroicon.name.Substring(fight_heroicon.name.Length - 1)));

            hp.GetComponent<UISlider>().value = selfs[i].curhp_ / selfs[i].ubi_.maxhp_;
            nengliang.GetComponent<UISlider>().value = selfs[i].curnengliang_ / FightConst.S_MAXNENGLIANG;


            GameObject obj = selfs[i].ctrl_;
            obj.transform.Find("Hp").GetComponent<UISlider>().value = selfs[i].curhp_ / selfs[i].ubi_.maxhp_;
            obj.transform.Find("Nengliang").GetComponent<UISlider>().value = selfs[i].curnengliang_ / FightConst.S_MAXNENGLIANG;
            obj.transform.Find("InfoLabel").gameObject.SetActive(false);

            // A dead hero's energy bar is shown empty whatever the stored energy.
            if (selfs[i].baseState_.state_ == FighterState.S_DEATH)
            {
                obj.transform.Find("Nengliang").GetComponent<UISlider>().value = 0;
            }
        }

        // Monsters have no icons, so only their bars are updated.
        selfs = instance_.fight_.monsters_;
        for (byte i = 0; i < selfs.Count; ++i)
        {

            GameObject obj = selfs[i].ctrl_;
            obj.transform.Find("Hp").GetComponent<UISlider>().value = selfs[i].curhp_ / selfs[i].ubi_.maxhp_;
            obj.transform.Find("Nengliang").GetComponent<UISlider>().value = selfs[i].curnengliang_ / FightConst.S_MAXNENGLIANG;
            obj.transform.Find("InfoLabel").gameObject.SetActive(false);
        }
    }



    //血条动画
    public void setSliderAnimation(uint val,FighterInfo target)
    {
        // Queues a damage animation. The step per tick is the whole value below 10, otherwise one
        // tenth by integer division; for example, 250 gives steps of 25. A repeating
        // SliderAnimation every 0.1 seconds starts if one is not already running.
        hp.Add(val);
        perhp.Add(val < 10 ? val : val / 10);
        hpTarget.Add(target);
        if (!this.IsInvoking("SliderAnimation"))
            InvokeRepeating("SliderAnimation", 0, 0.1f);
    }

    /// <summary>
    /// Each tick takes one step off the target's HP and off the damage left. When what is left
    /// drops below a step, the remainder is subtracted too, HP is clamped at 0 and the entry is
    /// removed. For example, 255 in steps of 25 ends on the tenth tick with a final 5. The repeat
    /// cancels itself once the queue is empty.
    /// </summary>
    void SliderAnimation()
    {
        if (hpTarget.Count == 0)
        {
            CancelInvoke("SliderAnimation");
            return;
        }
        for (int i = 0; i < hpTarget.Count; ++i )
        {
            if (hp[i] > 0)
            {
                hpTarget[i].curhp_ -= perhp[i];
                hp[i] -= perhp[i];
                if (hp[i] < perhp[i])
                {
                    hpTarget[i].curhp_ -= hp[i];
                    if (hpTarget[i].curhp_ < 0)
                        hpTarget[i].curhp_ = 0;
                    hp.RemoveAt(i);
                    perhp.RemoveAt(i);
                    hpTarget.RemoveAt(i);
                    
                }
                RefreshHeroIcon();
            }
        }
    }

    /// <summary>
    /// Holds the arena result until CreateJJCUI runs 2 seconds later.
    /// </summary>
    byte who_win_JJC;
    public void JJCFightRet( byte who_win)
    {
        // Stops the fight music, queues the victory or failure sound at volume 0.5, then queues
        // the cheers only on a win.
        AudioManager.Instance_.ClearPlayingAudioAndInvoke();
        
        string worldMusicName = (who_win == 1) ? GamePath.S_PATH_AUDIO + "Fight/Victory" : GamePath.S_PATH_AUDIO + "Fight/Failure";

        AudioManager.Instance_.AddAudio(worldMusicName, false, 0.5f, null);

         worldMusicName = (who_win == 1) ? GamePath.S_PATH_AUDIO + "Fight/Cheers" : string.Empty;
         AudioManager.Instance_.AddAudio(worldMusicName, false, 1.0f, null);

        who_win_JJC = who_win;
        Invoke("CreateJJCUI", 2);
    }

    void CreateJJCUI()
    {

        string prefabName = GamePath.S_PATH_UI + PREFAB_SETTLEMENTPANEL;

        GameObject go = ResourceManager.CreatePrefabToParent(prefabName, instance_.transform.parent, 0.0f, 0.0f, " ");
        // Arena settlement uses mode 1 with 0 stars and false for the held-star value.
        go.GetComponent<SettlementPanel>().Init(who_win_JJC, 1, 0, false);
    }
    
}
