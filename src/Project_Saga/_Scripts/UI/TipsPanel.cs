/*
 * Short-lived tip banner, reached through the static instance set in Awake. SetTips centres it,
 * shows the text, rewinds both colour tweens and, unless told not to, schedules AutoClearTips.
 * That fade plays the background and label tweens; when the label's tween finishes, ResetTips
 * hides the banner and rewinds both tweens for the next call.
 */
using UnityEngine;

public class TipsPanel : MonoBehaviour {

    public UISprite bg;
    public UILabel lab_tips;

    private TweenColor tc;

    public static TipsPanel instance;

    private void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {
        
	}

    /// <summary>
    /// 设置提示内容
    /// </summary>
    /// <param name="tips">提示内容</param>
    /// <param name="isClear">是否自动关闭</param>
    /// <param name="time">自动关闭时间</param>
    public void SetTips(string tips, bool isClear = true, float time = 1.5f)
    {
        // Call SetPosition after SetTips, because this resets the position to the centre.
        transform.localPosition = Vector3.zero;

        lab_tips.text = tips;

        // Cancelling a pending fade means a new tip gets its full display time, such as 1.5 s from
        // now.
        CancelInvoke("AutoClearTips");

        tc = bg.gameObject.GetComponent<TweenColor>();
        tc.ResetToBeginning();
        tc = lab_tips.gameObject.GetComponent<TweenColor>();
        tc.ResetToBeginning();

        if (isClear)
        {
            Invoke("AutoClearTips", time);
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置提示窗位置
    /// </summary>
    /// <param name="pos"></param>
    public void SetPosition(Vector3 pos)
    {
        transform.localPosition = pos;
    }

    /// <summary>
    /// 关闭提示窗
    /// </summary>
    public void CloseTips(float time = 0)
    {
        // Starts the same fade as the automatic close after time seconds.
        Invoke("AutoClearTips", time);
    }

    private void ResetTips()
    {
        CancelInvoke("AutoClearTips");
        // tc still points at the label tween, the last one set in AutoClearTips, so the handler
        // comes off the right tween before tc is reassigned below.
        tc.RemoveOnFinished(new EventDelegate(ResetTips));
        gameObject.SetActive(false);

        tc = bg.gameObject.GetComponent<TweenColor>();
        tc.ResetToBeginning();
        tc = lab_tips.gameObject.GetComponent<TweenColor>();
        tc.ResetToBeginning();
    }

    private void AutoClearTips()
    {
        tc = bg.gameObject.GetComponent<TweenColor>();
        tc.PlayForward();
        tc = lab_tips.gameObject.GetComponent<TweenColor>();
        tc.PlayForward();

        // Only the label tween's finish triggers ResetTips.
        tc.AddOnFinished(ResetTips);
    }
}
