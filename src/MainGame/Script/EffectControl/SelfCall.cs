/*
 * Fires a completion callback with the stored effect id after a delay, using Unity's Invoke. Each
 * SetCallTime restarts the timer, and callbacks added by earlier calls stay subscribed and fire
 * too.
 */
using UnityEngine;

public class SelfCall : MonoBehaviour
{
    public delegate void CompleteDelegate(string id);
    private event CompleteDelegate Complete;
    private float time_;
    public string effectID;

    public void SaveAnimationID( string id )
    {
        effectID = id;
    }

    public void SetCallTime(float time, string id, CompleteDelegate cb = null)
    {
        CancelInvoke("CallSelf");
        time_ = time;
        effectID = id;
        this.Complete += cb;
        Invoke("CallSelf", time_);
    }

    private void CallSelf()
    {
        if( gameObject == null )
        {
            return;
        }
        if (Complete != null)
        {
            Complete( effectID );
        }
    }
}
