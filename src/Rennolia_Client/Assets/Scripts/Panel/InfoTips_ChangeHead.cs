/*
 * Builds the avatar picker grid when the object starts, with five built-in heads plus one head for
 * each owned hero of tier 6 or higher. Each head is a clickable prefab whose click flag is its
 * list index, and setPlayerHead turns that index into the player's icon id. It then refreshes the
 * info and main panels and closes with a reversed scale tween.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class InfoTips_ChangeHead : MonoBehaviour {
	
	int baseHeroHead = 5;
	int strX = -220;
	int strY = 190;
	int lengthX =110;
	int lengthY =-110;
	public UIPanel HeroHeadList;
	
	List<int> HeroHeadIDList;
	public UISprite btn_close;

	string PREFAB_HEAD = "InfoTips_BtnHead";
	TweenScale CloseAnimation;

	// Use this for initialization
	void Start()
	{
		HeroHeadIDList = new List<int>();
		//添加初始头像
		for (int i = 1; i <= baseHeroHead; i++)
		{
			HeroHeadIDList.Add(i);
		}
		//添加英雄头像
		HeroManager heroMgr = UtilManager.GetHeroManager();
        foreach (HeroInfo item in heroMgr.heroList)
        {
			if(item.jie>=6){
				// Hero heads use heroId - 1 as the texture id.
				HeroHeadIDList.Add((int)item.heroId - 1);
			}
        }
		//设置Panel
		UtilManager.SetClipPanelWork(transform.parent);
		//生成图像
		string path = GamePath.S_PATH_UI + PREFAB_HEAD;
		for (int i = 0; i < HeroHeadIDList.Count;i++ )
		{
			// Lays heads out five per row, 110 apart: index 7 goes to x = -220 + 2*110 = 0 and y =
			// 190 - 110 = 80.
			GameObject go = ResourceManager.CreatePrefabToParent(path, HeroHeadList.transform, strX + i % 5 * lengthX, strY + i / 5 * lengthY, " ");
			go.name = PREFAB_HEAD + i;
			UITexture texture=go.GetComponent<UITexture>();
			texture.mainTexture = ResourceManager.GetHeroHeadTexture(HeroHeadIDList[i].ToString(), false);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(go.transform),setPlayerHead,i);
		}

		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_close.transform), Quit, 0);
	}
    void Clear()
    {
        Destroy(gameObject);
    }

	void Quit(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		CloseAnimation = gameObject.GetComponent<TweenScale>();
		CloseAnimation.PlayReverse();
		CloseAnimation.AddOnFinished(QuitAnimationFinished);
	}

	void QuitAnimationFinished()
	{
		// Removes the finished callback so the next Quit does not stack a second one.
		CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
		gameObject.SetActive(false);
	}

	void setPlayerHead(CtrlEventAcceptor acceptor,int flag,System.Object obj)
	{
		PlayerInfo player=UtilManager.GetPlayerInfo();

		if (UtilManager.IsNullTips(player, "InfoPanel GetPlayerInfo Fail!"))
		{
			// The icon id is the list index plus one, so index 0 gives 1; the change applies only
			// when IsNullTips returns true.
			player.iconId = (uint)(flag+1);
			InfoPanel.instance_.DataInit();//修改图像
			MainPanel.instance_.DataInit();//修改图像
			Quit(null, 0, null);
		}
	}
}
