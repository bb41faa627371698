/*
 * playJump does nothing. The finish handlers detach themselves from the TweenPosition, and the
 * rise handler then plays the tween in reverse.
 */
using UnityEngine;

public class SpineJump : MonoBehaviour
{
	Vector3 from;
	TweenPosition JumpAni;
	void Start ()
	{
	}
	public void playJump(float JumpTime, int JumpLength = 200)
	{
	}
	void JumpUpFinished ()
	{
		JumpAni.RemoveOnFinished(new EventDelegate(JumpUpFinished));
		JumpAni.PlayReverse ();
	}
	void JumpFinished ()
	{
		JumpAni.RemoveOnFinished(new EventDelegate(JumpFinished));
	}
}
