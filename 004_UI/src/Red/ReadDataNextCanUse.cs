/*
 * Works as a post-filter on a count that earlier conditions have already accumulated. Once the
 * player reads it, the count is forced to zero until a check sees zero. That resets the read flag,
 * so the next nonzero count shows again.
 */
using GameEvent;

namespace Red
{
    public class ReadDataNextCanUse : ReadDataBase
    {
        private bool mCurCanUse = false;

        private bool CurCanUse
        {
            set
            {
                if(mCurCanUse == value)
                {
                    return;
                }

                mCurCanUse = value;
                if (!mCurCanUse)
                {
                    IsRead = false;
                }
            }
        }

        private bool mIsRead = false;
        public bool IsRead
        {
            get
            {
                return mIsRead;
            }
            set
            {
                if(value == mIsRead)
                {
                    return;
                }
                mIsRead = value;
                // Changing the flag clears BDirty and fires RefreshRedPoint for this RedType so
                // the dot is recomputed.
                BDirty = false;
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedType);
            }
        }

        public override void Read(RedPointParamBase param)
        {
            IsRead = true;
        }

        public override ConditionResult CheckRedCount(RedPointType redPointType, RedPointParamBase paramBase, ref int redCount)
        {
            if(paramBase == null || paramBase is RedPointParam)
            {
                // For example, a count of 2 after Read yields 0 and Pass; if a later check sees 0
                // while CurCanUse was true, IsRead resets to false.
                CurCanUse = redCount > 0;
                if (IsRead)
                {
                    redCount = 0;
                }
                return IsRead ? ConditionResult.Pass : ConditionResult.None;
            }
            return ConditionResult.None;
        }
    }
}
