/*
 * Holds inspector references for the challenge screen; its only behaviour is turning on
 * clipped-panel handling for its transform in Start.
 */
using UnityEngine;

public class ChallengePanel : MonoBehaviour {
    public UISprite[] maplist;
    public UIScrollView MapListObj;
	public UILabel lab_left;//左边挑战书的次数
	
	public UISprite btn_rule;//规则栏
	public UISprite btn_shop;//商城
	public UISprite btn_refresh;//刷新
	public UISprite btn_quit;//关闭界面

	private string PREFAB_HEAD = "HeroHeadItem";//英雄头像
	
	void Start () {
		UtilManager.SetClipPanelWork(transform);
	}
}
