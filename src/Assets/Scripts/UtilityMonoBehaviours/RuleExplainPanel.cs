/*
 * Rule-text popup that registers itself as the static instance on Start and wires both quit
 * buttons to Quit. It closes by playing its TweenScale backwards and deactivating itself when the
 * tween finishes, while Clear destroys the object outright.
 */
using UnityEngine;

public class RuleExplainPanel : MonoBehaviour {
    public UILabel content;
    public UISprite btn_quit1;
    public UISprite btn_quit2;
    private TweenScale CloseAnimation;
    public static RuleExplainPanel instance_ = null;
	void Start () {
        instance_ = this;
        CloseAnimation = gameObject.GetComponent<TweenScale>();
        UtilManager.SetClipPanelWork(transform);
        //添加按钮监听
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit1.transform), Quit);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit2.transform), Quit);
	}
    private void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        CloseAnimation.PlayReverse();
        // Close unhooks itself from the tween, so repeated Quit calls do not leave Close callbacks
        // stacked.
        CloseAnimation.AddOnFinished(Close);
    }

    private void Close()
    {
        CloseAnimation.RemoveOnFinished(new EventDelegate(Close));
        gameObject.SetActive(false);
    }
    public void Clear()
    {
        Object.Destroy(gameObject);
    }
}
