/*
 * Base class for guide checks. OnRefresh loads the action and target config, Update runs the
 * subclass check, and guideStatus reports the result to the caller.
 */
using GameCommon.Cfg;

namespace UI.Guide
{
    /// <summary>
    /// 引导任务
    /// </summary>
    public abstract class UIGuideTask
    {
        /// <summary>
        /// 当前任务状态
        /// </summary>
        public TaskStatus guideStatus;
        
        protected CGuideActionCfg actionCfg;
        
        protected CGuideTargetCfg targetCfg;

        protected UIGuideTask()
        {
            // Called from the base constructor before the subclass constructor body runs, so
            // subclass fields set there are not yet assigned.
            OnStart();
        }

        private void UpdateConfig(CGuideActionCfg cfg)
        {
            actionCfg = cfg;
            // targetCfg comes from the action's TargatID and is null until OnRefresh has been
            // called.
            targetCfg = CGuideTarget.I(actionCfg.TargatID);
        }

        /// <summary>
        /// 更新实时数据
        /// </summary>
        public void Update()
        {
            OnUpdate();
        }

        public virtual void OnRefresh(CGuideActionCfg cfg)
        {
            UpdateConfig(cfg);
        }

        public virtual void OnDispose()
        {
            // Resets the status so the task starts its check again after the next refresh.
            guideStatus = TaskStatus.None;
        }
        
        protected abstract void OnStart();

        protected abstract void OnUpdate();
    }
}
