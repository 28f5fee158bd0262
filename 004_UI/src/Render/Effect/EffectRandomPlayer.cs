/*
 * Plays a display effect at random intervals while the component is enabled, placed at a random
 * spot where the camera's view meets the horizontal ground plane. Each cycle rolls against
 * probability; a hit schedules Play and a miss schedules another roll, both after a random delay
 * between intervalMin and intervalMax. After a play, the next roll waits for cooldown, or starts
 * at once if cooldown is zero or less. Spawned handlers stay in Effects until their finish
 * callback removes them, and disabling cancels the pending timer and releases every handler still
 * held.
 */
using GameCommon.Random;
using Services.Effect;
using GARBEZO;
using Logic;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Render.Effect
{
    [DisallowMultipleComponent]
    public class EffectRandomPlayer : MonoBehaviour
    {
        [SerializeField] private float intervalMin = 3f;
        [SerializeField] private float intervalMax = 8f;
        [SerializeField] private float cooldown = 5f;
        [SerializeField] private UnityEngine.Vector3 offset = UnityEngine.Vector3.zero;
        [SerializeField][Range(0f, 1f)] private float probability;
        [SerializeField] private UnityEngine.Camera viewCamera;
        [SerializeField] private DisplayKeyRef displayKey;

        private readonly UnityEngine.Plane HorizontalPlane = new(UnityEngine.Vector3.up, UnityEngine.Vector3.zero);
        /// <summary>
        /// Id of the pending scheduled callback, where 0 means none; each roll or play overwrites
        /// it with the next one.
        /// </summary>
        private long mTimer;

        private readonly Dictionary<EffectIdentifier, EffectManager.EffectHandler> Effects = new();
        
        #region Game Loop

        private void OnEnable()
        {
            // Starts the chain; nothing plays until the first scheduled callback fires.
            Random(0);
        }

        private void OnDisable()
        {
            if (mTimer != 0)
            {
                G.Timer.DelTimer(mTimer);
                mTimer = 0;
            }

            // Releases effects that have not yet reported finishing, so none outlive the
            // component.
            foreach (KeyValuePair<EffectIdentifier, EffectManager.EffectHandler> pair in Effects)
            {
                pair.Value.Release();
            }
            Effects.Clear();
        }

        #endregion


        #region Effect Playing
        private void Random(float dt)
        {
            // A failed roll schedules another roll after the interval instead of a play.
            bool hit = RandomUtils.NextFloat() <= probability;
            float interval = RandomUtils.Range(intervalMin, intervalMax);
            // Seconds are multiplied by 1000 before scheduling, so an interval of 4.5 becomes
            // 4500.
            mTimer = G.Timer.AddTimer((long)(interval * 1000), hit ? Play : Random);
        }
        
        private void Play(float dt)
        {
            if (viewCamera == null)
            {
                D.I?.Error("相机未设置");
                return;
            }

            if (string.IsNullOrEmpty(displayKey.DisplayKey))
            {
                D.I?.Error("特效display key未设置");
                return;
            }
            
            // Each viewport corner is cast onto the ground; if any ray misses the plane, this
            // cycle is dropped and no further roll is scheduled.
            if(!GetIntersectPos(new UnityEngine.Vector3(0, 0, 0), out var leftDownPos)) return;
            if(!GetIntersectPos(new UnityEngine.Vector3(1, 0, 0), out var rightDownPos)) return;
            if(!GetIntersectPos(new UnityEngine.Vector3(1, 1, 0), out var rightUpPos)) return;
            if(!GetIntersectPos(new UnityEngine.Vector3(0, 1, 0), out var leftUpPos)) return;
            
            var horHintPos = UnityEngine.Vector3.Lerp(leftDownPos, rightDownPos, RandomUtils.NextFloat());
            var verHintPos = UnityEngine.Vector3.Lerp(leftDownPos, leftUpPos, RandomUtils.NextFloat());
            // Adds a fraction u of the bottom edge and a fraction v of the left edge to the
            // bottom-left point; u = 0.5, v = 0 gives the middle of the bottom edge.
            var position = horHintPos + verHintPos - leftDownPos;
            position += offset;
            var handler = EffectManager.Instance.CreateEffect(displayKey.DisplayKey, position, UnityEngine.Quaternion.identity, UnityEngine.Vector3.one, onFinish: OnPlayFinish);
            Effects.Add(handler.ID, handler);
            
            // Returns to rolling either after the cooldown or straight away.
            if (cooldown > 0)
            {
                mTimer = G.Timer.AddTimer((long)(cooldown * 1000), Random);
            }
            else
            {
                Random(0);
            }
        }

        /// <summary>
        /// Casts a ray through a viewport point (0 to 1 on each axis) and returns where it meets
        /// the plane through the origin facing up.
        /// </summary>
        private bool GetIntersectPos(UnityEngine.Vector3 viewPortCorner, out UnityEngine.Vector3 intersectPos)
        {
            var ray = viewCamera.ViewportPointToRay(viewPortCorner);
            if (HorizontalPlane.Raycast(ray, out var distance))
            {
                intersectPos = ray.GetPoint(distance);
                return true;
            }

            intersectPos = UnityEngine.Vector3.zero;
            return false;
        }

        private void OnPlayFinish(EffectManager.EffectHandler effectHandler)
        {
            Effects.Remove(effectHandler.ID);
        }
        #endregion
    }
}
