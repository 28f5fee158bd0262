/*
 * Keeps an optional render quality override on top of GameQuality.Quality. Reads fall back to the
 * global value until an override is stored. Storing a different value first raises the
 * QualityChanged event and then calls every registered handler, each with the old and new
 * effective levels.
 */
using System;
using GARBEZO.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.LOD
{
    /// <summary>
    /// 画质级别重定向。
    /// </summary>
    public static class QualityRedirect
    {
        /// <summary>
        /// Null means no override. The setter only ever stores a non-null value, so once set the
        /// override stays set.
        /// </summary>
        private static GameQuality.RenderQuality? sRedirectQuality;

        /// <summary>
        /// 画质发生变更。
        /// </summary>
        public static event Action<GameQuality.RenderQuality, GameQuality.RenderQuality> QualityChanged;
        
        /// <summary>
        /// 记录当前画质。
        /// <para>注意,设置等级会触重置所有画质变化事件。</para>
        /// </summary>
        public static GameQuality.RenderQuality RenderQuality
        {
            get => sRedirectQuality ?? GameQuality.Quality;
            set
            {
                // The comparison uses the effective value. With no override, assigning the current
                // global level changes nothing and the override stays null.
                var current = sRedirectQuality ?? GameQuality.Quality;
                if (current != value)
                {
                    sRedirectQuality = value;
                    NotifyQualityChanged(current, value);
                }
            }
        }
        
        /// <summary>
        /// 注册画质变化处理器。
        /// </summary>
        /// <param name="handler">处理器。</param>
        public static void RegisterQualityChangeHandler(IGameQualityChangeHandler handler)
        {
            QualityChangeHandlers.AddUnique(handler);
        }
        
        /// <summary>
        /// 反注册画质变化处理器。
        /// </summary>
        /// <param name="handler">处理器。</param>
        public static void UnregisterQualityChangeHandler(IGameQualityChangeHandler handler)
        {
            QualityChangeHandlers.Remove(handler);
        }
        
        private static void NotifyQualityChanged(GameQuality.RenderQuality from, GameQuality.RenderQuality to)
        {
            // Event subscribers are notified before the registered handlers.
            QualityChanged?.Invoke(from, to);
            
            foreach (var handler in QualityChangeHandlers)
            {
                handler.OnQualityChanged(from, to);
            }
        }

        private static readonly IndexedSet<IGameQualityChangeHandler> QualityChangeHandlers = new IndexedSet<IGameQualityChangeHandler>();
    }
}
