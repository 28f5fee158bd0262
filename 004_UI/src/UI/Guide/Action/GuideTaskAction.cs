/*
 * Guide step that, once its checks succeed, triggers the configured TaskID through GuideMeta and
 * then advances with OnNext.
 */
using Logic;
using UI.Guide;
using UI.Guide.Action;

namespace UI.Guide.Action
{
    public class GuideTaskAction : GuideAction
    {
        /// <summary>
        /// 类型1任务成功
        /// </summary>
        protected override void Success()
        {
            G.Player.GetMeta<GuideMeta>().TriggerGuideTask(actionCfg.TaskID);
            OnNext();
        }
    }
}
