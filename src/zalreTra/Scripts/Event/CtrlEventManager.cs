/*
 * Keeps one static registry of callbacks, each bound to a control path and an event id, and
 * dispatches events raised by CtrlEventAcceptor to them. Every Add method ends in
 * AddCallBack(CallBackInfo), which replaces any earlier entry with the same path and event, so
 * each pair has at most one callback. The flag given at registration is handed back to the
 * callback on dispatch, letting one callback serve several controls. Entries stay until they are
 * removed one by one or cleared together.
 */
using System.Collections.Generic;

public class CallBackInfo
{
    public string name_; //针对窗口内的哪个控件
    public int eventId_; //控件上取的哪个事件， 点击事件还是Input输入事件，还是提交事件
    public int flag_; //控件具体对象，相当于一些点击到了某个特定的UI窗口上的某一个控件
    public StaticCallBack cb_; //回调函数

    public CallBackInfo(string name, int eventId, int flag, StaticCallBack cb)
    {
        this.name_ = name;
        this.eventId_ = eventId;
        this.flag_ = flag;
        this.cb_ = cb;
    }
};

public class CtrlEventManager
{
    static List<CallBackInfo> s_CallBacks = new List<CallBackInfo>();
    public static void ExecuteCallBack(CtrlEventAcceptor acceptor, int eventId, object obj)
    {
        string name = acceptor.GetFullName();
        UtilManager.Log("click name is " + name);
        // Linear scan in registration order; only the first entry matching both path and event
        // runs.
        foreach (CallBackInfo cb in s_CallBacks)
        {
            if (cb.name_ == name && cb.eventId_ == eventId)
            {
                cb.cb_(acceptor,cb.flag_, obj);
                break;
            }
        }
    }

    public static void AddClickListen(string name,StaticCallBack cb,int flag = 0)
    {
        CallBackInfo info = new CallBackInfo(name, CtrlEventId.ON_CLICK, flag,cb);
        CtrlEventManager.AddCallBack(info);
    }

    public static void AddPressListen(string name, StaticCallBack cb, int flag = 0)
    {
        CallBackInfo info = new CallBackInfo(name, CtrlEventId.ON_PRESS, flag, cb);
        CtrlEventManager.AddCallBack(info);
    }

    public static void AddDragListen(string name, StaticCallBack cb, int flag = 0)
    {
        CallBackInfo info = new CallBackInfo(name, CtrlEventId.ON_DRAG, flag, cb);
        CtrlEventManager.AddCallBack(info);
    }

    public static void AddDropListen(string name, StaticCallBack cb, int flag = 0)
    {
        CallBackInfo info = new CallBackInfo(name, CtrlEventId.ON_DROP, flag, cb);
        CtrlEventManager.AddCallBack(info);
    }

    public static void AddInputChangeListen(string name, StaticCallBack cb, int flag = 0)
    {
        CallBackInfo info = new CallBackInfo(name, CtrlEventId.ON_INPUT_CHANGE, flag, cb);
        CtrlEventManager.AddCallBack(info);
    }

    public static void AddSubmitListen(string name, StaticCallBack cb, int flag = 0)
    {
        CallBackInfo info = new CallBackInfo(name, CtrlEventId.ON_SUBMIT, flag, cb);
        CtrlEventManager.AddCallBack(info);
    }

    public static void AddCallBack(string name, int eventId, int flag, StaticCallBack cb)
    {
        CallBackInfo info = new CallBackInfo(name, eventId,flag, cb);
        CtrlEventManager.AddCallBack(info);
    }

    /// <summary>
    /// Replacing rather than skipping means that registering a path and event again swaps in the
    /// new callback and flag, and the new entry moves to the end of the list.
    /// </summary>
    public static void AddCallBack(CallBackInfo cb)
    {
        if(false == IsCBExist(cb ))
        {
            s_CallBacks.Add(cb);
        }
        else
        {
            RemoveCallBack(cb.name_, cb.eventId_);
            s_CallBacks.Add(cb);
        }
    }

    public static void RemoveCallBack(string name,int eventId)
    {
        // Removing inside foreach works only because the loop breaks at once; at most one entry is
        // removed.
        foreach(CallBackInfo cb in s_CallBacks)
        {
            if(cb.name_ == name && cb.eventId_ == eventId)
            {
                s_CallBacks.Remove(cb);
                break;
            }
        }
    }

    public static void RemoveAllCallBack()
    {
        s_CallBacks.Clear();
    }

    /// <summary>
    /// Matches on path and event id only; flag and callback are not compared.
    /// </summary>
    private static bool IsCBExist(CallBackInfo cb)
    {
        foreach( CallBackInfo tcb in s_CallBacks)
        {
            if( cb.name_ == tcb.name_ && cb.eventId_ == tcb.eventId_)
            {
                return true;
            }
        }
        return false;
    }
}
