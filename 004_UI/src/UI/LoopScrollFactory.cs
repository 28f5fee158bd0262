/*
 * Extension factories that turn a LoopScrollRect into a managed loop list. Each overload rejects a
 * null template by logging an error and returning null. Otherwise it creates a helper, registers
 * the template and refresh callback on it, and optionally passes the helper to a UIWidgetContainer
 * through AddExternal. The overloads cover three layouts: a typed widget per row, a bare Transform
 * per row, and a two-level title and content layout. The returned helper is what callers keep for
 * later use.
 */
using System;
using GARBEZO;
using UnityEngine.UI;

namespace UI
{
    public static class LoopScrollFactory
    {
        /// <summary>
        /// 循环列表，用于列表一维展示
        /// </summary>
        /// <param name="loopScrollRect"></param>
        /// <param name="template">列表元素</param>
        /// <param name="refreshEvent">用于刷新元素内容</param>
        /// <param name="widgetContainer">Ui组件容器</param>
        /// <typeparam name="T">元素脚本</typeparam>
        public static LoopScrollHelper Create<T>(this LoopScrollRect loopScrollRect,
            UnityEngine.GameObject template,
            Action<T, int> refreshEvent,
            UIWidgetContainer widgetContainer = null)
            where T : UIWidget, new()
        {
            // A missing template gives null, so callers must null-check the result.
            if (template == null)
            {
                GARBEZO.D.I?.Error("循环列表复制对象为空");
                return null;
            }

            var helper = new LoopScrollHelper(loopScrollRect);
            helper.Add(template, refreshEvent);
            // This step is skipped when no container is given; the helper is returned either way.
            widgetContainer?.AddExternal(helper);
            return helper;
        }
        
        /// <summary>
        /// 循环列表，用于列表一维展示, 无脚本，直接返回Transform
        /// </summary>
        /// <param name="loopScrollRect"></param>
        /// <param name="template">列表元素</param>
        /// <param name="refreshEvent">用于刷新元素内容</param>
        /// <param name="widgetContainer">Ui组件容器</param>
        public static LoopScrollHelper Create(this LoopScrollRect loopScrollRect,
            UnityEngine.GameObject template,
            Action<UnityEngine.Transform, int> refreshEvent,
            UIWidgetContainer widgetContainer = null)
        {
            if (template == null)
            {
                GARBEZO.D.I?.Error("循环列表复制对象为空");
                return null;
            }

            var helper = new LoopScrollHelper(loopScrollRect);
            // Uses DefaultTransformLoopUnit as the row widget and passes on its GameObject's
            // transform, so callers get a Transform without writing a widget class.
            helper.Add<DefaultTransformLoopUnit>(template, (p, index) =>
            {
                if (p is DefaultTransformLoopUnit dtlu)
                {
                    // refreshEvent may be null, in which case rows get no content update.
                    refreshEvent?.Invoke(dtlu.GameObject.transform, index);
                }
            });
            widgetContainer?.AddExternal(helper);
            return helper;
        }

        /// <summary>
        /// 循环列表，用于列表二维展示
        /// </summary>
        /// <param name="loopScrollRect"></param>
        /// <param name="titleTemplate">列表标题元素</param>
        /// <param name="refreshTitleEvent">用于刷新标题元素内容</param>
        /// <param name="contentTemplate">列表内容元素</param>
        /// <param name="refreshContentEvent">用于刷新内容元素内容</param>
        /// <param name="perContentCount">一行内容元素的数量</param>
        /// <param name="widgetContainer">Ui组件容器</param>
        /// <typeparam name="T1">标题元素脚本</typeparam>
        /// <typeparam name="T2">内容元素脚本</typeparam>
        public static LoopScrollTitleContentHelper Create<T1, T2>(this LoopScrollRect loopScrollRect,
            UnityEngine.GameObject titleTemplate,
            Action<T1, int> refreshTitleEvent,
            UnityEngine.GameObject contentTemplate,
            Action<T2, int, int> refreshContentEvent,
            int perContentCount = 1,
            UIWidgetContainer widgetContainer = null)
            where T1 : UIWidget, new()
            where T2 : UIWidget, new()
        {
            // Both templates are required; if either one is missing, no helper is built.
            if (titleTemplate == null || contentTemplate == null)
            {
                GARBEZO.D.I?.Error("循环列表复制对象为空");
                return null;
            }

            var helper = new LoopScrollTitleContentHelper(loopScrollRect);
            helper.AddTitle(titleTemplate, refreshTitleEvent);
            // The content callback gets two indices besides the widget. perContentCount sets how
            // many content elements share one row and defaults to 1.
            helper.AddContent(contentTemplate, refreshContentEvent, perContentCount);
            widgetContainer?.AddExternal(helper);
            return helper;
        }
    }
}
