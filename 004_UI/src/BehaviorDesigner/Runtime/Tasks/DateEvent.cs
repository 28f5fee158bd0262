/*
 * A behavior-tree action that fails while the DateEvent function is locked. Otherwise it opens the
 * UIDateEvent window or goes back to it, and it reports Success within the same update.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using GameCommon.Const;
    using UI;

    [TaskDescription("DateEvent")]
    [TaskCategory("Custom/Action")]
    public class DateEvent : Action
    {
        public override TaskStatus OnUpdate()
        {
            if (!UIHelper.IsUnlock(FunctionType.DateEvent))
            {
                return TaskStatus.Failure;
            }

            var ui = WndMgr.Get<UIDateEvent>();
            // A missing or inactive window is shown fresh, while an active one is brought to the
            // front through BackToUI.
            if (ui == null || !ui.IsActive)
            {
                WndMgr.Show<UIDateEvent>();
            }
            else
            {
                UIHelper.BackToUI<UIDateEvent>();
            }

            return TaskStatus.Success;
        }
    }
}
