/*
 * Shows the attack-destination difficulty picker and opens and closes it with a scale tween. Start
 * wires the backdrop and the quit button to the closing path. It also gives each of the four
 * difficulty sprites a click handler (try to enter battle) and a press handler (toggle its
 * highlight). Init must be called after the panel is created: it sets the level thresholds from
 * the attack type, fills the free-count label, greys out locked difficulties and plays the opening
 * tween. Both the locked look and the entry check compare the hero level from
 * UtilManager.GetPlayerInfo against the same thresholds.
 */
using UnityEngine;
using System;

public class AttackPanel : MonoBehaviour {

	public Transform BG_Black;
	public TweenScale BG_Content;
	public UILabel FreeNum;
	public Transform Btn_Quit;
	public UISprite Difficulty1;
	public UILabel Difficulty1_Label;
	public UISprite Difficulty1_IMG;
	public UISprite Difficulty2;
	public UILabel Difficulty2_Label;
	public UISprite Difficulty2_IMG;
	public UISprite Difficulty3;
	public UILabel Difficulty3_Label;
	public UISprite Difficulty3_IMG;
	public UISprite Difficulty4;
	public UILabel Difficulty4_Label;
	public UISprite Difficulty4_IMG;

	/// <summary>
	/// Filled only by Init; if AttackType is neither 1 nor 2 they stay 0, so no difficulty is
	/// greyed out or refused for a level of 0 or more.
	/// </summary>
	private int Difficulty4NeedLv;		//难度四需要的等级
	private int Difficulty3NeedLv;		//难度三需要的等级
	private int Difficulty2NeedLv;		//难度二需要的等级

	private string AttackName;			//参战的目的地名称

	void Start () {
		// The backdrop and the quit button both close through AttackBGClick, which waits for the
		// reverse tween before destroying the panel.
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(BG_Black), AttackBGClick, 0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit), AttackBGClick, 0);

        // 挑战
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Difficulty1.transform),IntoFighting,1);
        // The flag passed here (1-4) is the difficulty index that IntoFighting maps to a level
        // threshold; the press listeners below reuse the same index to pick a sprite.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Difficulty2.transform), IntoFighting, 2);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Difficulty3.transform), IntoFighting, 3);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Difficulty4.transform), IntoFighting, 4);

        // 选择难度
        CtrlEventManager.AddPressListen(UtilManager.GetFullName(Difficulty1.transform), DifficultyClick, 1);
        CtrlEventManager.AddPressListen(UtilManager.GetFullName(Difficulty2.transform), DifficultyClick, 2);
        CtrlEventManager.AddPressListen(UtilManager.GetFullName(Difficulty3.transform), DifficultyClick, 3);
        CtrlEventManager.AddPressListen(UtilManager.GetFullName(Difficulty4.transform), DifficultyClick, 4);

	    string[] arr = "一a二b三个逗b啊".Split('a', 'b');
	    for (int i = 0; i < arr.Length; i++)
	    {
	        Debug.Log(arr[i]);
	    }
	}

    /// <summary>
    /// Maps the flag to its background sprite. A greyed-out (locked) sprite is left alone.
    /// Otherwise the name toggles between the normal and the "_chosen" name, and any other name
    /// becomes normal.
    /// </summary>
    private void DifficultyClick(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        UISprite targetSprite = null;
        switch (flag)
        {
            case 1:
                targetSprite = Difficulty1;
                break;
            case 2:
                targetSprite = Difficulty2;
                break;
            case 3:
                targetSprite = Difficulty3;
                break;
            case 4:
                targetSprite = Difficulty4;
                break;
        }

        // 不可选择灰色的                        
        if (targetSprite.spriteName == "act_select_bg_Dark") return;

        const string normal = "act_select_bg";
        const string pressed = normal + "_chosen";

        targetSprite.spriteName = targetSprite.spriteName == normal ? pressed : normal; // 当前选中

    }

    private void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        Destroy(gameObject);
    }
	
	void AttackBGClick(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		// EndFinished is registered before the reverse play, so the panel is destroyed only once
		// the closing scale animation has finished.
		BG_Content.AddOnFinished(EndFinished);
		BG_Content.PlayReverse();
	}
	
	void StartFinished()
	{
		// Unregisters itself after the opening animation so it does not run again when the same
		// tween later finishes in reverse.
		BG_Content.RemoveOnFinished(new EventDelegate(StartFinished));
	}
	
	void EndFinished()
	{
		BG_Content.RemoveOnFinished(new EventDelegate(EndFinished));
		Destroy (gameObject);
	}

	/// <summary>
	/// Example: AttackType 2 with hero level 55 leaves II open (55 &gt;= 30) and greys III (needs
	/// 60) and IV (needs 75).
	/// </summary>
	public void Init(string attackName, int FreeTime, int AttackType)
	{
		if(AttackType == 1)
		{
			Difficulty4NeedLv = 70;
			Difficulty3NeedLv = 50;
			Difficulty2NeedLv = 30;
		}
		else if(AttackType == 2)
		{
			Difficulty4NeedLv = 75;
			Difficulty3NeedLv = 60;                                             
			Difficulty2NeedLv = 30;
		}
		// Zero free attempts shows the used-up text; otherwise the count is wrapped in NGUI
		// bracket colour markup.
		FreeNum.text = FreeTime == 0 ? "今日次数已用完" : "今日剩余次数: [942838]" + FreeTime + "次[942838]";
		AttackName = attackName;
		SetDifficulty();
		BG_Content.AddOnFinished(StartFinished);
		BG_Content.PlayForward();
	}

    private void Update()
    {

    }

    /// <summary>
    /// 设置难度图标的样式
    /// </summary>
	void SetDifficulty()
	{
		int HeroLevel = GetHeroLevel();
		
		Difficulty2_IMG.spriteName = "act_icon_difficulty_2";
		Difficulty3_IMG.spriteName = "act_icon_difficulty_3";                     
		Difficulty4_IMG.spriteName = "act_icon_difficulty_4";                     
		Difficulty2_Label.text = "难度 II";
		Difficulty3_Label.text = "难度 III";                    
		Difficulty4_Label.text = "难度 IV";

		Difficulty4.spriteName = Difficulty3.spriteName = Difficulty2.spriteName = "act_select_bg";
		
		// The three checks are independent: a level below the II threshold darkens all three.
		if(HeroLevel < Difficulty4NeedLv)
		{
			Difficulty4.spriteName 	   = Difficulty4.spriteName + "_Dark";
			Difficulty4_IMG.spriteName = Difficulty4_IMG.spriteName + "_Dark";
			Difficulty4_Label.text = "未开启";
		}
		if(HeroLevel < Difficulty3NeedLv)
		{
			Difficulty3.spriteName     = Difficulty3.spriteName + "_Dark";
			Difficulty3_IMG.spriteName = Difficulty3_IMG.spriteName + "_Dark";
			Difficulty3_Label.text = "未开启";
		}
		if(HeroLevel < Difficulty2NeedLv)
		{
			Difficulty2.spriteName 	   = Difficulty2.spriteName + "_Dark";
			Difficulty2_IMG.spriteName = Difficulty2_IMG.spriteName + "_Dark";
			Difficulty2_Label.text = "未开启";
		}
	}

    /// <summary>
    /// 进入战斗
    /// </summary>
    void IntoFighting(CtrlEventAcceptor acceptor, int flag, object obj)
    {
		// Flag 1 and any unmatched flag need level 0; 2-4 use the thresholds set by Init.
		int NeedLv = 0;
		switch(flag)
        {
		case 2:
			NeedLv = Difficulty2NeedLv;
			break;
		case 3:
			NeedLv = Difficulty3NeedLv;
			break;
		case 4:
			NeedLv = Difficulty4NeedLv;
			break;
		default:
			NeedLv = 0;
			break;
        }
		// A level that meets the threshold only logs the difficulty and destination; a lower level
		// shows a tip naming the required level.
		if(GetHeroLevel() >= NeedLv)
        {
			UtilManager.Log("进入战斗,难度为" + flag + ",场景为" + AttackName);
        }
        else
        {
			UtilManager.IsNullTips(null, "需要等级" + NeedLv);
        }
    }

    /// <summary>
    /// 获取英雄等级
    /// </summary>
    /// <returns></returns>
	int GetHeroLevel()
    {
        return UtilManager.GetPlayerInfo().level;                                                       //获取当前英雄等级
    }
}
