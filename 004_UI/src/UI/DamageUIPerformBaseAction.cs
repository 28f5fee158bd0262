/*
 * Drives a unit's replay health bar for a fixed 1.5 seconds: Start begins updating the bar with an
 * optional HP to display and schedules End on the Update loop, and Stop hides the bar and cancels
 * that pending End.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using Map;

namespace UI
{
    /// <summary>
    /// Replay区域  用作战斗录像时 怪物头顶血条处理
    /// </summary>
    public class DamageUIPerformBaseAction : UIReplayPerformBase
    {
        private UIReplayPlayerUnit mUIItem;
        private IBattleField mMgr;
        private long mUnitId;
        private long? mShowHp;
        private CancellationTokenSource mCTS;
        public DamageUIPerformBaseAction(UIReplayPlayerUnit ui, IBattleField mgr, long unitId,long? showHp, Action end = null, int sort = 0) : base(end, sort)
        {
            mUIItem = ui;
            mUnitId = unitId;
            mMgr = mgr;
            mShowHp = showHp;
            mCTS = new CancellationTokenSource();
        }

        public override bool Start(out bool needImmediateEnd)
        {
            IsEnd = false;
            // Without the unit the bar is left alone and the action ends at once.
            if (mMgr.GetUnit(mUnitId) == null)
            {
                needImmediateEnd = true;
                return false;
            }
            
            mUIItem.StartUpdate(false, mShowHp);
            needImmediateEnd = false;
            // After Stop the token source is null, so a later Start falls back to a default token
            // and its delayed End can no longer be cancelled.
            DelayEnd(1.5f, mCTS?.Token ?? default).Forget();
            
            return true;
        }

        private UniTask DelayEnd(float time, CancellationToken token = default)
        {
            return UniTask.Delay(TimeSpan.FromSeconds(time), false, PlayerLoopTiming.Update, token)
                .ContinueWith(End);
        }

        public override void Stop(bool bClear)
        {
            mUIItem.Hide();
            mCTS.Cancel();
            mCTS.Dispose();
            mCTS = null;
            mShowHp = null;
        }
    }
}
