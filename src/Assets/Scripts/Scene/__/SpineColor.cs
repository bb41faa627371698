/*
 * Tints the Spine skeleton of the attached SkeletonAnimation by writing its R, G and B channels.
 * The timed setter stores the new color and a countdown, and Update keeps forcing that color each
 * frame until the time runs out. It then restores the stored old color and clears all saved state.
 * setSpineColor stores only oldColor, so with no countdown running the next Update puts it back.
 */
using UnityEngine;

public class SpineColor : MonoBehaviour
{
	Spine.Skeleton skeleton;
	Vector3 saveColor;
	Vector3 saveNewColor;
	float saveTime;

	void Start ()
	{
	}
	
	void Update ()
	{
		// The color is held while more than one frame's time remains; time 0.5 at 0.02s frames
		// lasts about 25 frames.
		if (saveTime > Time.deltaTime) {
			skeleton = this.gameObject.GetComponent <SkeletonAnimation> ().skeleton;
			if (skeleton.R != saveNewColor.x || skeleton.G != saveNewColor.y || skeleton.B != saveNewColor.z) {
				skeleton.R = saveNewColor.x;
				skeleton.G = saveNewColor.y;
				skeleton.B = saveNewColor.z;
			}
			saveTime -= Time.deltaTime;
		} else {
			// An all-zero saveColor marks that nothing is pending, so an old color of pure black
			// is never restored.
			if (saveColor.x != 0 || saveColor.y != 0 || saveColor.z != 0) {
				cancelColor ();
			}
		}
	}

	public void setSpineColor(Vector3 oldColor, Vector3 newColor)
	{
		skeleton = this.gameObject.GetComponent <SkeletonAnimation> ().skeleton;
		saveColor = oldColor;
		skeleton.R = newColor.x;
		skeleton.G = newColor.y;
		skeleton.B = newColor.z;
	}

	public void setSpineColor_Alpha(float a)
	{
		skeleton = this.gameObject.GetComponent <SkeletonAnimation> ().skeleton;
		skeleton.A = a;
	}

	public void setSpineColor_time(Vector3 oldColor, Vector3 newColor, float time)
	{
		skeleton = this.gameObject.GetComponent <SkeletonAnimation> ().skeleton;
		saveColor = oldColor;
		skeleton.R = newColor.x;
		skeleton.G = newColor.y;
		skeleton.B = newColor.z;
		saveNewColor = newColor;
		saveTime = time;
	}
	private void cancelColor ()
	{
		this.CancelInvoke();
		skeleton.R = saveColor.x;
		skeleton.G = saveColor.y;
		skeleton.B = saveColor.z;
		saveColor = new Vector3(0,0,0);
		saveNewColor = new Vector3(0,0,0);
		saveTime = 0;
	}

}
