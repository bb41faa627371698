/*
 * Shows the result of a box draw. SetLotteryPanel takes the box type and the goods list, fills the
 * repeat-draw button, shuffles the goods and starts the opening animation. For the two chest
 * types, the opening animation ends in CreateLight, its light animation ends in PlayTween, and the
 * box's lift tween ends in CreateGoods. For Linghui, the Hunxia animation ends in SjFinished, and
 * the Bg_Blue tween ends in CreateGoods. Goods then appear one at a time, each item's position
 * tween calling the next; a hero pauses this chain for GetHeroPanel until ContineTween resumes it,
 * and pressing an item fills and places a tips box.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryPanel : MonoBehaviour
{
    /// <summary>
    /// Prefab name under GamePath.S_PATH_UI that is opened when a revealed item is a hero.
    /// </summary>
    string PREFAB_GETHEROPANEL = "GetHeroPanel";

    /// <summary>
    /// Prefab name for each revealed item; the six- and ten-item layouts also add the item index to
    /// it to name each object.
    /// </summary>
    string PREFAB_LOTTERYGOODS = "LotteryGoods";

    /// <summary>
    /// Used both as the pixel gap between parts of the tips box and as the frame interval for the
    /// Hunxia animation.
    /// </summary>
    const int Spacing = 10;

    /// <summary>
    /// CreateGoods reuses this ID for the after-open box, so DestroySelf removes whichever box
    /// animation is current.
    /// </summary>
    public const string BoxCenterID = "BoxCenter";

    const string CenterLightID = "CenterLight";

    const string HunxiaID = "Hunxia";

    [HideInInspector]
    public UILabel AgainLabel;

    [HideInInspector]
    public UILabel AgainMoney;

    [HideInInspector]
    public UISprite AgainSprite;

    [HideInInspector]
    public GameObject LotteryAgain;

    [HideInInspector]
    public GameObject BackBtn;

    [HideInInspector]
    public TweenScale Bg_Blue;

    [HideInInspector]
    public GameObject ItemTips;

    [HideInInspector]
    public UILabel ItemDetails;

    [HideInInspector]
    public UILabel ItemName;

    [HideInInspector]
    public UILabel NeedLv;

    [HideInInspector]
    public UITexture Head;

    [HideInInspector]
    public UISprite Bg_Details;

    [HideInInspector]
    public Transform GoldIcon;

    [HideInInspector]
    public UILabel SellMoney;

    /// <summary>
    /// Shuffled copy of the drawn goods that the reveal methods read by nowIndex; set to null once
    /// every item has been shown.
    /// </summary>
    [HideInInspector]
    public List<ThirdStr> GetGoods;

    /// <summary>
    /// Index of the next GetGoods entry to reveal; it is incremented before each item's tween
    /// starts, so the finish callback places the following item.
    /// </summary>
    int nowIndex = 0;

    GameObject BoxCenter;

    GameObject CenterLight;

    GameObject Hunxia;

    ChoukaType m_boxType;

    bool m_isBuyOne;

    public static LotteryPanel Instance_;

    /// <summary>
    /// Tick counter for SetScale, compared against 2 / Time.deltaTime.
    /// </summary>
    int SetIndex = 0;

    UISpriteAnimation sa;
    /// <summary>
    /// Number of light chains started by CreateLightInvoke, capped at 5.
    /// </summary>
    int CreateIndex = 0;

    /// <summary>
    /// Shared tween reference: first the box's upward move built in CreateLight, then the flight of
    /// the most recently created item, which TweenPlayJudge and ContineTween play.
    /// </summary>
    TweenPosition tp;

    TweenRotation tr;

    /// <summary>
    /// Scale tween on the box, shrinking it to half size while tp lifts it.
    /// </summary>
    TweenScale ts;

    /// <summary>
    /// goodsList is only read here; the panel works on its own shuffled copy in GetGoods.
    /// </summary>
    public void SetLotteryPanel(ChoukaType boxType, bool isBuyOne, List<ThirdStr> goodsList)
    {
        m_boxType = boxType;
        m_isBuyOne = isBuyOne;
        // Bg_Blue stays hidden until the Hunxia animation finishes in SjFinished.
        NGUITools.SetActive(Bg_Blue.gameObject, false);
        switch (boxType)
        {
            //青铜宝箱
            case ChoukaType.Qingtong:
                BoxCenter = AnimationFrameManager.CreateAnimationSprite(BoxCenterID, "Baoxiang/Qingtong/Qingtong_Opening", transform, 0, 0, 2, 30, 0);
                BoxCenter.GetComponent<UISprite>().MakePixelPerfectByScale(2);
                AgainSprite.spriteName = "23";
                AgainMoney.text = isBuyOne ? "10000" : "90000";
                AgainLabel.text = isBuyOne ? "再抽一次" : "再抽十次";
                break;
            //金色宝箱
            case ChoukaType.Gold:
                BoxCenter = AnimationFrameManager.CreateAnimationSprite(BoxCenterID, "Baoxiang/Gold/Gold_Opening", transform, 0, 0, 2, 30, 0);
                BoxCenter.GetComponent<UISprite>().MakePixelPerfectByScale(2);
                AgainSprite.spriteName = "68";
                AgainMoney.text = isBuyOne ? "288" : "2590";
                AgainLabel.text = isBuyOne ? "再抽一次" : "再抽十次";
                break;
            //灵魂之瓮
            case ChoukaType.Linghui:
                NGUITools.SetActive(BoxCenter.gameObject, false);
                Hunxia = AnimationFrameManager.CreateAnimationSprite(HunxiaID, "Baoxiang/Hunxia/Hunxia_a", transform, 0, 0, 1, 30, 0);
                // Plays once with Spacing as the interval; SjFinished then shows Bg_Blue, and the
                // Bg_Blue finish callback added next runs CreateGoods.
                AnimationFrameManager.Play(HunxiaID, AnimationFrameManager.ANITYPE_NOLOOPCALL, Spacing, SjFinished);
                Bg_Blue.AddOnFinished(new EventDelegate.Callback(CreateGoods));
                AgainSprite.spriteName = "68";
                AgainMoney.text = "400";
                AgainLabel.text = "再抽一次";
                break;
            default:
                UtilManager.Log("宝箱类型错误");
                break;
        }

        string kaiSound = GamePath.S_PATH_AUDIO + "Common/OpenBox";
        AudioManager.Instance_.AddAudio(kaiSound, false);
        this.GetGoods = new List<ThirdStr>();

        foreach (ThirdStr var in goodsList)
        {
            // Integer Random.Range excludes its upper bound, so each item goes to an index from 0
            // to Count - 1, and a new item never goes last. Range(0, 0) returns 0, so the first
            // item goes to index 0. Example: after A and B the list is [B, A], and C then goes to
            // index 0 or 1.
            GetGoods.Insert(UnityEngine.Random.Range(0, GetGoods.Count), var);
        }

        // For each equipment entry, this looks for a fragment entry whose data converts into that
        // equipment (changeId equals the equipment id). If the fragment sits earlier, the two swap
        // places, so the equipment is shown first.
        for (int i = 0; i < this.GetGoods.Count; i++)
        {
            if (GetGoods[i].first == (uint)ShopType.Equip)
            {
                for (int j = 0; j < this.GetGoods.Count; j++)
                {
                    if (GetGoods[j].first == (uint)ShopType.Suipian)
                    {
                        CSuipianInfo suipian = DataManager.GetSuipianInfo((uint)this.GetGoods[j].second);
                        if (this.GetGoods[i].second == suipian.changeId && i > j)
                        {
                            ThirdStr cell = this.GetGoods[i];
                            this.GetGoods[i] = this.GetGoods[j];
                            this.GetGoods[j] = cell;
                        }
                    }
                }
            }
        }
        nowIndex = 0;
        // Linghui stops here; its reveal starts from the Bg_Blue tween instead of the box
        // animation.
        if(m_boxType == ChoukaType.Linghui)
        {
            return;
        }

        BoxCenter.GetComponent<UIPanel>().renderQueue = UIPanel.RenderQueue.Automatic;
        // When the opening animation ends, CreateLight adds the light and the lift tweens.
        AnimationFrameManager.Play(BoxCenterID, AnimationFrameManager.ANITYPE_NOLOOPSHOWCALL, 20, CreateLight);
    }

    /// <summary>
    /// Runs at the end of the opening animation. The light is a child of BoxCenter, so it moves and
    /// scales with the box.
    /// </summary>
    private void CreateLight(Transform cur)
    {
        string openLightPic = this.m_boxType == ChoukaType.Qingtong ? "Baoxiang/Qingtong/Qingtong_OpeningLight" : "Baoxiang/Gold/Gold_OpeningLight";
        CenterLight = AnimationFrameManager.CreateAnimationSprite(CenterLightID, openLightPic, BoxCenter.transform, 0, 0, 2, 30, 0);

        AnimationFrameManager.Play(CenterLightID, AnimationFrameManager.ANITYPE_NOLOOPSHOWCALL, 20, PlayTween);

        // tp and ts are built disabled and wait for PlayTween, which runs when the light animation
        // finishes; tp ending runs CreateGoods. The lift of 180 matches the y of 180 at which
        // CreateGoods recreates the after-open box.
        tp = BoxCenter.AddComponent<TweenPosition>();
        tp.from = BoxCenter.transform.localPosition;
        tp.to = BoxCenter.transform.localPosition + Vector3.up * 180;
        tp.AddOnFinished(new EventDelegate.Callback(CreateGoods));
        tp.enabled = false;
        tp.duration = 0.5f;

        ts = BoxCenter.AddComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = Vector3.one / 2f;
        ts.enabled = false;
        ts.duration = 0.5f;
    }

    private void PlayTween(Transform cur)
    {
        tp.enabled = true;
        tp.PlayForward();
        ts.enabled = true;
        ts.PlayForward();
    }

    //美术要求特殊
    void SetScale()
    {
        // Meant to run repeatedly, since it cancels its own invoke. It stops after about 2 /
        // Time.deltaTime ticks and then runs CreateGoods. Each tick moves the box up by 90 divided
        // by that count, so the total lift is about 90; at a deltaTime of 0.02 that is 100 ticks
        // of 0.9 each.
        if (SetIndex >= 2 / Time.deltaTime)
        {
            CreateGoods();
            CancelInvoke("SetScale");
            return;
        }
        // framesPerScale drops by deltaTime / 2 each tick, about 1 in total over the run.
        this.sa.framesPerScale -= Time.deltaTime / 2;
        BoxCenter.transform.localPosition += (Vector3.up * 90) / (2 / Time.deltaTime);
        SetIndex++;
    }

    /// <summary>
    /// Finish callback of the Hunxia animation; the Bg_Blue tween it starts ends in CreateGoods
    /// through the callback added in SetLotteryPanel.
    /// </summary>
    void SjFinished(Transform tr)
    {
        NGUITools.SetActive(Bg_Blue.gameObject, true);
        Bg_Blue.PlayForward();
    }

    /// <summary>
    /// Plays the panel's own TweenScale, not the ts field, and destroys the panel when it ends.
    /// </summary>
    void BackClick(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        TweenScale ts = GetComponent<TweenScale>();
        ts.enabled = true;
        ts.AddOnFinished(this.DestroySelf);
        ts.PlayForward();
    }

    void DestroySelf()
    {
        // The box animation is registered with AnimationFrameManager by ID, so it is removed there
        // before the panel object is destroyed.
        AnimationFrameManager.DestroyAnimation(LotteryPanel.BoxCenterID);
        DestroyObject(gameObject);
    }

    void AgainClick(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Passes the current box type and draw count so that TavernPanel repeats the same draw;
        // the panel itself is passed along too.
        TavernPanel.instance_.ct = m_boxType;
        TavernPanel.instance_.isBuyOne = m_isBuyOne;
        TavernPanel.instance_.BuyLotterySen(this);
    }

    /// <summary>
    /// Plays the panel's own TweenScale and runs the given callback when it ends.
    /// </summary>
    public void AgainRet(EventDelegate.Callback Finish)
    {
        TweenScale ts = GetComponent<TweenScale>();
        ts.enabled = true;
        ts.AddOnFinished(Finish);
        ts.PlayForward();
    }

    /// <summary>
    /// Each light plays once and calls this method again at its end. Every chain started by
    /// CreateLightInvoke therefore keeps spawning lights at random offsets until the animations are
    /// destroyed.
    /// </summary>
    public void AutoCreateLight(Transform tr)
    {
        // The random suffix keeps each light ID distinct in AnimationFrameManager.
        string name = LotteryPanel.CenterLightID + Random.Range(0, int.MaxValue);
        int xfanwei = GetRandom(50, 100);
        int yfanwei = GetRandom(60, 80);
        string normalLightPic = m_boxType == ChoukaType.Qingtong ? "Baoxiang/Qingtong/Qingtong_AfterOpenLight" : "Baoxiang/Gold/Gold_AfterOpenLight";
        AnimationFrameManager.CreateAnimationSprite(name, normalLightPic, BoxCenter.transform, xfanwei, yfanwei, 1, 30, 0);
        AnimationFrameManager.Play(name, AnimationFrameManager.ANITYPE_NOLOOPCALL, 5, AutoCreateLight);
    }

    /// <summary>
    /// Returns a value in [p1, p2) with a random sign. Random.Range(-1, 2) gives -1, 0 or 1, and a
    /// zero product is retried. Example: (50, 100) yields -99 to -50 or 50 to 99.
    /// </summary>
    private int GetRandom(int p1, int p2)
    {
        int type = Random.Range(-1, 2) * Random.Range(p1, p2);
        if (type == 0)
        {
            type = GetRandom(p1, p2);
        }
        return type;
    }

    /// <summary>
    /// CreateGoods calls this through InvokeRepeating every 0.5 seconds. After five calls it only
    /// returns, so five light chains start half a second apart.
    /// </summary>
    void CreateLightInvoke()
    {
        if (CreateIndex >= 5)
        {
            return;
        }
        AutoCreateLight(transform);
        CreateIndex++;
    }

    //生成显示的物品
    void CreateGoods()
    {
        string prefabPath = GamePath.S_PATH_UI + PREFAB_LOTTERYGOODS;
        // Linghui places its items around Bg_Blue and skips the box swap below.
        if(m_boxType == ChoukaType.Linghui)
        {
            CreateGoodsSix();
            return;
        }

        // Replaces the opening animation with a looping after-open one under the same ID, at the
        // lifted position.
        AnimationFrameManager.DestroyAnimation(BoxCenterID);
        string afterOpenPic = m_boxType == ChoukaType.Qingtong ? "Baoxiang/Qingtong/Qingtong_AfterOpen" : "Baoxiang/Gold/Gold_AfterOpen";

        BoxCenter = AnimationFrameManager.CreateAnimationSprite(BoxCenterID, afterOpenPic, transform, 0, 180, 1, 30, 0);

        UIPanel panel = BoxCenter.GetComponent<UIPanel>();
        panel.renderQueue = UIPanel.RenderQueue.Automatic;
        panel.depth = 10;
        AnimationFrameManager.DestroyAnimation(CenterLightID);
        AnimationFrameManager.Play(BoxCenterID, AnimationFrameManager.ANITYPE_LOOP, 8, null);

        InvokeRepeating("CreateLightInvoke", 0, 0.5f);
        
        if (m_isBuyOne)
        {
            // The single item is a child of the box. Its prefab tween is reused, with the target
            // lowered by the item's texture height.
            GameObject gLottery = ResourceManager.CreatePrefabToParent(prefabPath, BoxCenter.transform, 0, 0, " ");

            tp = gLottery.GetComponent<TweenPosition>();
            LotteryGoods ggoods = gLottery.GetComponent<LotteryGoods>();

            ggoods.Init((uint)this.GetGoods[nowIndex].first, (uint)this.GetGoods[nowIndex].second, (uint)this.GetGoods[nowIndex].third);
            CtrlEventManager.AddPressListen(UtilManager.GetFullName(gLottery.transform), ShowItemDetails);
            tp.to = Vector3.up * (-gLottery.GetComponent<UITexture>().height + tp.to.y);
            // When the single item lands, CreateOneFinished shows the back and again buttons.
            tp.AddOnFinished(CreateOneFinished);
            tr = gLottery.GetComponent<TweenRotation>();

            TweenPlayJudge(ggoods);
        }
        else if(!m_isBuyOne)
        {
            CreateGoodsTen();
        }
    }

    /// <summary>
    /// Non-hero items fly in at once. For a hero, the item's tweens are stopped, this panel,
    /// TavernPanel and MainPanel are hidden, and GetHeroPanel shows the hero; the reveal chain
    /// waits until ContineTween plays tp and tr again.
    /// </summary>
    private void TweenPlayJudge(LotteryGoods lGoods)
    {
        if (!lGoods.IsHero)
        {
            tp.PlayForward();
            tr.PlayForward();
        }
        else
        {
            tr.enabled = false;
            tp.enabled = false;

            NGUITools.SetActive(this.gameObject, false);
            NGUITools.SetActive(TavernPanel.instance_.gameObject, false);

            NGUITools.SetActive(MainPanel.instance_.gameObject, false);
            string prefabPath = GamePath.S_PATH_UI + PREFAB_GETHEROPANEL;
            GameObject menuObj = ResourceManager.CreatePrefabToParent(prefabPath, transform.parent, 0, 0, " ");
            GetHeroPanel ghp = menuObj.GetComponent<GetHeroPanel>();
            CHeroInfo get = lGoods.GetHeroInfo();
            ghp.Init(get, lGoods.Count);
        }
    }

    /// <summary>
    /// Places items on a hexagon around Bg_Blue, one at a time, because each item's position tween
    /// calls this method again. With h = 100 and integer maths, indices 0 to 5 go to (150, 200),
    /// (300, 50), (150, -100), (-150, -100), (-300, 50) and (-150, 200): items 0 to 2 run down the
    /// right side and 3 to 5 up the left.
    /// </summary>
    void CreateGoodsSix()
    {
        string prefabPath = GamePath.S_PATH_UI + PREFAB_LOTTERYGOODS;
        if (nowIndex < GetGoods.Count)
        {
            GameObject gLottery = ResourceManager.CreatePrefabToParent(prefabPath, Bg_Blue.transform, 0, 0, " ");
            int h = gLottery.GetComponent<UITexture>().height;
            tp = gLottery.GetComponent<TweenPosition>();
            // z1 picks the right side for indices 0 to 2 and the left for 3 to 5. z2 doubles the
            // horizontal offset for the middle item of each side.
            int z1 = nowIndex / 3 == 0 ? 1 : -1;//判断上下
            int z2 = nowIndex % 3 % 2 == 1 ? 2 * z1 : 1 * z1;//判断左右
            var l = h / 2 * 3 * z2;
            var u = z1 > 0 ? h * 2 - nowIndex % 3 * h / 2 * 3 : -h + nowIndex % 3 * h / 2 * 3;

            LotteryGoods ggoods = gLottery.GetComponent<LotteryGoods>();
            ggoods.Init((uint)this.GetGoods[nowIndex].first, (uint)this.GetGoods[nowIndex].second, (uint)this.GetGoods[nowIndex].third);
            gLottery.name = PREFAB_LOTTERYGOODS + nowIndex;
            CtrlEventManager.AddPressListen(UtilManager.GetFullName(gLottery.transform), ShowItemDetails);

            tp.to = new Vector3(l, u, 0);
            tp.duration = 0.3f;
            tr = gLottery.GetComponent<TweenRotation>();
            // Rotation starts at 360 degrees about z, so the item spins as it flies.
            tr.from = Vector3.forward * 360;

            // Incremented before the callback is registered, so the next call reads the following
            // entry.
            nowIndex++;
            tp.AddOnFinished(CreateGoodsSix);
            TweenPlayJudge(ggoods);
        }
        else
        {
            // Once every item is shown, the list is dropped, the index is reset, and the back and
            // again buttons appear.
            GetGoods = null;
            nowIndex = 0;
            NGUITools.SetActive(BackBtn, true);
            NGUITools.SetActive(LotteryAgain, true);
        }
    }

    void CreateOneFinished()
    {
        GetGoods = null;
        NGUITools.SetActive(BackBtn, true);
        NGUITools.SetActive(LotteryAgain, true);
    }

    /// <summary>
    /// Lays out items in rows of five under the box, one at a time as each tween finishes. x = -4h
    /// + (i % 5) * 2h, and each row is 2h below the prefab's target y. With h = 100, item 0 goes to
    /// x = -400, item 4 to 400, and item 5 starts a second row 200 lower at x = -400.
    /// </summary>
    void CreateGoodsTen()
    {
        string prefabPath = GamePath.S_PATH_UI + PREFAB_LOTTERYGOODS;
        if (nowIndex < GetGoods.Count)
        {
            GameObject gLottery = ResourceManager.CreatePrefabToParent(prefabPath, BoxCenter.transform, 0, 0, " ");
            int h = gLottery.GetComponent<UITexture>().height;
            tp = gLottery.GetComponent<TweenPosition>();
            tp.to = new Vector3(-4 * h + nowIndex % 5 * h * 2, tp.to.y - nowIndex / 5 * h * 2, 0);
            tp.duration = 0.3f;

            LotteryGoods ggoods = gLottery.GetComponent<LotteryGoods>();
            ggoods.Init((uint)this.GetGoods[nowIndex].first, (uint)this.GetGoods[nowIndex].second, (uint)this.GetGoods[nowIndex].third);
            gLottery.name = PREFAB_LOTTERYGOODS + nowIndex;
            CtrlEventManager.AddPressListen(UtilManager.GetFullName(gLottery.transform), ShowItemDetails);
            tr = gLottery.GetComponent<TweenRotation>();
            tr.from = Vector3.forward * 360;

            nowIndex++;
            tp.AddOnFinished(CreateGoodsTen);
            TweenPlayJudge(ggoods);
        }
        else
        {
            GetGoods = null;
            nowIndex = 0;
            NGUITools.SetActive(BackBtn, true);
            NGUITools.SetActive(LotteryAgain, true);
        }
    }

    //显示物品详情
    void ShowItemDetails(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // obj is the press state: true on press shows and fills the tips box, false hides it.
        NGUITools.SetActive(ItemTips, (bool)obj);
        LotteryGoods ggoods = acceptor.GetComponent<LotteryGoods>();
        if ((bool)obj)
        {
            // The gold icon is turned on first because HeroSet turns it off again for heroes.
            NGUITools.SetActive(GoldIcon.gameObject, true);

            switch (ggoods.infoType)
            {
                //碎片
                case ShopType.Suipian:
                    SuipianSet(ggoods);
                    break;
                //装备
                case ShopType.Equip:
                    EquipSet(ggoods);
                    break;
                //道具
                case ShopType.Item:
                    ItemSet(ggoods);
                    break;
                //英雄
                case ShopType.Hero:
                    HeroSet(ggoods);
                    break;
                default:
                    break;
            }
            // The gold icon sits to the left of the sell price, one label width away.
            GoldIcon.localPosition = SellMoney.transform.localPosition + Vector3.left * SellMoney.width;
            // Bg_Details is the description height plus 10, and the whole box adds three 10-pixel
            // gaps to the details and head heights. Example: a description of 40 and a head of 80
            // give 50 and 160.
            this.Bg_Details.height = this.ItemDetails.height + Spacing;
            Head.transform.localPosition = this.ItemDetails.transform.localPosition;
            // The head goes at the description's position, raised above the details background by
            // its height plus 5 when that background is shown.
            if (NGUITools.GetActive(this.Bg_Details.gameObject))
            {
                this.Head.transform.localPosition += Vector3.up * (this.Bg_Details.height + 5);
            }
            UISprite ss = ItemTips.GetComponent<UISprite>();
            ss.height = Spacing + this.Bg_Details.height + Spacing + this.Head.height + Spacing;

            Transform tr = acceptor.transform;
            // Linghui items sit under Bg_Blue, so the tips go to the item's position scaled by its
            // parent's x scale.
            if (m_boxType == ChoukaType.Linghui)
            {
                this.ItemTips.transform.localPosition = (Vector3)(tr.localPosition * tr.parent.localScale.x);
                return;
            }
            // For items right of centre, if the scaled x plus half the tips width passes 480, the
            // tips are pinned with their right edge at 480. They are then raised by half the
            // item's height plus the box and item y. Otherwise they follow the scaled item
            // position, raised by half the item's height plus the box y. Example: x 400, scale 1
            // and width 300 give 550 > 480, so x becomes 330.
            if (tr.localPosition.x > 0)
            {
                this.ItemTips.transform.localPosition = (tr.localPosition.x * this.BoxCenter.transform.localScale.x + ss.width / 2) > 480 ? Vector3.right * (480 - ss.width / 2) + Vector3.up * (acceptor.GetComponent<UITexture>().height / 2 + this.BoxCenter.transform.localPosition.y + tr.localPosition.y) : tr.localPosition * this.BoxCenter.transform.localScale.x + Vector3.up * (acceptor.GetComponent<UITexture>().height / 2 + this.BoxCenter.transform.localPosition.y);
            }
            else
                this.ItemTips.transform.localPosition = (tr.localPosition.x * this.BoxCenter.transform.localScale.x - ss.width / 2)<-480 ? Vector3.left * (480 - ss.width / 2) + Vector3.up * (acceptor.GetComponent<UITexture>().height / 2 + this.BoxCenter.transform.localPosition.y + tr.localPosition.y) : tr.localPosition * this.BoxCenter.transform.localScale.x + Vector3.up * (acceptor.GetComponent<UITexture>().height / 2 + this.BoxCenter.transform.localPosition.y);
        }
    }

    /// <summary>
    /// Fills the tips for a fragment. Equipment and scroll fragments look up the equipment they
    /// turn into; hero fragments look up the hero.
    /// </summary>
    void SuipianSet(LotteryGoods lGoods)
    {
        CSuipianInfo del = lGoods.GetSuipianInfo();
        SellMoney.text = del.sellValue.ToString();
        SuipianType del2 = (SuipianType)del.type;
        switch (del2)
        {
            case SuipianType.Juanzhou:
            case SuipianType.Equip:
                {
                    CEquipInfo equipInfo = DataManager.GetEquipInfo(del.changeId);
                    Head.mainTexture = ResourceManager.GetItemTexture(equipInfo.iconId.ToString());
                    this.ItemDetails.text = del.content;
                    int playerSuipianCount = UtilManager.GetPlayerManager().GetSuipianCount((uint)del.id);
                    // NGUI colour tags show the owned count in green once it reaches the required
                    // count and in red before that. Example: 3 owned of 10 needed shows
                    // [ff0000]3[-]/[00ff00]10[-].
                    ItemName.text = string.Format(equipInfo.name +
                        UtilManager.SuipianName + "([{0}]{1}[-]/[00ff00]{2}[-])", playerSuipianCount >= equipInfo.hechengValue ? "00ff00" : "ff0000", playerSuipianCount, equipInfo.hechengValue);
                    NeedLv.text = string.Empty;
                    break;
                }
            case SuipianType.Hero:
                {
                    CHeroInfo heroInfo = DataManager.GetHeroInfo(del.changeId);
                    HeroInfo heroInfo3 = UtilManager.GetHeroManager().GetHeroInfo((uint)del.changeId);
                    // For a hero below five stars, or not owned, the target is the fragment's
                    // count for an unowned hero, or the star-up cost at the hero's current star.
                    // At five stars or more, the name shows MAX.
                    if (heroInfo3 == null || (int)heroInfo3.star < 5)
                    {
                        uint num = (heroInfo3 == null) ? del.count : DataManager.GetStarCost(heroInfo3.star).count;
                        int playerSuipianHeroCount = UtilManager.GetPlayerManager().GetSuipianHeroCount(heroInfo.id);
                        ItemName.text = string.Format(UtilManager.SuipianHeroName + "{0}([{1}]{2}[-]/[00ff00]{3}[-])", heroInfo.name, playerSuipianHeroCount >= num ? "00ff00" : "ff0000", playerSuipianHeroCount, num);
                    }
                    else
                    {
                        ItemName.text = UtilManager.SuipianHeroName + heroInfo.name + "(MAX)";
                    }
                    Head.mainTexture = ResourceManager.GetHeroHeadTexture(heroInfo.id.ToString(), false);
                    this.ItemDetails.text = del.content;
                    NeedLv.text = "[00ff00]需要等级: " + 1;
                    break;
                }
            default:
                break;
        }
    }

    private void HeroSet(LotteryGoods lGoods)
    {
        CHeroInfo heroInfo = lGoods.GetHeroInfo();
        ItemName.text = heroInfo.name;
        Head.mainTexture = ResourceManager.GetHeroHeadTexture(heroInfo.id.ToString());
        this.ItemDetails.text = heroInfo.desc;
        NeedLv.text = "[00ff00]需要等级: " + 1;   
        // Heroes show no sell price, and the gold icon is hidden.
        this.SellMoney.text = string.Empty;
        NGUITools.SetActive(GoldIcon.gameObject, false);
    }

    private void ItemSet(LotteryGoods lGoods)
    {
        CItemInfo cii = lGoods.GetItemInfo();
        ItemName.text = cii.name;
        Head.mainTexture = ResourceManager.GetItemTexture(cii.iconId.ToString());
        this.ItemDetails.text = cii.desc;
        NeedLv.text = string.Empty;
        this.SellMoney.text = cii.sellValue.ToString();
    }
    private void EquipSet(LotteryGoods lGoods)
    {
        CEquipInfo equipInfo = lGoods.GetEquitInfo();
        ItemName.text = equipInfo.name;
        Head.mainTexture = ResourceManager.GetItemTexture(equipInfo.iconId.ToString());
        SellMoney.text = equipInfo.sellValue.ToString();
        // Equipment with a use level of exactly 500 is shown as a synthesis entry: no level line,
        // and the name without its last two characters. That name must therefore be at least two
        // characters long.
        if (equipInfo.useLevel == 500)
        {
            NeedLv.text = string.Empty;
            this.ItemDetails.text = "可以合成" + equipInfo.name.Substring(0, equipInfo.name.Length - 2);
        }
        else
        {
            this.ItemDetails.text = "[ffcc77]" + UtilManager.GetEquipAttributeString(equipInfo.addInfos);
            // The required level is red when it is above the player's level and green otherwise.
            NeedLv.text = string.Format("{0}需要等级: {1}", equipInfo.useLevel > UtilManager.GetPlayerInfo().level ? "[ff0000]" : "[00ff00]", equipInfo.useLevel);
        }
    }

    /// <summary>
    /// Shows this panel and TavernPanel again and replays tp and tr, the tweens that TweenPlayJudge
    /// stopped for a hero. tp still holds its finish callback, so the reveal continues with the
    /// next item.
    /// </summary>
    public void ContineTween()
    {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(TavernPanel.instance_.gameObject, true);

        tp.PlayForward();
        tr.PlayForward();
    }

    void Start()
    {
        // Static reference to the most recently started panel.
        Instance_ = this;
        // Listeners are keyed by the buttons' full hierarchy names, so the buttons must keep their
        // names.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(LotteryAgain.transform), AgainClick);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(BackBtn.transform), BackClick);
    }

    void Update()
    {

    }
}
