/*
 * Tracks every effect created through this scene system by its identifier. Each create call asks
 * EffectManager for a handler, sets it to the effect layer of the scene's mode and registers it;
 * the finish callback removes it again. Destroy releases whatever is still registered, clears the
 * map and then runs the base teardown.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GameCommon;
using Logic;
using MapCommon;
using Services.Effect;
using UnityEngine;
using static Services.Effect.EffectManager;

namespace Map
{
    /// <summary>
    /// 特效系统
    /// </summary>
    [Order((int)SystemOrder.EffectSystem)]
    public class EffectSystem : SceneSystem
    {
        /// <summary>
        /// 场景内所有的特效
        /// </summary>
        private readonly Dictionary<EffectIdentifier, EffectHandler> EffectHandlers = new();

        /// <summary>
        /// 销毁时会处理引用
        /// </summary>
        public override Task Destroy(bool removeFromDB)
        {
            foreach (var effectHandler in EffectHandlers.Values)
            {
                // Each remaining handler is released with false before the map is emptied.
                effectHandler.Release(false);
            }
            EffectHandlers.Clear();
            return base.Destroy(removeFromDB);
        }

        /// <summary>
        /// 放特效
        /// </summary>
        public EffectHandler CreateEffect(string effectDisplayKey, Transform mountPoint, bool active = true)
        {
            var effectHandler = Singleton<EffectManager>.Instance.CreateEffect(
                displayKey: effectDisplayKey,
                parent: mountPoint,
                scale: Vector3.one,
                active: active,
                onFinish: OnEffectFinished);
            effectHandler.SetLayer((int)Scene.SceneMode.GetEffectLayer());
            // Dictionary.Add throws if a handler with the same ID is already registered.
            EffectHandlers.Add(effectHandler.ID, effectHandler);
            return effectHandler;
        }

        /// <summary>
        /// 放特效
        /// </summary>
        public EffectHandler CreateEffect(string effectDisplayKey, Vector3 pos, Quaternion rotation, Vector3 scale, bool active = true)
        {
            var effectHandler = Singleton<EffectManager>.Instance.CreateEffect(
                displayKey: effectDisplayKey,
                pos: pos,
                rotation: rotation,
                scale: scale,
                active: active,
                onFinish: OnEffectFinished);
            effectHandler.SetLayer((int)Scene.SceneMode.GetEffectLayer());
            EffectHandlers.Add(effectHandler.ID, effectHandler);
            return effectHandler;
        }

        /// <summary>
        /// Passed as onFinish to both create calls, so finished effects drop out of the map without
        /// the caller doing anything.
        /// </summary>
        private void OnEffectFinished(EffectHandler effectHandler)
        {
            EffectHandlers.Remove(effectHandler.ID);
        }
    }
}
