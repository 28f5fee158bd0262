/*
 * Abstract contract for triggered weather effects. TriggerEffect starts an effect and returns an
 * id, UpdateEffect receives the day progress, light and config on each call, and EndEffect stops
 * the effect.
 */
using UnityEngine;

public abstract class WeatherTriggerEffectBase : MonoBehaviour
{
    public WeatherUtils.EffectType EffectType;

    public bool Running;

    public bool IsInstantiate = false;

    public abstract int TriggerEffect(TriggerEffectProp prop);

    public abstract void UpdateEffect(float dayProcess, Light mainLight, WeatherConfigObject weatherCfg);

    public abstract void EndEffect(TriggerEffectProp prop);

    /// <summary>
    /// By default no GameObject is returned for any id.
    /// </summary>
    public virtual GameObject GetEffectGo(int id)
    {
        return null;
    }
}
