/*
 * Keeps growth task states for ids 1 to 256 as bits in the list set by SetData. Words 0 to 7 hold
 * finished bits and words 8 to 15 hold claimed bits, so the list needs at least 16 entries.
 * GetTaskState combines them into 0 for not finished, 1 for finished and unclaimed, and 2 for
 * claimed.
 */
using System;
using System.Collections.Generic;

public class GrowTaskMgr
{
    private static GrowTaskMgr instance_ = null;
    private static uint maxTaskSize = 256;
    private List<uint> datas_ = null;

    public static GrowTaskMgr GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new GrowTaskMgr();
        }
        return instance_;
    }

    public bool isTaskFinish()
    {
        for (uint i = 1; i <= maxTaskSize; i++)
        {
            byte state = GetTaskState(i);
            if (state == 1)
            {
                return true;
            }
        }
        return false;
    }

    public void SetData(List<uint> datas)
    {
        datas_ = datas;
    }

    public void FinishTask(uint id)
    {
        if (id < 1 || id > maxTaskSize)
            return;
        if (GetTaskState(id) != 0)
            return;
        // Id 37 gives word (37 - 1) / 32 = 1 and bit 36 % 32 = 4; its claimed bit is bit 4 of word
        // 9.
        byte idx = (byte)((id - 1) / 32);
        byte shift = (byte)((id - 1) % 32);

        datas_[idx] |= (uint)1 << shift;
    }

    public void GetReward(uint id)
    {
        if (id < 1 || id > maxTaskSize)
            return;
        byte idx = (byte)((id - 1) / 32);
        byte shift = (byte)((id - 1) % 32);
        datas_[idx + 8] |= (uint)(1 << shift);
    }

    public byte GetTaskState(uint id)
    {
        // Ids out of range read as 0, not finished.
        if (id < 1 || id > maxTaskSize)
            return 0;

        byte state = 0;
        byte idx = (byte)((id - 1) / 32);
        UInt32 val = datas_[idx];
        byte shift = (byte)((id - 1) % 32);
        state = (byte)(1 & (val >> shift));
        if (state == 1)
        {
            val = datas_[idx + 8];
            state = (byte)(1 & (val >> shift));
            if (state == 0)
            {
                return 1;
            }
            return 2;
        }
        return 0;
    }
}
