/*
 * Modal tip box with a title, body text, and either one centred button or an ok/no pair.
 * SetTips_Control fills the text, picks the buttons, hooks the optional callback and plays the
 * scale tween forward. A close plays the tween back, and QuitAnimationFinished hides the object
 * when it ends. Start wires the centre, quit and no buttons to close the box.
 */
using UnityEngine;

public class TipPanel_Control : MonoBehaviour
{
    public UILabel title;
    public UILabel content;

    public UISprite btn_ok;
    public UISprite btn_okmid;
    public UISprite btn_no;
    public UISprite btn_quit;

    /// <summary>
    /// The TweenScale on this object, fetched again before each use because Start does not set it.
    /// </summary>
    private TweenScale CloseAnimation;

    private void Start()
    {
        CtrlEventManager.AddClickListen(
            UtilManager.GetFullName(btn_okmid.transform), CloseTips, 0);

        CtrlEventManager.AddClickListen(
            UtilManager.GetFullName(btn_quit.transform), CloseTips, 0);

        CtrlEventManager.AddClickListen(
            UtilManager.GetFullName(btn_no.transform), CloseTips, 0);
    }

    public void SetTips_Control(string tips_name, string tips_content, int btnCount = 1 ,StaticCallBack cb = null)
    {
        // btnCount 1 shows only the centre button and 2 shows ok and no; any other value leaves
        // button visibility as it was.
        if(btnCount == 1)
        {
            btn_ok.gameObject.SetActive(false);
            btn_no.gameObject.SetActive(false);
            btn_okmid.gameObject.SetActive(true);

            if (cb != null)
            {
                CtrlEventManager.AddClickListen(
                    UtilManager.GetFullName(btn_okmid.transform), cb, 0);
            }

            // Closing hangs on the press event while the callback uses click, so the same button
            // both runs cb and starts the close.
            CtrlEventManager.AddPressListen(
                UtilManager.GetFullName(btn_okmid.transform), CloseTips, 0);
        }
        else if(btnCount == 2)
        {
            btn_ok.gameObject.SetActive(true);
            btn_no.gameObject.SetActive(true);
            btn_okmid.gameObject.SetActive(false);

            // In the two-button case cb is registered even when it is null. The no button closes
            // only through its listener from Start.
            CtrlEventManager.AddClickListen(
                    UtilManager.GetFullName(btn_ok.transform), cb, 0);

            CtrlEventManager.AddPressListen(
                UtilManager.GetFullName(btn_ok.transform), CloseTips, 0);
        }

        title.text = tips_name;
        content.text = tips_content;

        // The box must be active before its tween plays.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        
        CloseAnimation = gameObject.GetComponent<TweenScale>();
        CloseAnimation.PlayForward();
    }

    /// <summary>
    /// Parameterless overload for calls from code; the other overload matches the event listener
    /// signature. Both play the scale tween back and hide the box when it finishes.
    /// </summary>
    public void CloseTips()
    {
        CloseAnimation = gameObject.GetComponent<TweenScale>();
        CloseAnimation.PlayReverse();
        CloseAnimation.AddOnFinished(QuitAnimationFinished);
    }

    public void CloseTips(CtrlEventAcceptor acceptor, int flag = 0, object obj = null)
    {
        CloseAnimation = gameObject.GetComponent<TweenScale>();
        CloseAnimation.PlayReverse();
        CloseAnimation.AddOnFinished(QuitAnimationFinished);
    }

    /// <summary>
    /// 退出动画结束后自动退出界面
    /// </summary>
    private void QuitAnimationFinished()
    {
        // Unhooks itself so later closes do not stack this handler, then hides the box.
        CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
        gameObject.SetActive(false);
    }
}
