/*
 * Owns one camera task, one finder task and one hierarchy task, and returns them in the order the
 * guide should check them. The same three instances are refreshed with the new config and reused
 * on every call.
 */
using System.Collections.Generic;
using GameCommon.Cfg;

namespace UI.Guide.Action
{
    /// <summary>
    /// 处理引导的条件
    /// </summary>
    public class ConditionAction
    {
        private readonly CameraTask mCameraTask;

        private readonly FinderTask mFinderTask;

        private readonly HierarchyTask mConditionTask;

        public CameraTask cameraTask => mCameraTask;

        public FinderTask finderTask => mFinderTask;
        
        public HierarchyTask conditionTask => mConditionTask;

        public ConditionAction()
        {
            mCameraTask = new CameraTask();
            mFinderTask = new FinderTask();
            mConditionTask = new HierarchyTask();
        }

        public IEnumerable<UIGuideTask> OnRefresh(CGuideActionCfg cfg, CGuideTargetCfg targetCfg)
        {
            var tasks = new List<UIGuideTask>();

            mCameraTask.OnRefresh(cfg);
            mFinderTask.OnRefresh(cfg);
            mConditionTask.OnRefresh(cfg);

            tasks.Add(mFinderTask);
            // The camera check is added only for scene targets (ObjectType 2). The order is
            // therefore finder, camera, hierarchy, or finder, hierarchy.
            if (targetCfg.ObjectType == 2)
            {
                tasks.Add(mCameraTask);
            }
            tasks.Add(mConditionTask);

            return tasks;   
        }

        public void Dispose()
        {
            mCameraTask.OnDispose();
            mFinderTask.OnDispose();
            mConditionTask.OnDispose();
        }
    }
}
