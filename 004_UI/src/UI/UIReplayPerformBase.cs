using System;

namespace UI
{
    /// <summary>
    /// 表现action基类
    /// </summary>
    public abstract class UIReplayPerformBase
    {
        /// <summary>
        /// 是否End
        /// </summary>
        public bool IsEnd { get; set; }
        
        /// <summary>
        /// Passed through unchanged here; how actions are ordered is left to whoever runs them.
        /// </summary>
        public int Sort { get; set; }
        public ReplayPerformType PerformType { get; set; }
        public Action EndEvent { get; set; }

        /// <summary>
        /// action基类构造
        /// </summary>
        protected UIReplayPerformBase(Action end = null, int sort = 0)
        {
            EndEvent = end;
            Sort = sort;
        }
        
        /// <summary>
        /// 表现开始
        /// </summary>
        /// <param name="needImmediateEnd">不需要表现，直接退出</param>
        /// <returns>表现开始结果</returns>
        public abstract bool Start(out bool needImmediateEnd);
        
        /// <summary>
        /// 强行停止
        /// </summary>
        /// <param name="bClear">是否强行清除战斗</param>
        public abstract void Stop(bool bClear);
        
        /// <summary>
        /// 表现时间结束
        /// </summary>
        public virtual void End()
        {
            IsEnd = true;
            EndEvent?.Invoke();
        }
    }
}
