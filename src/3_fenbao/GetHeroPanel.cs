/*
 * Shows a newly obtained hero card. Init fills the background, name and card, and uses the soul
 * count to decide what the first click reveals. Start sends a click on the background to
 * ChangePanel, sends both back buttons to QuitAndContineTween, and plays an opening sound.
 * ChangePanel either spawns the hero's Spine model and completes matching grow tasks, or shows the
 * card turned into soul stones. Closing resumes the lottery tween, shows the hero panel again if
 * it exists, and destroys this object; OnDestroy then resets the model material's render queue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections.Generic;

public class GetHeroPanel : MonoBehaviour {

    private byte WantShowType;
    byte ShowHero = 1, ShowCardToSoul = 2;
    public UISprite bg;
    public hero_Card heroCard;
    public GameObject NewHero;
    public Transform Btn_Back_NewHero;
    string liliangName = "card_att_str_big", zhiliName = "card_att_int_big", minjieName = "card_att_agi_big";
    public UILabel HeroName;
    public GameObject CardToSoul;
    public Transform Btn_Back_CardToSoul;
    public UILabel ShuomingLabel;
    CHeroInfo Info_;
    public Transform Camera_Hero;
    uint SoulNum;
    string LiliangBG = "bg_blue", MinjieBG = "bg_red", ZhiliBG = "bg_green";

    public void Init(CHeroInfo chi, UInt32 soulNum = 1)
    {
        SoulNum = soulNum;
        Info_ = chi;
        bg.spriteName = GetSpriteName(chi.czType);
        HeroName.text = chi.name;
        heroCard.setHeroCard(chi);
        // A soulNum of 1 (the default) means the hero is new, so the model is shown. Any other
        // value, for example 3, takes the conversion branch, which shows the text ending in "*3".
        WantShowType = soulNum == 1 ? ShowHero : ShowCardToSoul;
    }

    /// <summary>
    /// Unknown growth types fall through to the Liliang background, the same as Liliang itself.
    /// </summary>
    private string GetSpriteName(byte p)
    {
        switch ((ChengzhangType)p)
        {
            case ChengzhangType.Liliang:
            default:
                return LiliangBG;
            case ChengzhangType.Minjie:
                return MinjieBG;
            case ChengzhangType.Zhili:
                return ZhiliBG;
        }
    }

    // Use this for initialization
    void Start()
    {
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(bg.transform), ChangePanel, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Back_CardToSoul), QuitAndContineTween, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Back_NewHero), QuitAndContineTween, 0);
        string str = GamePath.S_PATH_AUDIO + "Common/OpenBox";
        AudioManager.Instance_.AddAudio(str, false, 1f, null, 0f);
    }

    void QuitAndContineTween(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        if (LotteryPanel.Instance_ != null)
        {
            LotteryPanel.Instance_.ContineTween();
        }
        if (HeroPanel.instance_ != null)
        {
            HeroPanel.instance_.gameObject.SetActive(true);
        }
        Destroy(gameObject);
    }

    Material mat;
    /// <summary>
    /// The material came from Resources.Load, so it is the loaded asset itself. Without this reset,
    /// the raised queue set in ChangePanel would stay on it after the panel closes.
    /// </summary>
    void OnDestroy()
    {
        if (mat != null)
        {
            mat.renderQueue = 3000;
        }
    }

    void ChangePanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The handler removes its own listener first, so a second click cannot spawn another model
        // or complete the tasks twice.
        CtrlEventManager.RemoveCallBack(UtilManager.GetFullName(bg.transform), CtrlEventId.ON_CLICK);

        if (WantShowType == ShowHero)
        {
            NGUITools.SetActive(heroCard.gameObject, false);
            NGUITools.SetActive(NewHero, true);
            GameObject obj_ = SpineMgr.AddSpine(Camera_Hero.transform, Info_.id);
            obj_.transform.localScale = Vector3.one * 1.5f;
            SpineMgr.ChangeSpineAnimation(obj_, SpineStr.go, true);
            
            string str = GamePath.S_PATH_SPINE + Info_.id + "/" + Info_.id + "_m";
            mat = Resources.Load<Material>(str);
            // Five above the panel's starting queue keeps the Spine model drawn over this panel's
            // widgets.
            mat.renderQueue = GetComponent<UIPanel>().startingRenderQueue + 5;
            FinishGrowTask_GetHero(GrowTaskType.CallHero);
            FinishGrowTask_GetHero(GrowTaskType.CallHero1);
        }
        else
        {
            ShuomingLabel.text = "已拥有该英雄,并转换为灵魂石*" + SoulNum;
            Transform tra = heroCard.transform;
            tra.localRotation = Quaternion.identity;
            tra.localScale = Vector3.one * 0.8f;
            tra.localPosition = Vector3.up * 50;
            NGUITools.SetActive(CardToSoul, true);
        }
    }

    /// <summary>
    /// Finishes every task of the given type whose first condition equals this hero's id.
    /// ChangePanel calls it for both CallHero and CallHero1.
    /// </summary>
    void FinishGrowTask_GetHero(GrowTaskType gtt)
    {
        List<CGrowTask> gTaskList = DataManager.GetGrowTaskList(gtt);
        foreach (CGrowTask item in gTaskList)
        {
            if (Info_.id == (uint)item.condition[0])
            {
                GrowTaskMgr.GetInstance().FinishTask(item.id);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
