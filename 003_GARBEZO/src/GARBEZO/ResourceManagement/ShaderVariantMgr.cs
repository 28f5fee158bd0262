/*
 * Warms up shader variant collections for named groups read from a config asset, spreading the
 * work over frames in a coroutine. Three lazily created sets track groups already warmed, groups
 * in progress, and groups whose variants span more than one quality level. Prepare creates the
 * sets once and subscribes to GameQuality changes. On a quality change, warmed multi-quality
 * groups are forgotten so the next WarmUp call redoes them at the new level, while single-quality
 * groups stay warmed.
 */
using GARBEZO.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO.ResourceManagement
{
    public static class ShaderVariantMgr
    {
        private static HashSet<string> WarmedUp;
        private static HashSet<string> MultiQuality;

        private static bool Initialized;
        private static HashSet<string> WarmingUp;

        /// <summary>
        /// 进入场景时,根据工程配置,根据画质开始预加载该场景配置的ShaderVariant
        /// </summary>
        /// <param name="groupName"></param>
        public static void WarmUp(string groupName)
        {
            Prepare();

            // A warmed group returns at once, and HashSet.Add returns false while the same group
            // is still in progress, so each group runs at most one coroutine at a time.
            if (IsWarmedUp(groupName))
                return;

            if (!WarmingUp.Add(groupName))
                return;

            // The quality is captured here, so a change during the coroutine does not affect this
            // run.
            CoroutineMgr.StartCoroutine(YieldWarmUpInternal(groupName, GameQuality.Quality));
        }

        static IEnumerator YieldWarmUpInternal(string groupName, GameQuality.RenderQuality quality)
        {
            var config = GARBEZO.ResourceMgr.LoadScriptableObject<ShaderVariantWarmUpConfig>(GARBEZOConfig.GameConfig.ShaderVariantWarmUpConfig);
            // A missing config or group removes the in-progress mark without marking the group
            // warmed, so a later WarmUp call can try again.
            if (config == null)
            {
                WarmingUp.Remove(groupName);
                yield break;
            }

            // Find returns the first group whose name matches.
            var warmUpGroup = config.Groups.Find(g => g.GroupName == groupName);
            if (warmUpGroup == null || warmUpGroup.ShaderVariants == null || warmUpGroup.ShaderVariants.Count == 0)
            {
                WarmingUp.Remove(groupName);
                yield break;
            }

            yield return null;

            var sw = new System.Diagnostics.Stopwatch();
            // 枚举当前分级的变体列表
            foreach (var shaderVariant in warmUpGroup.ShaderVariants)
            {
                // A variant is included when its level is at or below the run's level in enum
                // order. A run at the highest level therefore warms the entries of every level.
                if (shaderVariant != null && (int)quality >= (int)shaderVariant.Quality)
                {
                    var variant = GARBEZO.ResourceMgr.LoadShaderVariantCollection(shaderVariant.Variant?.assetPath);
                    if (variant)
                    {
                        // Yields before and after each warm-up so each WarmUp call sits in its own
                        // frame. The stopwatch times only that call.
                        yield return null;
                        sw.Restart();
                        variant.WarmUp();
                        sw.Stop();
                        D.I?.Info($"Warm up {shaderVariant.Variant.assetPath} takes {sw.ElapsedMilliseconds} ms.");
                    }

                    yield return null;
                }
            }

            MarkMultiQualityGroup(warmUpGroup);

            // AddWarmedUp already removes the group from WarmingUp, so the next line has no
            // further effect.
            AddWarmedUp(groupName);
            WarmingUp.Remove(groupName);
        }

        private static void MarkMultiQualityGroup(ShaderVariantGroup group)
        {
            var variants = group?.ShaderVariants;
            // Fewer than two variants cannot differ in quality.
            if (variants == null || variants.Count < 2)
                return;

            if (IsMultiQuality(group.GroupName))
                return;

            // Compares every entry with the first. For example, levels [Low, Low, High] differ at
            // i = 2, so the group is marked.
            for (int i = 1, C = variants.Count; i < C; ++i)
            {
                if (variants[i].Quality != variants[0].Quality)
                {
                    MultiQuality.Add(group.GroupName);
                    return;
                }
            }
        }

        static bool IsWarmedUp(string groupName)
        {
            return WarmedUp.Contains(groupName);
        }

        static bool IsMultiQuality(string groupName)
        {
            return MultiQuality.Contains(groupName);
        }

        static void AddWarmedUp(string groupName)
        {
            WarmedUp.Add(groupName);
            WarmingUp.Remove(groupName);
        }

        static void RemoveWarmedUp(string groupName)
        {
            WarmedUp.Remove(groupName);
        }

        static void Prepare()
        {
            // The guard makes the set creation and the event subscription happen only once.
            if (Initialized)
                return;

            WarmedUp = new HashSet<string>();
            MultiQuality = new HashSet<string>();
            WarmingUp = new HashSet<string>();

            GameQuality.QualityChanged += OnQualityChanged;
            WarmingUp = new HashSet<string>();

            Initialized = true;
        }

        static void OnQualityChanged(GameQuality.RenderQuality from, GameQuality.RenderQuality to)
        {
            List<string> removed = null;
            // Names are collected first because removing from a HashSet while enumerating it
            // throws. The pooled list is fetched only when a match exists.
            foreach (string wam in WarmedUp)
            {
                if (IsMultiQuality(wam))
                {
                    if (removed == null)
                        removed = ListPool<string>.Get();

                    removed.Add(wam);
                }
            }

            if (removed == null)
                return;

            foreach (string r in removed)
            {
                RemoveWarmedUp(r);
            }

            ListPool<string>.Release(removed);
        }
    }
}
