/*
 * Shows one of three object lists that matches the current render quality and hides the other
 * lists. OnEnable maps each non-null list to its quality level, applies the quality in effect at
 * that moment, and subscribes to GameQuality and, when redirect is enabled, also to
 * QualityRedirect. Later changes arrive through OnQualityChanged, which applies the quality again.
 * When closeScript is set, a callback registered for an object runs with the new visibility just
 * before that object is switched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO.LOD
{
    [DisallowMultipleComponent]
    public class GameQualityChangeNode : MonoBehaviour, IGameQualityChangeHandler
    {
        [SerializeField]
        [Tooltip("LowQuality需要显示的对象列表")]
        private List<GameObject> layerLow;

        [SerializeField]
        [Tooltip("MediumQuality需要显示的对象列表")]
        private List<GameObject> layerMedium;

        [SerializeField]
        [Tooltip("HighQuality需要显示的对象列表")]
        private List<GameObject> layerHigh;

        [SerializeField]
        [Tooltip("是否要消除其他代码对显隐的控制")]
        private bool closeScript;

        [SerializeField]
        [Tooltip("是否启用RenderQuality重定向")]
        private bool enableQualityRedirect;



        /// <summary>
        /// Filled only in OnEnable. Lists left null get no entry, so ApplyQuality never touches
        /// them. Entries stay across disable and enable and are overwritten on the next enable.
        /// </summary>
        private readonly Dictionary<GameQuality.RenderQuality, List<GameObject>> NodeDict =
            new Dictionary<GameQuality.RenderQuality, List<GameObject>>(GameQuality.RenderQualityComparer.Instance);

        /// <summary>
        /// Called with the new active state just before the object is switched, and only when
        /// closeScript is true.
        /// </summary>
        private readonly Dictionary<GameObject, Action<bool>> BeforeApplyGameQuality =
            new Dictionary<GameObject, Action<bool>>();

        public void RegisterBeforeApplyGameQuality(GameObject obj, Action<bool> callback)
        {
            // TryAdd keeps the first callback for an object. A second registration for the same
            // object is ignored until it is unregistered.
            BeforeApplyGameQuality.TryAdd(obj, callback);
        }

        public void UnregisterBeforeApplyGameQuality(GameObject obj)
        {
            BeforeApplyGameQuality.Remove(obj);
        }

        public void OnQualityChanged(GameQuality.RenderQuality from, GameQuality.RenderQuality to)
        {
            // With redirect enabled the `to` argument is ignored. The redirect's effective value
            // is used instead, and it falls back to GameQuality.Quality while no override is set.
            var qualityInUse = enableQualityRedirect ? QualityRedirect.RenderQuality : to;
            ApplyQuality(qualityInUse);
        }


        private void OnEnable()
        {
            // Init node dict
            if (layerLow != null)
                NodeDict[GameQuality.RenderQuality.LowQuality] = layerLow;
            if (layerMedium != null)
                NodeDict[GameQuality.RenderQuality.MediumQuality] = layerMedium;
            if (layerHigh != null)
                NodeDict[GameQuality.RenderQuality.HighQuality] = layerHigh;


            // 场景加载完成后仍然生效
            var qualityInUse = enableQualityRedirect ? QualityRedirect.RenderQuality : GameQuality.Quality;
            // Applied immediately, so the lists are correct before any change event arrives.
            ApplyQuality(qualityInUse);

            GameQuality.RegisterQualityChangeHandler(this);
            if (enableQualityRedirect)
                QualityRedirect.RegisterQualityChangeHandler(this);
        }

        private void OnDisable()
        {
            GameQuality.UnregisterQualityChangeHandler(this);
            if (enableQualityRedirect)
                QualityRedirect.UnregisterQualityChangeHandler(this);
        }

        private void ApplyQuality(GameQuality.RenderQuality quality)
        {
            // 大于High认为是High
            if (quality > GameQuality.RenderQuality.HighQuality)
                quality = GameQuality.RenderQuality.HighQuality;

            foreach (var kvp in NodeDict)
            {
                // At most one list ends up active. If the quality has no entry in NodeDict, every
                // registered list is hidden.
                var isActive = kvp.Key == quality;
                SetActive(kvp.Value, isActive);
            }
        }

        private void SetActive(List<GameObject> list, bool active)
        {
            // Null or empty lists are skipped without error.
            if (list == null || list.Count <= 0)
                return;

            foreach (var obj in list)
            {
                if (obj == null)
                    continue;

                // The callback runs before TrySetActive, so it sees the new state before the
                // object changes.
                if (closeScript && BeforeApplyGameQuality.TryGetValue(obj, out var cb))
                    cb(active);

                obj.TrySetActive(active);
            }
        }
    }
}
