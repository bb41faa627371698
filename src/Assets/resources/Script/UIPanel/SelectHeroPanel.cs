/*
 * Lets the player choose a hero to receive the experience potion selected in the bag panel. Start
 * lays out one HeroItem_Exp per owned hero in a two-column grid and hooks each one to UseItemSen.
 * UseItemSen checks the item and the level caps, then sends request 516. UseItemRet applies the
 * gain to the hero that UseItemSen stored in heroscript, so it relies on that click having come
 * first.
 */
using UnityEngine;

public class SelectHeroPanel : MonoBehaviour {
    public UIPanel HeroList;
    public UISprite btn_quit1;
    public UISprite btn_quit2;

    private int strPosX = -170; //list起始位置
    private int strPosY = 170;
    private int lengthX = 330; // 列距
    private int lengthY = 120; // 行距
    private int perRowHero = 2; // 每行显示两个英雄
    private string PREFAB_HEROITEM_EXP = "HeroItem_Exp";
    /// <summary>
    /// Hero clicked most recently; UseItemSen sets it, and UseItemRet and Quit read it.
    /// </summary>
    private HeroItem heroscript;
    
    public static SelectHeroPanel instance_;
    private TweenScale CloseAnimation;

    void Start() {
        instance_ = this;
        UtilManager.SetClipPanelWork(transform);
        HeroManager heroManager = UtilManager.GetHeroManager();
        // Also stores the hero count in HeroPanel.curHeroItem.
        HeroPanel.curHeroItem = heroManager.heroList.Count;
        string path = GamePath.S_PATH_UI + PREFAB_HEROITEM_EXP;
        for(int i = 0; i < HeroPanel.curHeroItem; i++) {
            // Grid example: hero 3 falls in column 1, row 1, so it sits at x=-170+330=160,
            // y=170-120=50.
            GameObject item = ResourceManager.CreatePrefabToParent(path, HeroList.transform, strPosX + (i % perRowHero) * lengthX, strPosY - (i / perRowHero) * lengthY, PREFAB_HEROITEM_EXP + i);
            HeroItem script = item.GetComponent<HeroItem>();
            script.setHeroExpItem(heroManager.heroList[i]);
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(item.transform), UseItemSen);
        }
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit1.transform), Quit);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit2.transform), Quit);
    }
    // 请求 使用经验药水
    void UseItemSen(CtrlEventAcceptor acceptor, int flag, object obj) {
        CItemInfo iteminfo = BagPanel.instance_.selectItem.GetBagItemInfo();
        heroscript = acceptor.gameObject.GetComponent<HeroItem>(); 
        PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
        // Refuses when nothing is selected, the item's type is not 1, or the selected entry is not
        // a bag item.
        if(iteminfo == null || iteminfo.type != 1 || BagPanel.instance_.selectItem.curItemType != BagItem.ITEM_TYPE) {
            UtilManager.IsNullTips(null, "经验药水已经用完");
            return;
        }
        if(heroscript.heroinfo.level >= UtilManager.MaxHeroLV) {
            UtilManager.IsNullTips(null, "英雄已经满级");
            return;
        }
        // From level 15 upward a hero may not pass the player: a hero at or above the player's
        // level whose bar is already full is refused.
        if(heroscript.heroinfo.level >= 15 && heroscript.heroinfo.level >= playerInfo.level && heroscript.heroinfo.exp >= DataManager.GetHeroExp(heroscript.heroinfo.level).second) {
            UtilManager.IsNullTips(null, "英雄等级不能超过玩家等级");
            return;
        }

        // Payload order is hero id, item id, then a count of 1.
        BinaryStream stream = new BinaryStream((ushort)516);
        stream.WriteUint(heroscript.heroinfo.heroId); // 英雄id
        stream.WriteUint(iteminfo.id); // 道具id
        stream.WriteUint(1); // 道具数量

        GameCenter.instance_.network_.StreamToServer(stream);
    }

    public void UseItemRet() {
        CItemInfo iteminfo = BagPanel.instance_.selectItem.GetBagItemInfo();
        if(iteminfo.type == 1) {
            PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
            // Adds the capped gain from HeroMaxUseExp rather than the potion's raw value, then
            // removes one potion and refreshes the player data.
            heroscript.heroinfo.exp += (uint)HeroMaxUseExp(heroscript.heroinfo, iteminfo.addValue, playerInfo.level);
            heroscript.updateHeroInfo = true;
            heroscript.setHeroExpItem(heroscript.heroinfo);
            heroscript.ExpCountShow();
            GameCenter.instance_.playerMgr_.RemoveItemList(iteminfo.id, 1);
            GameCenter.instance_.playerMgr_.UpdateCallBack();
        }
    }

    /// <summary>
    /// Walks up level by level, paying each level's requirement while the total covers it, and
    /// returns the gain relative to hero.exp. Example: level 5 with 30 exp, 100 needed at level 5
    /// and 200 at level 6, and a 150 potion. The total of 180 pays 100 to reach level 6 with 80
    /// left, giving 100+80-30=150.
    /// </summary>
    public int HeroMaxUseExp(HeroInfo hero, uint UseExp, int maxLV) {
        Save2DBStr exp = DataManager.GetHeroExp(hero.level);
        int heroLv = hero.level;
        int totalExp = (int)(hero.exp + UseExp);
        int heroExp = 0;
        float expUp = totalExp / exp.second;
        while(expUp >= 1) {
            // When the hero began at level 15 or above and the walk has reached maxLV, the
            // remainder is clamped to one full bar and the excess is dropped.
            if(hero.level >= 15 && heroLv >= maxLV && totalExp > exp.second) {
                totalExp = (int)exp.second;
                expUp = 1f;
                break;
            }
            heroLv += 1;
            expUp--;
            totalExp = totalExp - (int)exp.second;
            heroExp += (int)exp.second;
            exp = DataManager.GetHeroExp((ushort)heroLv);
            expUp = totalExp / exp.second;
        }
        heroExp += totalExp;
        heroExp -= (int)(hero.exp);
        return heroExp;
    }


    /// <summary>
    /// Stops any running exp animation, then reverses the scale tween; when it ends the panel is
    /// only deactivated, not destroyed.
    /// </summary>
    void Quit(CtrlEventAcceptor acceptor, int flag, object obj) {
        if(heroscript != null) {
            heroscript.StopExpUpAnimation();
        }
        CloseAnimation = gameObject.GetComponent<TweenScale>();
        CloseAnimation.PlayReverse();
        CloseAnimation.AddOnFinished(QuitAnimationFinished);
    }
    void QuitAnimationFinished() {
        CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
        gameObject.SetActive(false);
    }

}
