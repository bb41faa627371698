/*
 * Shows one point on a stage map. setMapItem stores the point and its open flag, and hides the
 * item when the point is null. Otherwise it loads the icon from the CMapPoint config, tints it
 * gray when locked, and shows a star row with the earned stars lit.
 */
using UnityEngine;

public class MapItem : MonoBehaviour
{
	public UITexture mp_icon;
	public UISprite[] mp_star;

	public map_point MapPointInfo;
	public bool isMapPointOpen;

	private string openStar = "6";
	private string closeStar = "7";

	// Use this for initialization
	void Start ()
	{

	}
	
	public void setMapItem(map_point mapinfo,bool isOpen) {
		this.MapPointInfo = mapinfo;
		this.isMapPointOpen = isOpen;
		// The fields are assigned before this check, so a null point also clears MapPointInfo.
		if(mapinfo == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		
		// This local shadows the mp_icon field; the texture is set on this object's own UITexture.
		UITexture mp_icon = transform.GetComponent<UITexture>();
		CMapPoint mInfo = DataManager.GetMapPoint (mapinfo.point);
		mp_icon.mainTexture = ResourceManager.GetMapIconTexture(mInfo.icon);
		mp_icon.MakePixelPerfect ();
		if (isOpen == false)
		{
			mp_icon.color = Color.gray;
		}
		else
		{
			mp_icon.color = Color.white;
		}

		// The star row, the parent of the first star, is hidden when the point has no stars or
		// none are earned.
		if (mInfo.hadStar == false || mapinfo.star == 0)
		{
			mp_star[0].parent.gameObject.SetActive(false);
		}
		else
		{
			mp_star[0].parent.gameObject.SetActive(true);
			for (int i = 0;i < mp_star.Length;i++)
			{
				// For example, 2 earned stars with 3 sprites gives "6", "6", "7".
				if (i < mapinfo.star)
				{
					mp_star[i].spriteName = openStar;
				}
				else
				{
					mp_star[i].spriteName = closeStar;
				}
			}
		}
	}
}
