/*
 * Sits on a UI control and forwards its input messages (click, input change, submit, drag, drop,
 * press) to CtrlEventManager, which finds callbacks by the control's full transform path. Clicks
 * are throttled and play a click sound before dispatch, while the other events pass straight
 * through with their argument boxed as the payload.
 */
using UnityEngine;

/**
 * @brief 组件监听接口类
 */
public class CtrlEventAcceptor : MonoBehaviour
{
	/// <summary>
	/// 按钮触发的间隔时间
	/// </summary>
	float btn_time;

    /// <summary>
    /// Cache filled by GetFullName; an empty string means the path has not been computed yet.
    /// </summary>
    string ctrlName_ = string.Empty;  //控件全路径名称
	float btn_ReTime = 0.3f;

    void Start()
    {
        btn_time = Time.time;
    }

	public void OnClick()
	{
		// A click within btn_ReTime of the last accepted click, or of Start, is dropped: clicks at
		// 1.0 s and 1.2 s dispatch only the first.
		if( Time.time - btn_time < btn_ReTime)
		{
			return;
		}

        string AudioPath = GamePath.S_PATH_AUDIO + "Main/OnClick" ;
        AudioManager.Instance_.AddAudio(AudioPath,false,1.0f);

		btn_time = Time.time;
		object param = 0;
        CtrlEventManager.ExecuteCallBack(this, CtrlEventId.ON_CLICK, param);
	}

	/// <summary>
	/// Input输入框变化
	/// </summary>
	/// <param name="input">触发的input组件</param>
	void OnInputChanged(UIInput input)
    {
		object param = input;
        CtrlEventManager.ExecuteCallBack(this, CtrlEventId.ON_INPUT_CHANGE, param);
    }

	/// <summary>
	/// 输入框提交时调用
	/// </summary>
	void OnSubmit(string text)
    {
        object param = text;
        CtrlEventManager.ExecuteCallBack(this, CtrlEventId.ON_SUBMIT, param);
    }

    void OnDrag(Vector2 delta)
    {
        object param = delta;
        CtrlEventManager.ExecuteCallBack(this, CtrlEventId.ON_DRAG, param);
    }

    void OnDrop(GameObject go)
    {
        object param = go;
        CtrlEventManager.ExecuteCallBack(this, CtrlEventId.ON_DROP, param);
    }

    void OnPress( bool isDown)
    {
        object param = isDown;
        CtrlEventManager.ExecuteCallBack(this, CtrlEventId.ON_PRESS, param);
    }

    public string GetFullName()
    {
        // The path is computed once and then reused, so moving the control in the hierarchy later
        // does not change the name used for dispatch.
        if( string.Empty == this.ctrlName_)
        {
            this.ctrlName_ = UtilManager.GetFullName(transform);
        }

        return this.ctrlName_;
    }
}
