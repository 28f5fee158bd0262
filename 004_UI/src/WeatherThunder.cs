/*
 * Tracks the timeline of one lightning strike. Begin copies duration and speed from a
 * WeatherThunderObject, then starts the clock and activates the object. Each UpdateTime call
 * advances the scaled time and returns the 0–1 progress, or -1 once the strike has finished, which
 * also clears Running.
 */
using UnityEngine;

public class WeatherThunder : MonoBehaviour
{
    private float m_Time = 0;

    public bool Running = false;

    public float WholeTime = 0;

    public float Speed = 0;

    public ParticleSystemRenderer Renderer;

    public void Begin(WeatherThunderObject cfg)
    {
        WholeTime = cfg.WholeTime;
        Speed = cfg.Speed;
        m_Time = 0;
        Running = true;
        if(gameObject != null)
        {
            gameObject.SetActive(true);
        }
    }

    public float UpdateTime()
    {
        // Example: with WholeTime 2 and Speed 4, at 60 fps each frame adds about 0.067, so the
        // strike ends after roughly 0.5 s.
        m_Time += Time.deltaTime * Speed;
        if (m_Time >= WholeTime)
        {
            Running = false;
            return -1;
        }
        else
        {
            return m_Time / WholeTime;
        }
    }
}
