/*
 * Destroys its own GameObject after a delay; calling SetDestroyTime again cancels the pending
 * timer and restarts it.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{
    public float time_;

    public void SetDestroyTime( float time )
    {
        CancelInvoke("DestroySelf");
        time_ = time;
        Invoke("DestroySelf", time_);
    }

    private void DestroySelf()
    {
        if( gameObject == null )
        {
            return;
        }
        Destroy( gameObject );
    }
}
