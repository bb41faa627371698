/*
 * Lets the player pick a hero for the fumo panel. Start makes one Fumo_HeroItem cell per hero in a
 * five-column grid inside the list panel and stores the hero count in HeroPanel.curHeroItem. Any
 * hero holding equipment of quality 1 is given to FirstHelpManager as a dynamic target. Clicking a
 * cell passes its hero to FumoPanel and closes the picker, which reverses its scale tween and then
 * hides it.
 */
using UnityEngine;

public class FumoSelectHero : MonoBehaviour {
  public UIPanel HeroList;        //武将列表
  public UISprite btn_quit1;
  public UISprite btn_quit2;
  private HeroItem heroscript;    //武将列表

  private TweenScale CloseAnimation = null;//关闭时的动画组件

  private int strPosX = -300;
  private int strPosY = 170;
  private int lengthX = 150;
  private int lengthY = 140;
  private int perRowHero = 5; //每行显示武将个数
  private string PREFAB_FUMOITEM = "Fumo_HeroItem";


  void Start() {


    UtilManager.SetClipPanelWork(transform);//设置Panel响应拖动

    HeroManager heroMgr = UtilManager.GetHeroManager();
    // This writes a static on HeroPanel, so the hero count stored there changes whenever this
    // picker starts.
    HeroPanel.curHeroItem = heroMgr.heroList.Count;
    string path = GamePath.S_PATH_UI + PREFAB_FUMOITEM;
    for (int i = 0; i < HeroPanel.curHeroItem; i++) {
      // Rows run downward: i = 6 gives x = -300 + 1 * 150 = -150 and y = 170 - 1 * 140 = 30.
      GameObject go = ResourceManager.CreatePrefabToParent(path, HeroList.transform, strPosX + (i % perRowHero) * lengthX, strPosY - (i / perRowHero) * lengthY ,PREFAB_FUMOITEM + i);
      Fumo_HeroItem script = go.GetComponent<Fumo_HeroItem>();
      script.setHeroItem(heroMgr.heroList[i]);
      // The break stops the scan at the first quality-1 piece, so each hero is passed to
      // SetDynamicTarget at most once.
      foreach (FourthStr equip in heroMgr.heroList[i].equips) {
        CEquipInfo equipInfo = DataManager.GetEquipInfo((uint)equip.first);//获取对应装备信息
        if (equipInfo.pingzhi == 1) {
          FirstHelpManager.SetDynamicTarget(go);
          break;
        }
      }

      CtrlEventManager.AddClickListen(UtilManager.GetFullName(go.transform), selectHero);
    }

    CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit1.transform), Quit);
    CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit2.transform), Quit);

  }

  private void selectHero(CtrlEventAcceptor acceptor, int flag, object obj) {
    Fumo_HeroItem script = acceptor.GetComponent<Fumo_HeroItem>();
    // FumoPanel.instance_ must exist when a cell is clicked.
    FumoPanel.instance_.SetSelectHero(script.getHeroInfo());

    Quit(null, 0, null);
  }
  private void Quit(CtrlEventAcceptor acceptor, int flag, object obj) {
    CloseAnimation = this.gameObject.GetComponent<TweenScale>();
    CloseAnimation.PlayReverse();
    CloseAnimation.AddOnFinished(QuitAnimationFinished);
  }
  //动态添加完成动作函数,只能使用一次，需要调用后移除
  private void QuitAnimationFinished() {
    CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
    // The picker is only hidden, and Unity runs Start once per component, so reopening it shows
    // the cells built the first time.
    this.gameObject.SetActive(false);
  }
}
