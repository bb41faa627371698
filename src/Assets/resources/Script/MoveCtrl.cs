/*
 * Tweens its GameObject to a local position with a TweenPosition, adding the component only if
 * absent. On finish it clears the move effect and calls FightPanel.MoveCB. StopMove and
 * ContinueMove pause and resume by toggling the tween's enabled flag.
 */
using UnityEngine;

public class MoveCtrl : MonoBehaviour
{
	public TweenPosition gb;
	
	public void Start ()
	{
	}
	
	
	
	public void MoveTo(Vector3 to,float time)
	{
		gb = gameObject.GetComponent<TweenPosition>();
		if(gb == null)
			gb = gameObject.AddComponent<TweenPosition>();
		
		// The tween always starts from the object's current local position.
		gb.from = transform.localPosition;
		gb.to = to;
		gb.duration = time;
		
		gb.PlayForward();
		gb.ResetToBeginning();
		gb.enabled = true;
		
		gb.AddOnFinished(new EventDelegate.Callback(MoveFinish));
		//移动的特效
		//1. 偏移
		SkillManager.MoveAni(transform);

	}
	
	public void MoveFinish()
	{
		// The finish handler removes itself by passing an equal delegate, so each MoveTo re-adds
		// it.
		gb.RemoveOnFinished(new EventDelegate(new EventDelegate.Callback(MoveFinish)));
			
		//移动的特效
		//1. 删除偏移
		SkillManager.MoveAni_end(transform);
		
		FightPanel.MoveCB(gameObject);
	}
	
	public void StopMove()
	{
		gb = gameObject.GetComponent<TweenPosition>();
		if(gb == null)
			return;
		
		gb.enabled = false;
	}
	
	public void ContinueMove()
	{
		gb = gameObject.GetComponent<TweenPosition>();
		if(gb == null)
			return;
		
		gb.enabled = true;
	}
}
