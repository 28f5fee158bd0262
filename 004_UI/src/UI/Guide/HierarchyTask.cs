/*
 * Succeeds once UIGuideMgr reports that the target's UI is on top, and stays Success until
 * disposed.
 */
using GameCommon.Cfg;

namespace UI.Guide
{
    /// <summary>
    /// 遮罩成功条件
    /// </summary>
    public class HierarchyTask : UIGuideTask
    {
        protected override void OnStart()
        {
            guideStatus = TaskStatus.None;
        }

        protected override void OnUpdate()
        {
            if (guideStatus == TaskStatus.Success)
            {
                return;
            }
            
            if (UIGuideMgr.GuideTargetIsUiTop(actionCfg, targetCfg))
            {
                guideStatus = TaskStatus.Success;
            }
        }
    }
}
