/*
 * Runs a settings popup with a sound toggle and a secondary "input number" panel. Start syncs the
 * label and sprite with the global UtilManager.IsMusicClose flag and registers all click handlers.
 * setMusic flips the flag, saves it in PlayerPrefs, and either stops the playing audio or restarts
 * background audio. Closing plays the scale tween in reverse and then only deactivates the object,
 * so the same instance can be shown again.
 */
using UnityEngine;

public class InfoTips_System : MonoBehaviour {

	public UISprite btn_music;
	public UILabel lab_music;
	public UISprite btn_inputnum;
	public UISprite btn_close1;
	public UISprite btn_close2;
	public GameObject tips_inputnum;
	public UISprite tips_close1;
	public UISprite tips_close2;

	private bool isMusicClose;
	private TweenScale CloseAnimation;
	
	// Use this for initialization
	void Start ()
	{
		lab_music.text = (UtilManager.IsMusicClose == true ? "声音:关" : "声音:开");
		btn_music.spriteName = (UtilManager.IsMusicClose == true ? "btn_click" : "btn");

		// The sub-panel starts hidden; setInputNum shows it and QuitInputNumTips hides it.
		tips_inputnum.SetActive (false);
		CtrlEventManager.AddClickListen (UtilManager.GetFullName (btn_music.transform), setMusic, 0);
		CtrlEventManager.AddClickListen (UtilManager.GetFullName (btn_inputnum.transform), setInputNum, 0);
		// Start runs once per component, so reactivating the popup does not register these
		// listeners a second time.
		CtrlEventManager.AddClickListen (UtilManager.GetFullName (btn_close1.transform), Quit, 0);
		CtrlEventManager.AddClickListen (UtilManager.GetFullName (btn_close2.transform), Quit, 0);
		CtrlEventManager.AddClickListen (UtilManager.GetFullName (tips_close1.transform), QuitInputNumTips, 0);
		CtrlEventManager.AddClickListen (UtilManager.GetFullName (tips_close2.transform), QuitInputNumTips, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Clear()
	{

		Destroy (this.gameObject);
	}

	void setMusic(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		UtilManager.IsMusicClose = !UtilManager.IsMusicClose;
		// The stored value is the inverse of the flag: 1 means sound on and 0 means sound off, so
		// muting stores 0.
		PlayerPrefs.SetInt ("IsMusicClose", (UtilManager.IsMusicClose == true ? 0 : 1));
		lab_music.text = (UtilManager.IsMusicClose == true ? "声音:关" : "声音:开");
		btn_music.spriteName = (UtilManager.IsMusicClose == true ? "btn_click" : "btn");
		if (UtilManager.IsMusicClose)
		{
			// Muting clears the audio that is playing. Unmuting asks MainPanel to restart the
			// background track.
			AudioManager.Instance_.ClearPlayingAudioAndInvoke();
		}
		else
		{
			MainPanel.instance_.PlayBackAudio();
		}
	}

	void setInputNum(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		tips_inputnum.SetActive (true);
	}

	void QuitInputNumTips(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		tips_inputnum.SetActive (false);
	}

	void Quit(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		CloseAnimation = gameObject.GetComponent<TweenScale>();
		CloseAnimation.PlayReverse ();
		CloseAnimation.AddOnFinished (QuitAnimationFinished);
	}
	
	private void QuitAnimationFinished()
	{
		CloseAnimation.RemoveOnFinished (new EventDelegate (QuitAnimationFinished));
		// This popup is deactivated rather than destroyed, unlike the rename popup.
		gameObject.SetActive(false);
	}
}
