/*
 * Keeps the local player's data and edits its items, equips and suipians lists, each a list of
 * Save2DBStr entries holding an id in first and a count in second. Assigning Info notifies every
 * registered listener, while the add and remove methods change playerInfo_ in place and then
 * refresh the drag panels. Most methods return early, or return 0 or null, when IsNullTips does
 * not return true for playerInfo_. AddPlayerExp turns experience into levels using per-level
 * thresholds from DataManager, and the guide methods treat guide as a bit mask.
 */
using System;
using System.Collections.Generic;

public class PlayerManager
{
    public delegate void ModifyCallBack(PlayerInfo pi);

    private PlayerInfo playerInfo_;

    private List<ModifyCallBack> modifyCallBacks_ = new List<ModifyCallBack>();

    public PlayerInfo Info
    {
        get { return playerInfo_; }
        // The setter runs every listener, even when the same object is assigned again.
        set 
        { 
            playerInfo_ = value;
            // Listeners receive the new value after it has been stored.
            UpdateCallBack();
        }
    }

    public PlayerManager( )
    {

    }

    public void UpdateCallBack()
    {
        foreach (ModifyCallBack mc in modifyCallBacks_)
        {
            // Null entries in the list are skipped.
            if (mc != null)
            {
                mc(playerInfo_);
            }
        }
    }

    public void AddModifyCallBack(ModifyCallBack mc)
    {
        // Duplicates are allowed, so a listener added twice is called twice; Remove takes out a
        // single occurrence.
        modifyCallBacks_.Add(mc);
    }

    public void RemoveModifyCallBack(ModifyCallBack mc)
    {
        modifyCallBacks_.Remove(mc);
    }

    public void AddItemList ( UInt32 id, int count )
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return;
        }
        bool isExit = false;
        // Existing entries are merged, so each id appears at most once in the list.
        foreach (Save2DBStr item in playerInfo_.items)
        {
            if (item.first == id)
            {
                // Merging caps the stack at MaxItemCount: with a cap of 999, a stack of 997 plus 5
                // becomes 999.
                if (item.second + count <= UtilManager.MaxItemCount)
                {
                    item.second += count;
                }
                else
                {
                    item.second = UtilManager.MaxItemCount;
                }
                isExit = true;
                break;
            }
        }

        if (isExit == false)
        {
            // A new entry takes count as given, without the cap.
            Save2DBStr tmpItem = new Save2DBStr();
            tmpItem.first = id;
            tmpItem.second = count;
            playerInfo_.items.Add( tmpItem );
        }

	DragPanelManager.RefreshDragPanelStatus( );
    }

    public void AddEquipList ( UInt32 id, int count )
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return;
        }
        bool isExit = false;
        foreach (Save2DBStr equip in playerInfo_.equips)
        {
            if (equip.first == id)
            {
                // Same capping rule as AddItemList.
                if (equip.second + count <= UtilManager.MaxItemCount)
                {
                    equip.second += count;
                }
                else
                {
                    equip.second = UtilManager.MaxItemCount;
                }
                isExit = true;
                break;
            }
        }

        if (isExit == false)
        {
            Save2DBStr tmpItem = new Save2DBStr();
            tmpItem.first = id;
            tmpItem.second = count;
            playerInfo_.equips.Add( tmpItem );
        }
        
	DragPanelManager.RefreshDragPanelStatus( );
    }

    public void AddSuipianList( UInt32 id, int count )
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return;
        }
        bool isExit = false;
        // Suipian stacks use the same MaxItemCount cap as items.
        foreach (Save2DBStr suipian in playerInfo_.suipians)
        {
            if (suipian.first == id)
            {
                if (suipian.second + count <= UtilManager.MaxItemCount)
                {
                    suipian.second += count;
                }
                else
                {
                    suipian.second = UtilManager.MaxItemCount;
                }
                isExit = true;
                break;
            }
        }

        if (isExit == false)
        {
            Save2DBStr tmpItem = new Save2DBStr();
            tmpItem.first = id;
            tmpItem.second = count;
            playerInfo_.suipians.Add( tmpItem );
        }

	DragPanelManager.RefreshDragPanelStatus( );
    }
    
    public void RemoveItemList ( UInt32 id, int count )
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return;
        }
        foreach (Save2DBStr item in playerInfo_.items)
        {
            if (item.first == id)
            {
                // Only an exact zero removes the entry; removing more than is held leaves the
                // entry with a negative count.
                item.second -= count;
			UtilManager.Log( "减少数目:" + count );
                if (item.second == 0)
                {
                    // Removing inside the foreach works only because the break follows at once;
                    // continuing the loop would throw because the list changed.
                    playerInfo_.items.Remove( item );
                }
                break;
            }
        }
	DragPanelManager.RefreshDragPanelStatus( );
    }

    public void RemoveEquipList ( UInt32 id, int count )
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return;
        }
        foreach (Save2DBStr equip in playerInfo_.equips)
        {
            if (equip.first == id)
            {
                equip.second -= count;
                if (equip.second == 0)
                {
                    playerInfo_.equips.Remove( equip );
                }
                break;
            }
        }
	DragPanelManager.RefreshDragPanelStatus( );
    }

    public void RemoveSuipianList( UInt32 id, int count )
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return;
        }
        foreach (Save2DBStr suipian in playerInfo_.suipians)
        {
            if (suipian.first == id)
            {
                suipian.second -= count;
                if (suipian.second == 0)
                {
                    // Same exact-zero removal and immediate break as RemoveItemList.
                    playerInfo_.suipians.Remove( suipian );
                }
                break;
            }
        }
	DragPanelManager.RefreshDragPanelStatus( );
    }

    public void RemoveSuipianList_hero( UInt32 targetId, int count )
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return;
        }
        foreach (Save2DBStr suipian in playerInfo_.suipians)
        {
            CSuipianInfo suipianInfo = DataManager.GetSuipianInfo( (uint)suipian.first );
            // Matches the first owned suipian whose config has type 2 and whose changeId equals
            // targetId, regardless of the suipian's own id.
            if (suipianInfo.type == 2 && suipianInfo.changeId == targetId)
            {
                suipian.second -= count;
                if (suipian.second == 0)
                {
                    // Removal here also relies on the break that follows.
                    playerInfo_.suipians.Remove( suipian );
                }
                break;
            }
        }
        DragPanelManager.RefreshDragPanelStatus( );
    }

    public int GetSuipianHeroCount(UInt32 changeID)
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return 0;
        }
        foreach (Save2DBStr suipian in playerInfo_.suipians)
        {
            CSuipianInfo suipianInfo = DataManager.GetSuipianInfo((uint)suipian.first);
            // Same matching rule as RemoveSuipianList_hero, returning the count of the first
            // match.
            if (suipianInfo.type == 2 && suipianInfo.changeId == changeID)
            {
                return (int)suipian.second;
            }
        }
        return 0;
    }
    
    public int GetSuipianCount ( UInt32 id )
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return 0;
        }
        foreach (Save2DBStr item in playerInfo_.suipians)
        {
            if (id == (uint)item.first)
            {
                // Returns the count of the first matching entry, which is enough because the Add
                // methods keep one entry per id.
                return (int)item.second;
            }
        }
        return 0;
    }

        public int GetEquipCount(UInt32 id)
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return 0;
        }
        foreach (Save2DBStr equip in playerInfo_.equips)
        {
            if (id == (uint)equip.first)
            {
                return (int)equip.second;
            }
        }
        return 0;
    }

    public int GetItemCount(UInt32 id)
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return 0;
        }
        foreach (Save2DBStr item in playerInfo_.items)
        {
            if (id == (uint)item.first)
            {
                return (int)item.second;
            }
        }
        return 0;
    }

    public Save2DBStr GetItemInfo(string name)
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return null;
        }
        foreach (Save2DBStr item in playerInfo_.items)
        {
            // DataManager is queried for each owned item until a match is found, so the cost grows
            // with the list.
            CItemInfo itemInfo = DataManager.GetItemInfo((uint)item.first);
            // Returns the first item whose config name equals the argument, or null when none
            // does.
            if (itemInfo.name == name)
            {
                return item;
            }
        }
        return null;
    }
    
    public int GetBagItemCount(UInt32 id, ShopType type)
    {
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return 0;
        }
        // Only the three shop types below are searched; any other type returns 0.
        switch (type)
        {
            case ShopType.Item:
                foreach (Save2DBStr item in playerInfo_.items)
                {
                    if (item.first == id)
                    {
                        return (int)item.second;
                    }
                }
                break;
            case ShopType.Equip:
                foreach (Save2DBStr equip in playerInfo_.equips)
                {
                    if (equip.first == id)
                    {
                        return (int)equip.second;
                    }
                }
                break;
            case ShopType.Suipian:
                foreach (Save2DBStr suipian in playerInfo_.suipians)
                {
                    if (suipian.first == id)
                    {
                        return (int)suipian.second;
                    }
                }
                break;
        }
        return 0;
    }

    public void SortSuipianList()
    {
        // Requires playerInfo_ to be set, since there is no IsNullTips check here.
        playerInfo_.suipians.Sort(CompareSP_Des);
    }

    private int CompareSP_Des(Save2DBStr cur, Save2DBStr next)
    {
        CSuipianInfo curInfo = DataManager.GetSuipianInfo((uint)cur.first);
        // Looks only at cur: an entry holding fewer than its config count returns 1 and moves
        // back, and one holding at least that count returns -1 and moves forward.
        if ( cur.second < curInfo.count )
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }


    public void AddPlayerExp(UInt32 exp)
    {
        UInt16 upLevel = 0;
        if (!UtilManager.IsNullTips( playerInfo_, "PlayerManager Getplayerinfo Fail!" ))
        {
            return;
        }
        UtilManager.Log("after=" + playerInfo_.exp);
        // The threshold is read for the starting level before exp is added; a threshold of 0 keeps
        // the added exp but skips levelling.
        UInt32 curExp = (UInt32)DataManager.GetPlayerExp(playerInfo_.level).second;
        playerInfo_.exp += exp;
        if (0 == curExp)
        {
            return;
        }
        // Spends exp level by level, re-reading the threshold each time: with thresholds of 100
        // then 150, 90 exp plus 200 becomes 190 one level up, then 40 two levels up.
        while (playerInfo_.exp >= curExp)
        {
            playerInfo_.exp -= curExp;
            playerInfo_.level ++;
            upLevel++;
            curExp = (UInt32)DataManager.GetPlayerExp(playerInfo_.level).second;
        }
        UtilManager.Log("later=" + playerInfo_.exp);
        if (upLevel > 0)
        {
            // The panel receives the number of levels gained in this call.
            UtilManager.CreteLevelUpPanel( upLevel );
        }
        DragPanelManager.RefreshDragPanelStatus( );
    }

    public void Init()
    {

    }

    public void FinishGuide( uint id )//id从1开始
    {
        // Ids start at 1, so guide 3 sets bit 2 (value 4) in the guide mask.
        id--;
        playerInfo_.guide = playerInfo_.guide | (uint)(1<<(byte)id);
    }

    public byte GetGuideState(uint id)
    {
        id--;
        UtilManager.Log( "cur guide is " + playerInfo_.guide );
        // Returns 1 when the guide's bit is set and 0 otherwise; id 3 reads bit 2.
        byte result = (byte)(playerInfo_.guide >> (byte)id & 1);
        return result;
    }
}
