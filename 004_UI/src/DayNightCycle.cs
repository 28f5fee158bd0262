/*
 * Drives the active weather each frame from the 0–1 DayProcess value and can cross-fade from one
 * weather to another over a set time. OnEnable collects every WeatherBase under the "Weathers"
 * child, indexes them by name, deactivates them all and enters the current one, which defaults to
 * the first. Update passes DayProcess to UpdateWeather. While a fade is pending, UpdateWeather
 * hands both configs to WeatherUtils; otherwise it applies only the current config. ChangeWeather
 * starts a fade by calling Exit on the old weather and Enter on the new one, each told about the
 * other. Ins points to whichever instance was enabled last, and ExecuteAlways makes all of this
 * run in edit mode too.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteAlways]
public class DayNightCycle : MonoBehaviour
{
    /// <summary>
    /// Day progress in 0..1, sent to WeatherUtils on every frame together with MainLight.
    /// </summary>
    [Range(0, 1), Space(10)]
    public float DayProcess = 0f;

    public string DayStr;

    public WeatherBase[] AllWeathers;

    public WeatherBase CurrentWeather;

    [SerializeField]
    private WeatherBase NextWeather;

    /// <summary>
    /// Lookup for ChangeWeatherByName; when two weathers share a name, only the first one found is
    /// kept.
    /// </summary>
    private Dictionary<string, WeatherBase> m_WeatherDic = new();

    [Header("LightSetting")]
    public Light MainLight;

    /// <summary>
    /// Set in OnEnable by every instance, so the last one enabled wins; OnDisable does not clear
    /// it.
    /// </summary>
    private static DayNightCycle m_Ins;

    public static DayNightCycle Ins
    {
        get
        {
            return m_Ins;
        }
    }

    /// <summary>
    /// Seconds elapsed in the running fade; reset to 0 when the fade starts and when it ends.
    /// </summary>
    private float m_CurrentFadeTime = 0;

    /// <summary>
    /// Length of the running fade in seconds, or -1 when no fade is running.
    /// </summary>
    private float m_FadeTimeWhole = -1;

    private float _debugSethour = 0;
    public bool UseFog;
    private const string _Fogging = "_FOG_ON";
    private void OnEnable()
    {
        m_Ins = this;
        // Includes inactive children because of the true argument, since the loop below
        // deactivates them all anyway.
        AllWeathers = transform.Find("Weathers").GetComponentsInChildren<WeatherBase>(true);

        if (AllWeathers.Length == 0)
        {
            // Deactivating the object also runs OnDisable, which turns the fog keyword off.
            gameObject.SetActive(false);
            return;
        }

        for (int i = 0; i < AllWeathers.Length; i++)
        {
            if (!m_WeatherDic.ContainsKey(AllWeathers[i].name))
            {
                m_WeatherDic.Add(AllWeathers[i].name, AllWeathers[i]);
            }
        }

        if (!CurrentWeather)
        {
            CurrentWeather = AllWeathers[0];
        }

        // Enter reactivates only the weather it is given, so after this loop just the current
        // weather is active.
        for (int i = 0; i < AllWeathers.Length; i++)
        {
            AllWeathers[i].gameObject.SetActive(false);
        }
        WeatherEnter(CurrentWeather);

        SetGlobalKeyword(_Fogging,UseFog);
    }

    private void OnDisable()
    {
        SetGlobalKeyword(_Fogging, false);
    }

    private void Update()
    {
        UpdateWeather(DayProcess);
    }

    private void UpdateWeather(float dayProcess)
    {
        if (NextWeather && NextWeather.WeatherCfg)
        {
            // Example: with a 2 s fade, after 0.5 s the progress is 0.25 and the weight passed to
            // WeatherUtils is 0.75.
            if (m_CurrentFadeTime < m_FadeTimeWhole)
            {
                var process = m_CurrentFadeTime / m_FadeTimeWhole;
                if (CurrentWeather.WeatherCfg && NextWeather.WeatherCfg)
                {
                    WeatherUtils.UpdateBlendCfg(CurrentWeather.WeatherCfg, NextWeather.WeatherCfg,
                        MainLight, dayProcess, 1 - process);
                }
                // Time is added after blending, so the first fade frame uses progress 0.
                m_CurrentFadeTime += Time.deltaTime;
            }
            else
            {
                // Fade length reached: the incoming weather becomes current and the fade state is
                // cleared below.
                CurrentWeather = NextWeather;
                NextWeather = null;

                //需要切换完成后更新一次，否则会用默认参数更新一次
                if (CurrentWeather.WeatherCfg)
                {
                    // True only when no fade time has passed, for example when NextWeather was set
                    // in the inspector while m_FadeTimeWhole was still -1; at the end of a timed
                    // fade this frame applies no config.
                    if (m_CurrentFadeTime <= 0)
                    {
                        WeatherUtils.UpdateByCfg(CurrentWeather.WeatherCfg, MainLight, dayProcess);
                    }
                }

                m_CurrentFadeTime = 0;
                m_FadeTimeWhole = -1;
            }
        }
        else if (CurrentWeather.WeatherCfg)
        {
            WeatherUtils.UpdateByCfg(CurrentWeather.WeatherCfg, MainLight, dayProcess);
        }

        // During a fade only the incoming weather's own update runs, not the outgoing one's.
        if (NextWeather)
        {
            NextWeather.UpdateWeather();
        }
        else
        {
            CurrentWeather?.UpdateWeather();
        }
    }


    /// <summary>
    /// Indices at or past the array length are ignored.
    /// </summary>
    public void ChangeWeatherByIndex(int index, float fadeTime = -1)
    {
        if (index < AllWeathers.Length)
        {
            ChangeWeather(AllWeathers[index], fadeTime);
        }
    }

    public void ChangeWeatherByName(string weatherName, float fadeTime = -1)
    {
        if (m_WeatherDic.ContainsKey(weatherName))
        {
            ChangeWeather(m_WeatherDic[weatherName], fadeTime);
        }
    }

    /// <summary>
    /// Asking for the current weather re-enters it instantly. If a fade is still running, its
    /// target becomes current at once before the new change starts. A fadeTime of 0 or less
    /// switches immediately.
    /// </summary>
    public void ChangeWeather(WeatherBase weather, float fadeTime = -1)
    {
        if (weather == CurrentWeather)
        {
            WeatherEnter(CurrentWeather);
            return;
        }
        if (NextWeather)
        {
            CurrentWeather = NextWeather;
            NextWeather = null;
        }

        if (fadeTime > 0)
        {
            NextWeather = weather;
            m_FadeTimeWhole = fadeTime;
            m_CurrentFadeTime = 0;

            // The old weather exits first, then the new one enters, each with the other passed as
            // fadeWeather.
            WeatherExit(CurrentWeather, fadeTime, NextWeather);
            WeatherEnter(NextWeather, fadeTime, CurrentWeather);
        }
        else
        {
            WeatherExit(CurrentWeather);

            CurrentWeather = weather;

            WeatherEnter(CurrentWeather);
        }
    }

    private void WeatherEnter(WeatherBase weather, float fadeTime = -1, WeatherBase fadeWeather = null)
    {
        weather.Enter(fadeTime, fadeWeather);

    }

    private void WeatherExit(WeatherBase weather, float fadeTime = -1, WeatherBase fadeWeather = null)
    {
        weather.Exit(fadeTime, fadeWeather);
    }


    /// <summary>
    /// Global shader keywords affect every material that uses them, not just this object's.
    /// </summary>
    private void SetGlobalKeyword(string key,bool value)
    {
        if (value)
        {
            Shader.EnableKeyword(key);
        }
        else
        {
            Shader.DisableKeyword(key);
        }
    }
}
