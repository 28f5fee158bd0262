/*
 * Summarizes a list of float samples with robust statistics. DoSend sorts the samples and takes
 * the medians of the lower and upper halves as quartiles. It sets Tukey fences 1.5 interquartile
 * ranges beyond them and counts the samples outside those fences, while also summing squared
 * deviations from the mean.
 */
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;


/// <summary>
/// Frame Per Second log
/// </summary>
public static class LFPSLog
{
    /// <summary>
    /// Median of the inclusive index range, or -1 when either index is past the list's end.
    /// Example: indices 0..3 over [1,2,4,8] average 2 and 4 to give 3.
    /// </summary>
    private static float CalcMedian(List<float> list, int startIndex, int endIndex) {
        if (list.Count <= startIndex || list.Count <= endIndex) {
            D.I?.Warn($"[{nameof(LFPSLog)}] CalcMedian failed, list.count = {list.Count}, {startIndex}, {endIndex}", true);
            return -1f;
        }

        int length = endIndex - startIndex + 1;
        // Length 0 happens when count is 1: the lower half runs from 0 to -1, so the single sample
        // is returned.
        if (length == 0)
            return list[startIndex];
        if (length % 2 != 0)
            return list[startIndex + length / 2];
        float lowerMiddle = list[startIndex + length / 2 - 1];
        float upperMiddle = list[startIndex + length / 2];
        return (lowerMiddle + upperMiddle) * 0.5f;
    }

    
    private static float CalcMean(List<float> list)
    {
        float sum = 0.0f;
        for (int index = 0; index < list.Count; ++index)
            sum += list[index];
        return sum / list.Count;
    }
    
    private static void DoSend(List<float> dataList, GameQuality.RenderQuality q, float durationTime)
    {
        int count = dataList.Count;
        if (count <= 0)
        {
            return;
        }
        
        // Sorting is needed because CalcMedian reads values by position.
        dataList.Sort();
        var d1 = CalcMedian(dataList, 0, count / 2 - 1);
        CalcMedian(dataList, 0, count - 1);
        var d3 = CalcMedian(dataList, count / 2, count - 1);
        var dd = d3 - d1;
        var lowerBound = d1 - 1.5f * dd;
        var upperBound = d3 + 1.5f * dd;
        float mean = CalcMean(dataList);
        int outlierCount = 0;
        float squaredDeviationSum = 0.0f;
        for (int index = 0; index < dataList.Count; ++index)
        {
            float value = dataList[index];
            float deviation = value - mean;
            squaredDeviationSum += deviation * deviation;
            if (value < lowerBound || value > upperBound)
                ++outlierCount;
        }
    }

    public static void Init() {
        
    }
}
