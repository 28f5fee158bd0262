/*
 * Plays one skill's release display on a replay skill widget and ends the action when the widget
 * raises its end event.
 */
using System;
using alteria;

namespace UI
{
    /// <summary>
    /// 技能释放ui表现流程组件
    /// </summary>
    public class SkillUIPerformBaseAction : UIReplayPerformBase
    {
        private readonly UIReplaySkillUnit mUIItem;
        private readonly int mSkillID;
        private ReplayFightInfo mReplayFightInfo;
        public SkillUIPerformBaseAction(UIReplaySkillUnit ui, int skillID, bool isOther, ReplayFightInfo info, Action end = null, int sort = 0) : base(end, sort)
        {
            mUIItem = ui;
            mSkillID = skillID;
            IsOther = isOther;
            mReplayFightInfo = info;
        }

        public override bool Start(out bool needImmediateEnd)
        {
            mUIItem.Show();
            mUIItem.Refresh(mSkillID, mReplayFightInfo);
            // Start asks not to end immediately, so this widget event is what finishes the action.
            mUIItem.endEvent = End;
            mUIItem.Play();
            IsEnd = false;
            needImmediateEnd = false;
            return true;
        }
        
        public override void Stop(bool bClear)
        {
            // Stop only hides the widget and does not call End.
            mUIItem.Hide();
        }

        /// <summary>
        /// 是不是另一方 左边界还是右边界 不同的一方 偏移值不同
        /// </summary>
        private bool IsOther { get; }
    }
}
