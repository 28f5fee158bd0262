/*
 * Owns the red-point graph: it builds one RedPointDataUnit per RedPointType from the configured
 * paths, runs the condition chain that decides each type's count, and batches refresh requests.
 * Refresh calls and TEventType.RefreshRedPoint events only mark types in mTempRefreshRedPoints,
 * while delayed requests wait in TimingRedPoints until GameTime.Time reaches them. On each
 * LateUpdate, expired timed entries move into the queue, every node's count cache is cleared, and
 * each queued node is refreshed up and down the graph. Init must run before refreshes are
 * accepted, and DeInit unregisters events and updates and disposes the conditions. Read, record
 * and clear calls go to every condition implementing IRedReadManager.
 */
using System.Collections;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using GameEvent;
using GARBEZO;
using UnityEngine;

namespace Red
{
    public class RedPointManager : Singleton<RedPointManager>
    {
        //这是个巨大的树结构，可以从某个子节点触发整个树的红点计算，也可以从全局红点计算
        private readonly RedPointConfig RedPointConfig = new RedPointConfig();
        /// <summary>
        /// Replaced in InitRedPointPathData with a fresh dictionary holding a node for every enum
        /// value.
        /// </summary>
        private Dictionary<RedPointType, RedPointDataUnit> mRedPointTree = new Dictionary<RedPointType, RedPointDataUnit>(RedPointTypeEqualityComparer.Instance);
        
        /// <summary>
        /// Delayed refresh requests, held until their timing is no longer greater than
        /// GameTime.Time.
        /// </summary>
        private readonly List<RedTimingData> TimingRedPoints = new List<RedTimingData>();
        
        //红点判定条件
        private readonly List<IRedPointCondition> RedPointConditions = new List<IRedPointCondition>();
        /// <summary>
        /// The subset of RedPointConditions that implements IRedReadManager, rebuilt in Init.
        /// </summary>
        private readonly List<IRedReadManager> RedReadConditions = new List<IRedReadManager>();
        /// <summary>
        /// Enables the count-tracing log lines here and in RedPointDataUnit.
        /// </summary>
        public static bool RedDebug;
        /// <summary>
        /// Types waiting for the next LateUpdate refresh; only the keys are used. It stays null
        /// until Init, which makes every Refresh overload a no-op before then.
        /// </summary>
        private Dictionary<RedPointType, bool> mTempRefreshRedPoints;
        /// <summary>
        /// Created in Init and read by RedPointDataUnit.CanCollect, so it is null until Init has
        /// run.
        /// </summary>
        public RedPointCollectCondition CollectCondition { get; private set; }

        private RedPointStateChangeMonitor mStateChangeMonitor = new RedPointStateChangeMonitor();

        public void RefreshAll()
        {
            // Waits via WaitForSecondsCache.Wait(1) and then queues every type in the graph, so
            // the nodes themselves are refreshed on the following LateUpdate.
            CoroutineMgr.StartCoroutine(YieldRefreshAll(1));
        }

        private IEnumerator YieldRefreshAll(float time)
        {
            yield return WaitForSecondsCache.Wait(time);
            foreach (var redPoint in mRedPointTree)
            {
                Refresh(redPoint.Key);
            }
        }
        
        /// <summary>
        /// 加入待刷新列表, 下次Update时刷新，这样在这一帧红点会都生效
        /// </summary>
        public void Refresh(HashSet<RedPointType> pointTypes)
        {
            // Queuing into a dictionary collapses repeated requests for one type within the same
            // frame into a single refresh.
            if(mTempRefreshRedPoints == null) return;
            
            foreach (var type in pointTypes)
            {
                mTempRefreshRedPoints[type] = true;
            }
        }
        
        
        public void Refresh(List<RedPointType> pointTypes)
        {
            if (mTempRefreshRedPoints == null) return;
            foreach (var type in pointTypes)
            {
                mTempRefreshRedPoints[type] = true;
            }
        }
        
        public void Refresh(RedPointType pointType)
        {
            if(mTempRefreshRedPoints == null) return;
            mTempRefreshRedPoints[pointType] = true;
        }

        //计时刷新
        private void Refresh(RedPointType pointType, long timing)
        {
            // A timing in the future is parked in TimingRedPoints; a timing at or before now is
            // queued for the next LateUpdate straight away.
            if (timing > GameTime.Time)
            {
                //进入计时刷新
                TimingRedPoints.Add(new RedTimingData
                {
                    redPointType = pointType,
                    timing = timing
                });
            }
            else
            {
                Refresh(pointType);
            }
        }

        private void CheckTiming()
        {
            if (TimingRedPoints != null && TimingRedPoints.Count > 0)
            {
                var time = GameTime.Time;
                // The index advances only when nothing is removed, because RemoveAt shifts the
                // next entry into slot i.
                for (var i = 0; i < TimingRedPoints.Count;)
                {
                    var timingRedPointsData = TimingRedPoints[i];
                    if (timingRedPointsData.timing <= time)
                    {
                        Refresh(timingRedPointsData.redPointType);
                        TimingRedPoints.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }
        
        private void RefreshRedPointTree()
        {
            if(mTempRefreshRedPoints == null) 
                return;
                
            // Timed entries are checked first so that any expiring this frame join the same batch.
            CheckTiming();
            
            if(mTempRefreshRedPoints.Count <= 0) 
                return;

            // Clearing every cache flag makes each node recompute its count once in this batch and
            // then reuse it across the overlapping walks below.
            foreach (var point in mRedPointTree)
            {
                point.Value.b0ParamCheck = false;
            }
			
            // The keys are copied into a pooled list and the queue is emptied before refreshing,
            // so requests arriving during the refresh go into the empty queue for the next frame
            // instead of changing the dictionary being read.
            using var match = ListPool<RedPointType>.Get(out var pairs);
            //clear
            {
                pairs.AddRange(mTempRefreshRedPoints.Keys);
                mTempRefreshRedPoints.Clear();
            }
                
            foreach (var type in pairs)
            {
                // Types with no node are skipped; each found node refreshes its own UI, then its
                // ancestors upward and its descendants downward.
                if (mRedPointTree.TryGetValue(type, out var unit))
                {
                    //传入类型，用于后续排除重复触发
                    unit.Refresh(RedPointType.None, true, true);//节点由上往下进行一次传递
                }
            }
        }

        private void RefreshRedPointCondition(float dealTime = 0f)
        {
            // Only conditions implementing IRedUpdate take part in the per-second update.
            foreach (var condition in RedPointConditions)
            {
                if (condition is IRedUpdate update)
                {
                    update.Update(dealTime);
                }
            }
        }
        
        /// <summary>
        /// 刷新某个节点数据
        /// </summary>
        public void RefreshSingleRedPoint(RedPointUnit unit)
        {
            if (unit == null || mRedPointTree == null) return;

            if (mRedPointTree.TryGetValue(unit.redPointType, out var redPoint))
            {
                // Only this node's cache flag is cleared; descendants keep whatever cached counts
                // they already hold.
                redPoint.b0ParamCheck = false;
                redPoint.Refresh(unit);
            }
        }
        
        private void PerSecondUpdate(float dealTime)
        {
            RefreshRedPointCondition(dealTime);
        }
        
        private void LateUpdate(float dealTime)
        {
            RefreshRedPointTree();
        }

        public bool IsDisplaying(RedPointType redPointType)
        {
            // Unknown types count as not displaying.
            return mRedPointTree.TryGetValue(redPointType, out var redPoint) && redPoint.IsDisplaying();
        }
        
        #region 监听UI

        public void RegisterRedPointScript(RedPointUnit unit)
        {
            var pointType = unit.redPointType;
            // An unknown type only skips the registration; the refresh below then finds no node
            // and does nothing.
            if (mRedPointTree.TryGetValue(pointType, out var point))
            {
                point.AddUIUnit(unit);
            }            
            
            // Refreshing right after registering lets a newly shown UI unit display its count
            // without waiting for the next batch.
            RefreshSingleRedPoint(unit);
        }

        /// <summary>
        /// 释放RedPointType对应的RedPointScript
        /// </summary>
        public void UnRegisterRedPointScript(RedPointType pointType, int instanceID)
        {
            if (mRedPointTree.TryGetValue(pointType, out var point))
            {
                point.RemoveUIUnit(instanceID);
            }
        }
        
        public void UnRegisterRedPointScript(RedPointUnit unit)
        {
            if (unit == null) return;
            var pointType = unit.redPointType;
            var instanceID = unit.GetInstanceID();
            UnRegisterRedPointScript(pointType, instanceID);
        }
        
        #endregion

        /// <summary>
        /// 检查红点等级红点数量
        /// </summary>
        public ConditionResult CheckRedPointCount(RedPointType redPointType, RedPointParamBase param, out int redCount)
        {
            // The count starts at zero and is passed by ref through every condition in list order,
            // so each one sees and can change the count left by earlier ones.
            redCount = 0;
            var ret = ConditionResult.None;
            foreach (var condition in RedPointConditions)
            {
                var conditionResult = condition.CheckRedCount(redPointType, param, ref redCount);

                if (RedDebug)
                    D.I?.Debug($"RedPointDebug 自身计算: {redPointType} {conditionResult} {condition.GetType().Name}:{redCount}");
                
                // Pass marks that some condition decided this type, Interrupt stops the chain and
                // returns with the count so far, and any other result leaves the outcome
                // unchanged. For example, Pass from the first condition and None from the rest
                // returns Pass, while None from all of them returns None, which makes the node sum
                // its children.
                switch (conditionResult)
                {
                    case ConditionResult.Pass:
                        ret = conditionResult;
                        break;
                    case ConditionResult.Interrupt:
                        return conditionResult;
                }
            }
            return ret;
        }

        /// <summary>
        /// 初始化红点树
        /// </summary>
        public void Init()
        {
            // The graph is built first so the conditions and the first refreshes find every node.
            InitRedPointPathData();
            
            // These four conditions are consulted by CheckRedPointCount in this order, and an
            // Interrupt from an earlier one keeps the later ones from running.
            RedPointConditions.Add(new RedPointFunctionCondition());
            RedPointConditions.Add(new RedPointReadCondition());
            RedPointConditions.Add(new RedPointEventCondition());
            RedPointConditions.Add(new RedPointFinalCondition());

            RedReadConditions.Clear();
            foreach (var condition in RedPointConditions)
            {
                if (condition is IRedReadManager read)
                {
                    RedReadConditions.Add(read);
                }    
            }
            
            CollectCondition = new RedPointCollectCondition();
            
            // Creating the queue switches the Refresh overloads from no-ops to accepting requests.
            mTempRefreshRedPoints = new Dictionary<RedPointType, bool>(RedPointTypeEqualityComparer.Instance);
            EventMgr.I.RegisterEvent<RedPointType>(TEventType.RefreshRedPoint, Refresh, this);
            
            // Delayed refresh events carry a type and a timing and reach the private timed Refresh
            // overload.
            EventMgr.I.RegisterEvent<RedPointType, long>(TEventType.DelayRefreshRedPoint, Refresh, this);
            FrameUpdateRegistry.RegisterPerSecondUpdate(this, PerSecondUpdate);
            FrameUpdateRegistry.RegisterLateUpdate(this, LateUpdate);
            
            mStateChangeMonitor.Init();
        }

        /// <summary>
        /// 销毁红点树
        /// </summary>
        public void DeInit()
        {
            mStateChangeMonitor.DeInit();
            // Clearing the graph drops every node together with the UI units registered on it.
            mRedPointTree.Clear();
            mTempRefreshRedPoints.Clear();
            EventMgr.I.UnregisterEvent(this);
            FrameUpdateRegistry.UnregisterPerSecondUpdate(this);
            FrameUpdateRegistry.UnregisterLateUpdate(this);
            foreach (var condition in RedPointConditions)
            {
                if (condition is System.IDisposable disposable)
                    disposable.Dispose();
            }
            
            RedPointConditions.Clear();
        }

        /// <summary>
        /// 初始化红点路径
        /// </summary>
        private void InitRedPointPathData()
        {
            // Capacity 200 is only an initial size; one node is then created for each RedPointType
            // value.
            mRedPointTree = new Dictionary<RedPointType, RedPointDataUnit>(200);
            foreach (var type in System.Enum.GetValues(typeof(RedPointType)))
            {
                mRedPointTree[(RedPointType)type] = new RedPointDataUnit((RedPointType)type);
            }

            //红点关系树
            foreach (var unit in RedPointConfig.PathDic)
            {
                // Each entry of TipsPath is an array of types ordered from the outermost parent to
                // the innermost child.
                var tipsPath = unit.Value.TipsPath;
                if(tipsPath.Count <= 0) continue;
                
                // The entry's own key must have a node, although the links below come only from
                // the path arrays.
                if(!mRedPointTree.TryGetValue(unit.Key, out var dataUnit)) continue;
                
                foreach (var path in tipsPath)
                {
                    var length = path.Length;
                    
                    // Each element is linked to its neighbours: for a path A, B, C, A gets child
                    // B, B gets parent A and child C, and C gets parent B. Paths that share nodes
                    // merge, because Add skips links that are already present.
                    for (int i = 0, j = length; i < j; i++)
                    {
                        var redPoint = path[i];
                        mRedPointTree.TryGetValue(redPoint, out var redPointData);
                        
                        if(redPointData == null) continue;
                            
                        if (i < length - 1)
                        {
                            var childRedPoint = path[i + 1];
                            mRedPointTree.TryGetValue(childRedPoint, out var childRedPointData);
                            redPointData.Add(childRedPointData, false);
                        }

                        if (i > 0)
                        {
                            var parentRedPoint = path[i - 1];
                            mRedPointTree.TryGetValue(parentRedPoint, out var parentRedPointData);
                            redPointData.Add(parentRedPointData, true);
                        }
                    }
                }
            }
        }
        
        public void Read(RedPointType typ,RedPointParamBase param = null)
        {
            // The read is handed to every read manager with the same type and optional parameter.
            foreach (var condition in RedReadConditions)
            {
                condition.Read(typ, param);
            }
        }
        
        public void Read<T1>(RedPointType typ, T1 param1)
        {
            // The value is wrapped in a RedPointParam<T1> so the read managers receive a single
            // parameter object.
            var param = new RedPointParam<T1>(param1);
            foreach (var condition in RedReadConditions)
            {
                condition.Read(typ, param);
            }
        }
        
        public void UpdateReadData<T1>(RedPointType typ, T1 param1)
        {
            // Recording follows the same wrapping as Read, but calls Record on each read manager
            // instead.
            var param = new RedPointParam<T1>(param1);
            foreach (var condition in RedReadConditions)
            {
                condition.Record(typ, param);
            }
        }
        
        public void UpdateReadData<T1, T2>(RedPointType typ, T1 param1, T2 param2)
        {
            var param = new RedPointParam<T1,T2>(param1, param2);
            foreach (var condition in RedReadConditions)
            {
                condition.Record(typ, param);
            }
        }
        
        public void UpdateReadData(RedPointType typ, RedPointParamBase param = null)
        {
            foreach (var condition in RedReadConditions)
            {
                condition.Record(typ, param);
            }
        }

        public void ClearReadData(RedPointType typ, RedPointParamBase param = null)
        {
            foreach (var condition in RedReadConditions)
            {
                // Clear is forwarded to all read managers with the same type and optional
                // parameter.
                condition.Clear(typ, param);
            }
        }
        
        /// <summary>
        /// 获取某个类型的红点数量
        /// </summary>
        /// <param name="typ"></param>
        /// <returns></returns>
        public int GetRedCount(RedPointType typ)
        {
            // Unknown types return zero.
            mRedPointTree.TryGetValue(typ, out var unit);
            if (unit != null)
            {
                // The cache is reset on this node and its descendants first, so a direct query
                // never returns a count left over from an earlier batch.
                unit.Reset0ParamCheck();
                return unit.GetRedCount();
            }
            return 0;
        }
    }
}
