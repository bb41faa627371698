/*
 * Scrolls a three-layer background sideways with touch drags, with a coasting slowdown in Update
 * when no finger is down. OnDrag only arms isMoving. Update then moves FrontItem by each touch's x
 * delta, clamped to [-480, 480], and sets MiddleItem to half and BackItem to 1/9.6 of that
 * position for parallax. MoveToItem snaps every layer to a fixed spot for a named button.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragBG : MonoBehaviour {

    public Transform BackItem;

    public Transform FrontItem;

    public Transform MiddleItem;

    private int maxRight = 480;

    private int maxLeft = -480;

    public static DragBG instance;

    private List<string> leftStr = new List<string>() { "Btn_Arena", "Btn_Buy", "Btn_Fumo", "Btn_Mail", "Btn_Gate1" };

    private List<string> centerStr = new List<string>() { "Btn_Gate", "Btn_Chouka" };

    private float Speed;

    private float Acceleration;

    private bool isMoving;

    /// <summary>
    /// DragBG.instance is only valid after this Start runs; FirstHelpManager calls MoveToItem
    /// through it.
    /// </summary>
    void Start() 
    { 
        instance = this;   
    }

    void Update()
    {
        if (isMoving&&Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Moved)
            {
                float curX = FrontItem.localPosition.x;
                Speed = t.deltaPosition.x; 
                // At an edge, further motion outward is ignored. The next two checks trim the step
                // so it lands exactly on the limit: x = 470 with delta 20 gives a step of 10.
                if ((curX >= maxRight&&Speed>0)||(curX<=maxLeft&&Speed<0)) 
                    return;
                if (curX + Speed > maxRight)
                { Speed = maxRight - curX; }
                if (curX + Speed < maxLeft)
                { Speed = maxLeft - curX; }
                FrontItem.localPosition += Vector3.right * Speed;
                MiddleItem.localPosition = FrontItem.localPosition / 2;
                BackItem.localPosition = FrontItem.localPosition / 9.6f;
               
                // The deceleration is a fiftieth of the last step, with the opposite sign. If
                // coasting starts from a step of 10, it loses 0.2 per frame and stops after about
                // 50 frames.
                Acceleration = Speed / 50 * -1;
            }
            else if (t.phase == TouchPhase.Ended)
            {
                Speed = 0;  Acceleration = 0;
                isMoving = false;
            }
        }

        // Runs only on the GameObject named drag, and only while Speed and Acceleration have
        // opposite signs, that is, until the slowdown has used up the speed.
        if (Input.touchCount == 0 && name == "drag") //惯性再滑动
        {
            if ((Speed > 0 && Acceleration < 0) || (Speed < 0 && Acceleration > 0))
            {
                Speed += Acceleration;
                float curX = FrontItem.localPosition.x;
                if ((curX >= maxRight && Speed > 0) || (curX <= maxLeft && Speed < 0)) 
                    return;
                if (curX + Speed > maxRight)
                { Speed = maxRight - curX; }
                if (curX + Speed < maxLeft)
                { Speed = maxLeft - curX; }
                FrontItem.localPosition += Vector3.right * Speed;
                MiddleItem.localPosition = FrontItem.localPosition / 2;
                BackItem.localPosition = FrontItem.localPosition / 9.6f;
            }               
        }
    }

    void OnDrag(Vector2 delta)
    {
        isMoving = true;
    }

    /// <summary>
    /// Names in leftStr push the front layer to maxRight, names in centerStr reset every layer to
    /// 0, and any other name leaves the view unchanged.
    /// </summary>
    public void MoveToItem(string itemName)
    {
        if (leftStr.Contains(itemName))
        {
            FrontItem.localPosition = Vector3.right * maxRight;
            MiddleItem.localPosition = FrontItem.localPosition / 2;
            BackItem.localPosition = FrontItem.localPosition / 9.6f;  
        }
        else if (centerStr.Contains(itemName))
        {
            FrontItem.localPosition = Vector3.zero;
            MiddleItem.localPosition = Vector3.zero;
            BackItem.localPosition = Vector3.zero;                         
        }
    }
    

}
