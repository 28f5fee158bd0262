/*
 * Sets a number-roll text to a round's total damage and ends at once; Stop has nothing to undo.
 */
using System;

namespace UI
{
    /// <summary>
    /// 总伤害滚动ui表现
    /// </summary>
    public class TotalDamageRollAction : UIReplayPerformBase
    {
        private UITextNumberRollUnit mTextNumberRollUnit;
        private long mTotalDamage;
        private string mReplaceStr;
        public TotalDamageRollAction(UITextNumberRollUnit rollUnit, long totalDamage, string replaceStr, Action end = null, int sort = 0) : base(end, sort)
        {
            mTextNumberRollUnit = rollUnit;
            mTotalDamage = totalDamage;
            mReplaceStr = replaceStr;
        }

        public override bool Start(out bool needImmediateEnd)
        {
            IsEnd = false;
            // The second argument to Set is passed as true, and whatever roll it starts is not
            // awaited here.
            mTextNumberRollUnit.Set(mTotalDamage, true);
            needImmediateEnd = true;
            return true;
        }

        public override void Stop(bool bClear)
        {
        }
    }
}
