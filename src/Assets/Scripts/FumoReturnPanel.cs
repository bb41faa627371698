/*
 * Lists items returned by a fumo action in a two-column grid and adds each one to the player's
 * item list as it is shown. Either button closes the panel: the scale tween plays in reverse, and
 * the panel is destroyed when it finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FumoReturnPanel : MonoBehaviour {
  public UISprite btn_ok;
  public UISprite btn_quit;
  private TweenScale CloseAnimation = null;//关闭时的动画组件
  private string PREFAB_TEXT = "SoldItem";
  private int startX = -150;
  private int startY = 60;
  private int lengthX = 180;
  private int lengthY = -60;
  private int row = 2;

  // Use this for initialization
  void Start () {
    // Start places the panel at x = -150 no matter where it was created.
    base.transform.localPosition = new Vector3(-150, 0, 0);
    CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_ok.transform), Quit);
    CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), Quit);
	}
  public void ShowFumoReturn(List<Save2DBStr> items) {
    string path = GamePath.S_PATH_UI + PREFAB_TEXT;
    int i = 0;
    // Slot by index: i = 2 gives x = -150 + 0 * 180 = -150 and y = 60 + 1 * -60 = 0. Every created
    // object is named " ". Items reach the inventory here, so calling this twice adds them twice.
    foreach (Save2DBStr item in items) {
      GameObject go = ResourceManager.CreatePrefabToParent(path, this.transform, startX + (i % row) * lengthX, startY + (i / row) * lengthY ," ");
      CItemInfo itemInfo = DataManager.GetItemInfo((uint)item.first);
      UILabel lab = go.GetComponentInChildren<UILabel>();
      lab.text = itemInfo.name + "  x" + item.second;
      UITexture tex = go.GetComponentInChildren<UITexture>();
      tex.mainTexture = ResourceManager.GetItemTexture(itemInfo.iconId.ToString());
      i++;
      GameCenter.instance_.playerMgr_.AddItemList(itemInfo.id, (int)item.second);
    }
  }


  private void Quit(CtrlEventAcceptor acceptor, int flag, object obj) {
    CloseAnimation = this.gameObject.GetComponent<TweenScale>();
    CloseAnimation.PlayReverse();
    CloseAnimation.AddOnFinished(QuitAnimationFinished);
  }
  //动态添加完成动作函数,只能使用一次，需要调用后移除
  private void QuitAnimationFinished() {
    CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
    // Destroyed rather than hidden, so each use needs a new panel.
    Destroy(this.gameObject);
  }


}
