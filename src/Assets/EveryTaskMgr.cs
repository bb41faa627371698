/*
 * Tracks daily task progress in a list the caller supplies through SetData, with task id n at
 * index n - 1. In each entry, first counts progress and second holds the state: 0 in progress, 1
 * done and claimable, 2 rewarded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EveryTaskMgr
{
    private static EveryTaskMgr instance_ = null;
    private List<Save2DBStr> datas_ = null;

    public static EveryTaskMgr GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new EveryTaskMgr();
        }
        return instance_;
    }

    /// <summary>
    /// True when any task is waiting to be claimed.
    /// </summary>
    public bool isTaskFinish()
    {
        for (int i = 0; i < datas_.Count; i++)
        {
            float state = datas_[i].second;
            if (state == 1)
            {
                return true;
            }
        }
        return false;
    }

    public void SetData(List<Save2DBStr> datas)
    {
        datas_ = datas;
    }

    public List<Save2DBStr> GetData()
    {
        return datas_;
    }

    /// <summary>
    /// Only tasks in state 0 advance. With condition 3, progress 2 and count 2, first reaches 4, is
    /// clamped to 3, and the state becomes 1.
    /// </summary>
    public void FinishTask(UInt32 id, byte count)
    {
        if(datas_[(int)id-1].second != 0)
        {
            return;
        }        
        datas_[(int)id - 1].first += count;
        CEveryTask task = DataManager.GetEveryTask(id);

        if (datas_[(int)id - 1].first >= task.condition)
        {
            datas_[(int)id - 1].first = task.condition;
            datas_[(int)id - 1].second = 1;
        }
    }

    public void GetReward(UInt32 id)
    {
        datas_[(int)id - 1].second = 2;
    }

    /*
     *任务类型
     *
     *1.每日登陆
     *2.在线30分钟领取奖励
     *3.英雄培养
     *4.装备培养
     *5.地图挑战
     *6.聊天
     *7.生命值4000
     *8.竞技场胜利
     *9.体力购买
     *10.技能点购买
     *11.5星英雄
     *12.开启时间之门
     *13.开启沉睡之门
     *14.励志碎片兑换
     *15.合成五星装备数量
     *16.技能满级英雄个数
     *17.英雄进阶
     *18.英雄升星
     *19.技能升级
     *20.合成瑞恩英雄
     */
}
