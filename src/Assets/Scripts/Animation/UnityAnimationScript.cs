/*
 * Lets animation events or other scripts destroy this GameObject, or pause and resume its Animator
 * by toggling enabled. A missing Animator is quietly ignored.
 */
using UnityEngine;

public class UnityAnimationScript : MonoBehaviour
{
	/// <summary>
	/// animation成功播放後，把gameObject刪除
	/// </summary>
	public void DestoryAnimation ()
	{
		Destroy (this.gameObject);
	}
	/// <summary>
	/// 停止播放animation
	/// </summary>
	public void StopAnimation ()
	{
		var anim = this.gameObject.GetComponent<Animator> ();
        if (anim == null)
			return;
		anim.enabled = false;
	}
	/// <summary>
	/// 繼續播放animation
	/// </summary>
	public void ContinueAnimation ()
	{
		var anim = this.gameObject.GetComponent<Animator> ();
		if (anim == null)
			return;
		anim.enabled = true;
	}
}
