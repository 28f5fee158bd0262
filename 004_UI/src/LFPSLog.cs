using System.Collections.Generic;
using GARBEZO;
using UnityEngine;


/// <summary>
/// Frame Per Second log
/// </summary>
public static class LFPSLog
{
    /// <summary>
    /// Median of an already sorted range, both ends inclusive. Values 10,20,30,40 over 0..3 give
    /// 25. Returns -1 when an index is past the end.
    /// </summary>
    private static float CalcMedian(List<float> list, int startIndex, int endIndex) {
        if (list.Count <= startIndex || list.Count <= endIndex) {
            D.I?.Warn($"[{nameof(LFPSLog)}] CalcMedian failed, list.count = {list.Count}, {startIndex}, {endIndex}", true);
            return -1f;
        }

        int num = endIndex - startIndex + 1;
        if (num == 0)
            return list[startIndex];
        if (num % 2 != 0)
            return list[startIndex + num / 2];
        float num1 = list[startIndex + num / 2 - 1];
        float num2 = list[startIndex + num / 2];
        return (num1 + num2) * 0.5f;
    }

    
    /// <summary>
    /// Callers pass a non-empty list.
    /// </summary>
    private static float CalcMean(List<float> list)
    {
        float num1 = 0.0f;
        for (int index = 0; index < list.Count; ++index)
            num1 += list[index];
        return num1 / list.Count;
    }
    
    private static void DoSend(List<float> dataList, GameQuality.RenderQuality q, float durationTime)
    {
        int count = dataList.Count;
        if (count <= 0)
        {
            return;
        }
        
        // Sorts in place, so the caller's list order changes.
        dataList.Sort();
        // d1 and d3 are the medians of the lower and upper halves. Values more than 1.5 times
        // their spread outside them are counted as outliers. With d1 30 and d3 50, the bounds are
        // 0 and 80.
        var d1 = CalcMedian(dataList, 0, count / 2 - 1);
        CalcMedian(dataList, 0, count - 1);
        var d3 = CalcMedian(dataList, count / 2, count - 1);
        var dd = d3 - d1;
        var num6 = d1 - 1.5f * dd;
        var num7 = d3 + 1.5f * dd;
        float num8 = CalcMean(dataList);
        int num9 = 0;
        float num10 = 0.0f;
        for (int index = 0; index < dataList.Count; ++index)
        {
            float num11 = dataList[index];
            float num12 = num11 - num8;
            num10 += num12 * num12;
            if (num11 < num6 || num11 > num7)
                ++num9;
        }
    }

    public static void Init() {
        
    }
}
