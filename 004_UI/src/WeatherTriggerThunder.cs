/*
 * Triggered lightning effect. With IsInstantiate off it reuses the single ThunderRenderer, so a
 * new trigger restarts that strike at the new position. With IsInstantiate on, each trigger clones
 * ThunderRenderer under the same parent and tracks the clone in m_Thunders. UpdateEffect passes
 * each running strike to WeatherUtils.UpdateThunder and destroys clones whose strike has ended,
 * turning Running off once none are left. The id returned is the GameObject's instance id.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeatherTriggerThunder : WeatherTriggerEffectBase
{
    public WeatherThunderObject ThunderCfg;

    public WeatherThunder ThunderRenderer;

    private List<WeatherThunder> m_Thunders = new List<WeatherThunder>();

    public override int TriggerEffect(TriggerEffectProp prop)
    {
        Running = true;
        if (IsInstantiate)
        {
            var go = GameObject.Instantiate(ThunderRenderer.gameObject, ThunderRenderer.transform.parent);
            go.transform.position = prop.Pos;
            var component = go.GetComponent<WeatherThunder>();
            component.Begin(ThunderCfg);
            m_Thunders.Add(component);
            // The returned id belongs to the clone, so it differs for every trigger.
            return go.GetInstanceID();
        }
        else
        {
            ThunderRenderer.Begin(ThunderCfg);
            ThunderRenderer.transform.position = prop.Pos;
            return ThunderRenderer.gameObject.GetInstanceID();
        }
    }

    public override void UpdateEffect(float dayProcess, Light mainLight, WeatherConfigObject weatherCfg)
    {
        if (IsInstantiate)
        {
            for (int i = 0; i < m_Thunders.Count; i++)
            {
                if (m_Thunders[i].Running)
                {
                    WeatherUtils.UpdateThunder(ThunderCfg, m_Thunders[i], dayProcess, mainLight, m_Thunders[i].Renderer, weatherCfg);
                    continue;
                }
                else
                {
                    var thunder = m_Thunders[i];
                    // Removing the item and then decrementing i keeps the loop on the element that
                    // shifted into this slot.
                    m_Thunders.Remove(thunder);
                    i--;
                    GameObject.Destroy(thunder.gameObject);
                }
            }

            if (m_Thunders.Count <= 0)
            {
                Running = false;
            }
        }
        else
        {
            // WeatherThunder.UpdateTime clears the renderer's Running flag when its time runs out,
            // which lets this branch end the effect.
            if (ThunderRenderer.Running)
                WeatherUtils.UpdateThunder(ThunderCfg, ThunderRenderer, dayProcess, mainLight, ThunderRenderer.Renderer, weatherCfg);
            else
                Running = false;
        }
    }

    public override void EndEffect(TriggerEffectProp prop)
    {
        // In the non-instantiate mode only this flag changes; the shared renderer stays active and
        // keeps its own Running state.
        Running = false;

        if (IsInstantiate)
        {
            for (int i = 0; i < m_Thunders.Count; i++)
            {
                var thunder = m_Thunders[i];
                // Same remove-and-decrement pattern as UpdateEffect, so the list ends empty and
                // every clone is destroyed.
                m_Thunders.Remove(thunder);
                i--;
                GameObject.Destroy(thunder.gameObject);
            }
        }

    }
}
