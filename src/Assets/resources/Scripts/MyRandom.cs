/*
 * Wraps one static Random seeded from the clock; Init must run before either Range overload draws
 * from it.
 */
using System;
using System.Collections.Generic;

public class MyRandom
{
    private static Random rand;
    public MyRandom()
	{
	}

    public static void Init()
    {
        rand = new Random((int)DateTime.Now.Ticks);
    }

    public static int Range(int min,int max)
    {
        return rand.Next(min, max);
    }

    public static List<int> Range(int min, int max,int count)
    {
        List<int> nums = new List<int>(max - min);
        List<int> retNums = new List<int>(count);
        // Pool holds min through max inclusive, so Range(1,3,2) picks two distinct values from 1,
        // 2, 3.
        for (int i = min; i <= max; ++i)
        {
            nums.Add(i);
        }
        int idx = 0;
        int val = 0;
        for(int i = 1;i<=count;++i)
        {
            idx = rand.Next(0, nums.Count);
            val = nums[idx];
            retNums.Add(val);
            // Removing each pick keeps results unique.
            nums.RemoveAt(idx);
        }
        return retNums;
    }
}
