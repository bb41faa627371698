/*
 * Shakes a transform by jumping it 5 units left, right, up or down from a saved rest position each
 * frame, then snapping it back when the countdown runs out. Starte must run before SetTime so that
 * pos holds the rest position.
 */
using System;
using UnityEngine;

public class ShakeCtrl : MonoBehaviour
{
    public bool beginFlag_ = false;
    private UnityEngine.Vector3 pos;

    public float time_ = 0;

    public void Starte()
    {
        pos = transform.localPosition;
    }

    public void SetTime(float time)
    {
        beginFlag_ = true;
        time_ = time;
    }
    
    public void Update()
    {
        if (beginFlag_)
        {
            if (time_ <= 0)
            {
                beginFlag_ = false;
                transform.localPosition = pos;
                return;
            }

            int ranDir = MyRandom.Range(1, 5);
            if (ranDir == 1)
            {
                transform.localPosition = new Vector3(pos.x + 5, pos.y, pos.z);
            }
            else if (ranDir == 2)
            {
                transform.localPosition = new Vector3(pos.x - 5, pos.y, pos.z);
            }
            else if (ranDir == 3)
            {
                transform.localPosition = new Vector3(pos.x, pos.y + 5, pos.z);
            }
            else if (ranDir == 4)
            {
                transform.localPosition = new Vector3(pos.x, pos.y - 5, pos.z);
            }
            // Counts down a fixed 0.02 per frame rather than elapsed time, so SetTime(0.1f) shakes
            // for roughly five frames.
            time_ -= 0.02f;
        }
    }
}
