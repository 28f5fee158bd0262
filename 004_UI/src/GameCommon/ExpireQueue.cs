/*
 * Keeps a set of unique keys, each with an expiry time, and calls a callback for each key once its
 * time passes, using a single timer aimed at the earliest pending entry. A priority queue of
 * (time, key) pairs orders the entries, while mExpireInfos maps each key to its time so membership
 * checks and removals can find the exact pair. Put, Pop and Reset change both structures and call
 * RebuildTimerImp only when the earliest entry may have changed. That method cancels the timer,
 * drains every due entry, arms a new timer for the next one, and only then runs the callbacks, so
 * a callback sees its key already removed.
 */
using System;
using System.Collections.Generic;
using GameCommon.Timer;
using System.Runtime.CompilerServices;
using GameCommon;
using GARBEZO;

namespace GameCommon
{
    /// <summary>
    /// Orders tuples by the first element, then by the second, so entries that share an expiry time
    /// still get a distinct order by key; for example (1000, 2) sorts after (1000, 1).
    /// </summary>
    public class TupleElementComparer<T1, T2> : IComparer<(T1, T2)> where T1: IComparable<T1> where T2 : IComparable<T2>
    {
        public int Compare((T1, T2) x, (T1, T2) y)
        {
            var res = x.Item1.CompareTo(y.Item1);
            if (res != 0) return res;
            return x.Item2.CompareTo(y.Item2);
        }
    }
    
    // 主要用于冷却队列，渡劫计费队列
    // 一致关系：
    // 1、加入队列通过调用Put方法；
    // 2、踢出队列可通过调用Pop方法来提前踢出，也可通过超时回调产生。
    // 其它方法均是对以上两个基本方法的包装，接口使用要点：
    // 1、超时回调时，不主动触发Pop，实际已经执行了Pop了
    // 2、Put时，重建定时器可能执行了Pop操作，如需触发回调，需算好后，再调用Put。
    public sealed class ExpireQueue<TData> where TData : struct, IComparable<TData>
    {
        /// <summary>
        /// Heap of (expiry time, key) pairs. With the comparer above, the drain loop treats Peek as
        /// the earliest expiry and, among equal times, the smallest key.
        /// </summary>
        private PriorityQueue<(long, TData)> mAutoExpireQueue;
        /// <summary>
        /// Keys that came due during one rebuild. They are collected before any callback runs, so
        /// the heap and map are already consistent when callbacks execute.
        /// </summary>
        private readonly Queue<TData> mTimeOutIds = new Queue<TData>();
        private long mCurExpireTime;    //缓存过的超时队列的所需时间
        private TData mCurExpireInfo;   //过的超时队列的唯一Id
        private long mAutoExpireTimer;//这个id用于计时: 计算自动结束的时间
        private Action<TData> mCallback;//唯一id队列，超时后timer触发列的函数调用
        /// <summary>
        /// Maps each key to its expiry time. It decides membership and supplies the time needed to
        /// rebuild the exact heap pair for removal.
        /// </summary>
        private Dictionary<TData, long> mExpireInfos;
        private ITimerManager mTimerManager;
        private string mCallbackOwnerName;
        
        public ExpireQueue(Action<TData> callback, ITimerManager timerMgr, int capability = 32)
        {
            mAutoExpireQueue = new PriorityQueue<(long, TData)>(capability, new TupleElementComparer<long, TData>(), true);
            mCurExpireTime = 0;
            mAutoExpireTimer = 0;
            mCurExpireInfo = default;
            mCallback = callback;
            mExpireInfos = new Dictionary<TData, long>();
            mTimerManager = timerMgr;
        }

        public void Destroy()
        {
            // Clear cancels the timer through mTimerManager, so it must run before the manager
            // reference is dropped.
            Clear();
            mCallback = null;
            mTimerManager = null;
        }
        
        // 排队调整好时间比较好
        public void Put(long expireTime, TData qInfo, bool needRebuildTimerImp = true)
        {
            AddExpireQueue(expireTime, qInfo);
            // Callers passing false add several entries and then call RebuildTimer once, as
            // ExpireQueueTest does.
            if (!needRebuildTimerImp) return;
            // A zero mCurExpireTime means no timer is armed, so any Put rebuilds. A later time
            // than the armed one cannot change which entry fires next, so the timer is kept; an
            // equal time still rebuilds.
            if (mCurExpireTime != 0 && expireTime > mCurExpireTime) return;
            RebuildTimerImp();
        }
        
        public void Pop(TData qInfo)
        {
            if(!CheckIsIn(qInfo))
            {
                D.I?.Warn($"pop: qInfo:{qInfo} not in mExpireInfos", true);
                return;
            }

            var expireTime = mExpireInfos[qInfo];
            // Remove needs both tuple elements to match, so the pair is rebuilt from the stored
            // time.
            mAutoExpireQueue.Remove((expireTime, qInfo));
            DiscardExpireQueue(qInfo);

            if (mCurExpireTime == 0) return;
            // 当前时间迭代需重建
            if (!qInfo.Equals(mCurExpireInfo)) return;
            
            // Removing the armed entry moves the timer to the next earliest entry. Removing any
            // other entry leaves the timer alone.
            RebuildTimerImp();
        }

        public void Reset(long expireTime, TData qInfo)
        {
            if (CheckIsIn(qInfo))
            {
                var oldTime = mExpireInfos[qInfo];
                // The same time changes nothing, so the timer is not touched.
                if (oldTime == expireTime) return;
                mAutoExpireQueue.Remove((oldTime, qInfo));
                mExpireInfos.Remove(qInfo);
            }

            // Rebuild when nothing is armed, or when the key was the armed entry (its timer would
            // still fire at the old time), or when the new time is earlier than the armed one.
            // Otherwise the existing timer still fires first.
            if (mCurExpireTime == 0 || qInfo.Equals(mCurExpireInfo) || expireTime < mCurExpireTime)
            {
                AddExpireQueue(expireTime, qInfo);
                RebuildTimerImp();
                return;
            }
            AddExpireQueue(expireTime, qInfo);
        }
        
        /// <summary>
        /// Drops all entries without calling the callback, and cancels any armed timer.
        /// </summary>
        public void Clear()
        {
            mAutoExpireQueue.Clear();
            mExpireInfos.Clear();
            mTimeOutIds.Clear();
            ResetCurExpireInfo();
        }

        public void RebuildTimer()
        {
            RebuildTimerImp();
        }
        
        // 是否在冷却中
        public bool CheckIsIn(TData qInfo)
        {
            // Stays true from Put until the key is popped, reset, cleared or expires.
            return mExpireInfos.ContainsKey(qInfo);
        }
        private void CancelTimer()
        {
            if (mAutoExpireTimer != 0)
            {
                mTimerManager.DelTimer(mAutoExpireTimer);
                mAutoExpireTimer = 0;
            }
        }

        private void ResetCurExpireInfo()
        {
            CancelTimer();
            mCurExpireInfo = default;
            mCurExpireTime = 0;
        }
        
        private void AddExpireQueue(long expireTime, TData qInfo)
        {
            // Duplicate keys are rejected, so each key has at most one heap pair.
            if (CheckIsIn(qInfo))
            {
                D.I?.Error($"AddExpireQueue: {qInfo} already in mExpireInfos", true); //缓存过的超时队列没出列
                return;
            }
            
            mAutoExpireQueue.Push((expireTime, qInfo));
            mExpireInfos[qInfo] = expireTime;
        }

        private void DiscardExpireQueue(TData qInfo)
        {
            mExpireInfos.Remove(qInfo);
        }

        private void RebuildTimerImp(float dt=0)
        {
            // Cancelling first keeps at most one timer armed at a time.
            ResetCurExpireInfo();
            //0时区时间
            var currentTime = GameTime.Time;
            //去除已经超时的内容压入mTimeOutIds，然后将未超时的最优先测试的内容设置为定时超时内容
            while (true)
            {
                //如果堆队列为空，退出
                if (mAutoExpireQueue.Count == 0)
                    break;
                //取出优先队列的头
                var (expireTime, qInfo) = mAutoExpireQueue.Peek();
                //如果头部最早的时间大于当前时间，那么其他的更肯定了。直接退出
                if (expireTime > currentTime)
                    break;
                //否则是超时的
                //超时的优先节点出队，然后丢弃
                mAutoExpireQueue.Pop();
                DiscardExpireQueue(qInfo);
                //超时的节点压入mTimeOutIds，便于处理
                mTimeOutIds.Enqueue(qInfo);
            }
            //出队不超时的定时
            if (mAutoExpireQueue.Count > 0)
            {
                var (expireTime, qInfo) = mAutoExpireQueue.Peek();
                mCurExpireTime = expireTime;
                mCurExpireInfo = qInfo;
                long durationTimeLeft = mCurExpireTime - currentTime;
                if (durationTimeLeft > 0)
                {
                    //创建定时任务，时间到了执行下一次回调
                    mAutoExpireTimer = mTimerManager.AddTimer(durationTimeLeft, RebuildTimerImp);
                }
                else
                {
                    //直接重新构建
                    RebuildTimerImp();
                }
            }
            //执行超时的函数列表
            while (mTimeOutIds.Count > 0)
            {
                // Callbacks run after the next timer is armed and after their keys have left
                // mExpireInfos, so a callback can Put the same key again.
                mCallback?.Invoke(mTimeOutIds.Dequeue());
            }
        }

        public string OwnerName
        {
            get
            {
                // Built once from the callback's target type name and method name, then cached.
                if (string.IsNullOrEmpty(mCallbackOwnerName)) 
                    mCallbackOwnerName = mCallback?.Target?.GetType().FullName + "." + mCallback?.Method.Name;
                return mCallbackOwnerName;
            }
        }
    }


    public static class ExpireQueueTest
    {
        /// <summary>
        /// Keys 1 to 3 share one time. When the timer fires at now + 1000, all three are drained
        /// together and called back in key order 1, 2, 3. A timer for key 4 is then armed for the
        /// remaining 2000.
        /// </summary>
        public static void Test()
        {
            var queue = new ExpireQueue<int>((qInfo) => D.I?.InfoFormat("qInfo: {0}", qInfo), Logic.G.Timer);

            var now = GameTime.Time;
            queue.Put(now + 1000, 1, false);
            queue.Put(now + 1000, 2, false);
            queue.Put(now + 1000, 3, false);
            queue.Put(now + 3000, 4, false);
            queue.RebuildTimer();
        }
    }
}
