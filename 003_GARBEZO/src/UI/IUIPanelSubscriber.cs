/*
 * Lets components on a panel's GameObject receive that panel's init, show, hide and focus changes.
 * Each static Publish method borrows a list from ListPool and fills it through GetComponents with
 * every component on the panel that implements this interface. It then calls the matching callback
 * on each one, passing the panel along. The using declaration hands the borrowed list back when
 * the method exits.
 */
using GameCommon.Pool;

namespace UI
{
    /// <summary>
    /// UI 面板订阅者接口，用于监听面板的各种状态变化
    /// 仅负责事件监听和分发，具体业务逻辑实现由实现类完成
    /// </summary>
    public interface IUIPanelSubscriber
    {
        /// <summary>
        /// 面板初始化时的回调
        /// </summary>
        public void OnInit(UIBase uiPanel);

        /// <summary>
        /// 面板显示时的回调
        /// </summary>
        void OnShow(UIBase uiPanel);

        /// <summary>
        /// 面板隐藏时的回调
        /// </summary>
        void OnHide(UIBase uiPanel);
        /// <summary>
        /// Focus callbacks are sent by PublishGetFocus and PublishLostFocus below, in the same way
        /// as show and hide.
        /// </summary>
        void OnGetFocus(UIBase uiPanel);
        void OnLostFocus(UIBase uiPanel);

        /// <summary>
        /// 发布面板初始化事件
        /// </summary>
        /// <param name="ui">面板实例</param>
        internal static void PublishInit(UIBase ui)
        {
            // The discard variable holds the pooled handle, and disposing it at method exit
            // releases the borrowed list, so the list must not be kept beyond this method.
            using var _ = ListPool<IUIPanelSubscriber>.Get(out var subscribers);
            ui.GetComponents(subscribers);
            foreach (var item in subscribers)
            {
                item.OnInit(ui);
            }
        }

        /// <summary>
        /// 发布面板显示事件
        /// </summary>
        /// <param name="ui">面板实例</param>
        internal static void PublishShow(UIBase ui)
        {
            using var _ = ListPool<IUIPanelSubscriber>.Get(out var subscribers);
            ui.GetComponents(subscribers);
            foreach (var item in subscribers)
            {
                item.OnShow(ui);
            }
        }

        /// <summary>
        /// 发布面板隐藏事件
        /// </summary>
        /// <param name="ui">面板实例</param>
        internal static void PublishHide(UIBase ui)
        {
            using var _ = ListPool<IUIPanelSubscriber>.Get(out var subscribers);
            ui.GetComponents(subscribers);
            foreach (var item in subscribers)
            {
                item.OnHide(ui);
            }
        }

        internal static void PublishGetFocus(UIBase ui)
        {
            using var _ = ListPool<IUIPanelSubscriber>.Get(out var subscribers);
            ui.GetComponents(subscribers);
            foreach (var item in subscribers)
            {
                item.OnGetFocus(ui);
            }
        }

        internal static void PublishLostFocus(UIBase ui)
        {
            using var _ = ListPool<IUIPanelSubscriber>.Get(out var subscribers);
            ui.GetComponents(subscribers);
            foreach (var item in subscribers)
            {
                item.OnLostFocus(ui);
            }
        }
    }
}
