/*
 * Standard weather that fades its particle systems in or out using coroutines. A fade adds the
 * frame delta to CurrentFadeInTime or CurrentFadeOutTime and passes the 0–1 progress to
 * SetParticleAndMat. That method either sets each particle's maxParticles from its fade-in or
 * fade-out curve, or, when blending is off, only switches the particle objects on or off. Every
 * entry point stops all coroutines first, so a new transition cancels any fade still in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class WeatherCommon : WeatherBase
{
    private void Init()
    {
    }

    public override void WeatherIn(WeatherBase fadeWeather = null)
    {
        Init();
        StopAllCoroutines();
        // An instant entry jumps straight to the end of the fade-in curves, using progress 1.
        SetParticleAndMat(1f, 1);
    }

    public override void WeatherFadeIn(WeatherBase fadeWeather = null)
    {
        Init();

        StopAllCoroutines();
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(FadeInCoroutine());
        }
    }

    private IEnumerator FadeInCoroutine()
    {
        // The comparison uses <=, so the last frame can reach progress 1 or slightly more, for
        // example 1.01 when one frame overshoots FadeInTime.
        while (CurrentFadeInTime <= FadeInTime)
        {
            var process = CurrentFadeInTime / FadeInTime;
            SetParticleAndMat(process, 1);
            CurrentFadeInTime += Time.deltaTime;
            yield return 0;
        }
    }

    public override void WeatherOut(WeatherBase fadeWeather = null)
    {
        StopAllCoroutines();
        // An instant exit samples the fade-out curves at progress 1, or deactivates the particles
        // when blending is off.
        SetParticleAndMat(1, 0);
    }

    public override void WeatherFadeOut(WeatherBase fadeWeather = null)
    {
        StopAllCoroutines();
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(FadeOutCoroutine(fadeWeather));
        }
    }

    private IEnumerator FadeOutCoroutine(WeatherBase fadeWeather = null)
    {
        while (CurrentFadeOutTime <= FadeOutTime)
        {
            var process = CurrentFadeOutTime / FadeOutTime;
            SetParticleAndMat(process, 0);
            CurrentFadeOutTime += Time.deltaTime;
            yield return 0;
        }

        // Deactivating the object completes the Exit that began the fade.
        gameObject.SetActive(false);
    }

    public override void UpdateWeather()
    {
    }

    private void SetParticleAndMat(float process, int fadeIn = 1)
    {
        if (BlendParticles)
        {
            // A fadeIn value of 1 selects the fade-in curves; any other value selects the fade-out
            // curves.
            var curveList = fadeIn == 1 ? FadeInCurves : FadeOutCurves;
            for (int i = 0; i < Particles.Count; i++)
            {
                ParticleMissionChange(Particles[i], curveList[i], process);

            }
        }
        else
        {
            for (int i = 0; i < Particles.Count; i++)
            {
                Particles[i].gameObject.SetActive(fadeIn == 1);
            }
        }
    }

    private void ParticleMissionChange(ParticleSystem particle, AnimationCurve curve, float process)
    {
        if (particle != null)
        {
            particle.gameObject.SetActive(true);
            var main = particle.main;
            // The cast truncates, so a curve value of 12.7 gives 12 particles.
            main.maxParticles = (int)WeatherUtils.GetCurveVal(curve, process);
        }
    }
}
