/*
 * Test behaviour that holds a DayNightCycle, a list of key codes with a matching list of fade
 * times, and an effect type and height. Every frame it checks each registered key, plus Space and
 * Z, for a press.
 */
using Cinemachine;
using System.Collections.Generic;
using UnityEngine;
using static WeatherUtils;

public class WeatherTest : MonoBehaviour
{
    public DayNightCycle Dnc;

    public List<KeyCode> RegisterKeyCodes;

    public List<float> RegisterWeatherFadeTime;

    public EffectType T1;

    public float EffectY;

    private void Start()
    {
    }

    void Update()
    {
        for (int i = 0; i < RegisterKeyCodes.Count; i++)
        {
            if (Input.GetKeyDown(RegisterKeyCodes[i]))
            {
            }
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
        }

        if (Input.GetKeyDown(KeyCode.Z))
        {
        }
    }
}
