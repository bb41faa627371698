/*
 * Shows unlock notices one after another. Init displays the first name and sprite from
 * index-matched lists, applies that unlock's effect on MainPanel, keeps copies of the remaining
 * entries and plays the scale tween in. A click on the black background plays the tween back. If
 * entries remain, RePlayFinished calls Init on them; otherwise DestroyFinished removes the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnLockPanel : MonoBehaviour
{
    private void Start()
    {
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Bg_Black), BlackClick);
    }

    void BlackClick(CtrlEventAcceptor acceptor, int flag = 0, object obj = null)
    {
        // UnLocks becomes null once the last entry is shown, which selects the destroy path.
        if (UnLocks != null && UnLocks.Count > 0)
        {
            bg_Content.AddOnFinished(RePlayFinished);

            Debug.Log(UnLocks[0]);
        }
        else
        {
            bg_Content.AddOnFinished(DestroyFinished);
        }

        // Init disabled the tween, so it is enabled again before it plays back.
        bg_Content.enabled = true;

        bg_Content.PlayReverse();
    }

    void DestroyFinished()
    {
        Destroy(gameObject);
    }

    void RePlayFinished()
    {
        // Shows the next entry, then unhooks itself so the next close can choose its path again.
        Init(UnLocks, SpriteNames);

        bg_Content.RemoveOnFinished(new EventDelegate(RePlayFinished));
    }

    List<string> UnLocks;

    List<string> SpriteNames;

    /// <summary>
    /// unlocks and sprNames must both be non-empty and index-matched; element 0 is the one shown
    /// now.
    /// </summary>
    public void Init(List<string> unlocks, List<string> sprNames)
    {
        bg_Content.enabled = false;
        
        UnLockLabel.text = "已解锁!" + unlocks[0];

        UnLockImg.spriteName = sprNames[0];

        // Only some names change MainPanel: two recolour their controls to white and one calls
        // OpenItem. The rest do nothing here.
        switch (unlocks[0])
        {
            case "装备附魔":
                MainPanel.instance_.fumoDetails.color = Color.white;
                MainPanel.instance_.btn_fumo.color = Color.white;
                break;
            case "商店":
                MainPanel.instance_.buyDetails.color = Color.white;
                MainPanel.instance_.ShangrenImg.color = Color.white;
                break;
            case "竞技场功能":
                MainPanel.instance_.OpenItem();
                break;
            case "公会":

                break;

            case "世界挑战":

                break;
            default:
                break;
        }

        // Copies keep the caller's lists unchanged by RemoveAt, and each notice shortens the
        // copies by one entry.
        if (unlocks.Count > 1)
        {
            UnLocks = new List<string>();
            SpriteNames = new List<string>();

            UnLocks.AddRange(unlocks);
            SpriteNames.AddRange(sprNames);

            UnLocks.RemoveAt(0);
            SpriteNames.RemoveAt(0);
        }
        else
        {
            UnLocks = null;
            SpriteNames = null;
        }

        bg_Content.PlayForward();
    }

    static Dictionary<string, int> em;

    public Transform Bg_Black;

    public UILabel UnLockLabel;

    public TweenScale bg_Content;

    public UISprite UnLockImg;

    // Update is called once per frame
    void Update()
    {

    }
}
