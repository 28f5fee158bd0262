/*
 * Asset describing a lightning strike. WeatherThunder.Begin reads its duration and playback speed,
 * and GetCol and GetIntensity sample its colour gradient and intensity curve by progress.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "WeatherSystem/Thunder", fileName = "Thunder")]
public class WeatherThunderObject : ScriptableObject
{
    public float WholeTime;

    public float AudioDelay;

    public float Speed;

    public AnimationCurve LightIntensity;

    [GradientUsage(true)]
    public Gradient LightCol;

    public float IntervalMin;

    public float IntervalMax;

    public int ThundersProbability;

    public bool ChangeLight = true;

    /// <summary>
    /// process is the 0–1 value returned by WeatherThunder.UpdateTime.
    /// </summary>
    public Color GetCol(float process)
    {
        return LightCol.Evaluate(process);
    }

    public float GetIntensity(float process)
    {
        return LightIntensity.Evaluate(process);
    }

}
