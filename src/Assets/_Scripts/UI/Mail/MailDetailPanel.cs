/*
 * Shows one mail's title and body and, when the mail carries rewards, builds a goods list under
 * the body with money rows first and item icons in rows of four. Init fills the labels, creates
 * and lays out the list, sizes it, then plays the scale tween forward. On finishing, StarFinished
 * swaps the tween's finish callback, so the reverse play started by a background click ends in
 * EndFinished, which refreshes MailPanel and hides the panel. Disabling destroys the goods list,
 * so each Init builds a new one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MailDetailPanel : MonoBehaviour 
{
    public UILabel m_TitleLabel;
    public UILabel m_ContentLabel;
    public Transform MainContent;

    public UILabel Back_Msg;
    public TweenScale Tween;
    UISprite m_GoodsList;
    public Transform Detail_bg_black;

    float GoodsTitleHeight;

    float Spacing = 10;
    int GoodsHeight = 80;
    int MoneyHeight = 50;

    string PREFAB_SETTITEM = "Sett_Item";
    string PREFAB_GOODSLIST = "GoodsList";
    string PREFAB_SELFADD = "mail_SelfAdd";

    public void Init(mail_info mail)
    {
        NGUITools.SetActive(gameObject, true);
        SetAllText(mail);
        if (mail.rewards != null&&mail.rewards.Count > 0)
        {
            // EndFinished later hands this label text to MailPanel.RemoveSelecting.
            Back_Msg.text = "领取";

            GoodsTitleHeight = m_TitleLabel.height;
            string path = GamePath.S_PATH_UI + PREFAB_GOODSLIST;
            m_GoodsList = ResourceManager.GetPrefabInstance(path, MainContent, 0, 0," ").GetComponent<UISprite>();
            SetAllGoods( mail);
            SetGoodListSize(mail);
            // Places the list Spacing below the body's bottom edge: a body at y 0 with height 120
            // puts the list at y -130.
            m_GoodsList.transform.localPosition = m_ContentLabel.transform.localPosition + Vector3.down * (m_ContentLabel.height+Spacing);
        }
        else
        {
            Back_Msg.text = "关闭";
        }
        Tween.AddOnFinished(new EventDelegate.Callback(StarFinished));
        Tween.PlayForward();
    }

    void SetAllText(mail_info mail)
    {
        m_TitleLabel.text = mail.title;
        m_ContentLabel.text = mail.desc;

        BoxCollider collider = m_ContentLabel.GetComponent<BoxCollider>();
        collider.size = new Vector3(400, m_ContentLabel.height, 0);
        // The box runs 400 wide to the right of the label's origin and its full height downward
        // from it.
        collider.center = new Vector3(200, -m_ContentLabel.height / 2, 0);
    }


    void SetAllGoods(mail_info mail)
    {
        float GoodsListY = m_GoodsList.transform.FindChild("Title").GetComponent<UILabel>().height+Spacing;

		// Sorts rewards by type code ascending, so the list order is the same on every open.
		mail.rewards.Sort((a, b) => (int)(a.first -  b.first));
        if (mail.rewards != null && mail.rewards.Count>0)
        {
            SetGoods(mail,  -GoodsListY);
        }
    }


    void SetGoodListSize(mail_info mail)
    {
        m_GoodsList.width = 400;
        // Starts with the title plus Spacing, then adds 50 per money reward and 80 per row of four
        // items: two money rewards and five items give title + 10 + 100 + 160.
        m_GoodsList.height = (int)(GoodsTitleHeight + Spacing);
        int GoodsCount = 0;
        for (int i = 0; i < mail.rewards.Count; i++)
        {
            if (mail.rewards[i].first == 4)
            {
                m_GoodsList.height += MoneyHeight;
            }
            else
            {
                GoodsCount++;
                // True for the 1st, 5th, 9th item, so each started row of four adds height once.
                if (GoodsCount % 4 == 1)
                {
                    m_GoodsList.height += GoodsHeight;
                }
            }
        }
        BoxCollider collider = m_GoodsList.GetComponent<BoxCollider>();
        collider.size = new Vector3(m_GoodsList.width, m_GoodsList.height, 0);
        collider.center = new Vector3(m_GoodsList.width / 2, -m_GoodsList.height / 2, 0);

        m_GoodsList.GetComponent<UIDragScrollView>().scrollView = m_GoodsList.parent.GetComponent<UIScrollView>();
    }

    void StarFinished()
    {
        Tween.AddOnFinished(new EventDelegate.Callback(EndFinished));
        // Removes the delegate that just fired, so only EndFinished handles the next completion.
        Tween.RemoveOnFinished(new EventDelegate(new EventDelegate.Callback(StarFinished)));
    }

    #region 装备奖励Item   金币图片
    void SetGoods(mail_info mail,   float strPosY)
    {
        NGUITools.SetActive(m_GoodsList.gameObject, true);
        string moneyPath = GamePath.S_PATH_UI + PREFAB_SELFADD;
        // Rewards with type 4 become money rows, each placed 50 below the previous one.
        List<ThirdStr> list = mail.rewards.FindAll((a) => a.first == 4);
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = ResourceManager.CreatePrefabToParent(moneyPath, m_GoodsList.transform, Spacing, strPosY, " ");
            strPosY -= MoneyHeight;
            go.GetComponent<mail_SelfAdd>().Init(list[i].second, list[i].third);
        }

        string prePath = GamePath.S_PATH_UI + PREFAB_SETTITEM;

        list = mail.rewards.FindAll((a) => a.first != 4);
        for (int i = 0; i < list.Count; i++)
        {
            // Every fourth item after the first row drops one row: items 4 to 7 sit 80 lower.
            if (i / 4 > 0 && i % 4 == 0)
            {
                strPosY -= GoodsHeight;
            }
            GameObject go = ResourceManager.CreatePrefabToParent(prePath, m_GoodsList.transform, 0, 0, " ");
            Sett_Item item = go.GetComponent<Sett_Item>();
            // Columns are 80 apart, offset by half the icon frame so the icon's centre sits in its
            // cell.
            go.transform.localPosition = new Vector2(item.Pinzhi.width/2 + Spacing+ (i%4)*80, -item.Pinzhi.height/2 + strPosY);
            item.Init(list[i], false);
        }
    }
    #endregion

    void OnDisable()
    {
        if (m_GoodsList != null)
        {
            DestroyObject(m_GoodsList.gameObject);
        }
    }

    void OnEnable()
    {
        // Resets the scroll view to its start each time the panel opens.
        MainContent.localPosition = Vector3.up * 40;
        MainContent.GetComponent<UIPanel>().clipOffset = Vector2.zero;
    }

    void EndFinished()
    {
        // MailPanel is updated only when a mail is selected, and the panel hides either way.
        if (MailPanel.m_Instance.Selecting != null)
        {
            MailPanel.m_Instance.RemoveSelecting(Back_Msg.text);

            MailPanel.m_Instance.InitMailPanel();
        }
        NGUITools.SetActive(gameObject, false);

        Tween.RemoveOnFinished(new EventDelegate(new EventDelegate.Callback(EndFinished)));
    }

    #region event
    void DetailBack(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        Tween.PlayReverse();
        MailPanel.m_Instance.JustBack = true;
    }
    #endregion

    void Start()
    {
        // Clicking the dark backdrop plays the tween in reverse, which leads to EndFinished.
        CtrlEventManager.AddClickListen(Detail_bg_black.GetFullName(), DetailBack, 0);
		this.transform.SetClipPanelWork ();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
