/*
 * Abstract base for one weather. It holds a config, fade durations, particle systems and the
 * per-particle fade curves, and it turns Enter and Exit into the subclass hooks. A positive time
 * selects the fading hook and resets the matching fade timer.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class WeatherBase : MonoBehaviour
{
    public WeatherConfigObject WeatherCfg;

    public float FadeInTime;

    public float FadeOutTime;

    [Header("粒子设置")]
    public bool BlendParticles = false;
    /// <summary>
    /// FadeInCurves and FadeOutCurves are read by index alongside this list, so they need at least
    /// as many entries.
    /// </summary>
    public List<ParticleSystem> Particles;

    public List<AnimationCurve> FadeInCurves;

    public List<AnimationCurve> FadeOutCurves;


    protected float CurrentFadeInTime = 0;

    protected float CurrentFadeOutTime = 0;

    public abstract void UpdateWeather();

    public abstract void WeatherFadeIn(WeatherBase fadeWeather = null);

    public abstract void WeatherIn(WeatherBase fadeWeather = null);

    public abstract void WeatherFadeOut(WeatherBase fadeWeather = null);

    public abstract void WeatherOut(WeatherBase fadeWeather = null);

    public void Enter(float fadeInTime = -1, WeatherBase fadeWeather = null)
    {
        // Activated before the hooks run, so a subclass can start coroutines, which need an active
        // object.
        gameObject.SetActive(true);
        if (fadeInTime > 0)
        {
            FadeInTime = fadeInTime;
            CurrentFadeInTime = 0;
            WeatherFadeIn(fadeWeather);
            return;
        }
        WeatherIn(fadeWeather);
    }

    /// <summary>
    /// A fading exit leaves the object active; the subclass deactivates it when the fade-out ends,
    /// while an instant exit deactivates it here.
    /// </summary>
    public void Exit(float fadeOutTime = -1, WeatherBase fadeWeather = null)
    {
        if (fadeOutTime > 0)
        {
            FadeOutTime = fadeOutTime;
            CurrentFadeOutTime = 0;
            WeatherFadeOut(fadeWeather);
            return;
        }
        gameObject.SetActive(false);
        WeatherOut(fadeWeather);
    }

}
