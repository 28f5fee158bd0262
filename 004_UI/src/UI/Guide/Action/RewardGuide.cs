/*
 * Guide step that grants the configured Award through GuideMeta on success, then advances.
 */
using Logic;
using UI.Guide;

namespace UI.Guide.Action
{
    public class RewardGuide : GuideAction
    {
        protected override void Success()
        {
            G.Player.GetMeta<GuideMeta>().TriggerGuideReward(actionCfg.Award);
            OnNext();
        }
    }
}
