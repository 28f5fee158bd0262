/*
 * Keeps the SelectSystem selection in step with this unit's presence in the scene. On entering, it
 * re-confirms the selection if the system's Target is this unit; on exiting, it asks the system to
 * cancel any selection of this unit.
 */
using UnityEngine;

namespace Map
{
    /// <summary>
    /// 单位选择组件。
    /// 管理单位的选中状态。
    /// </summary>
    public class SelectComp : UnitComp
    {
        /// <summary>
        /// Stored by SetSelectPos; null means no point is set.
        /// </summary>
        public Vector3? selectPos;

        /// <summary>
        /// 设置选中的坐标点。
        /// </summary>
        /// <param name="pos">选择的坐标点。</param>
        public void SetSelectPos(Vector3? pos)
        {
            selectPos = pos;
        }

        /// <summary>
        /// 进入场景时的处理。
        /// 自动重新选择之前选中的目标。
        /// </summary>
        public override void EnterScene()
        {
            base.EnterScene();

            // 自动重新选择之前选中的目标
            if (this.GetSystem<SelectSystem>().Target == Master.ID)
            {
                this.GetSystem<SelectSystem>().TrySureSelect(Master.ID, -1);
            }
        }

        /// <summary>
        /// 退出场景时的处理。
        /// </summary>
        public override void ExitScene()
        {
            base.ExitScene();

            this.GetSystem<SelectSystem>().TryCancelSelect(Master.ID);
        }

        /// <summary>
        /// 取消选择。
        /// </summary>
        public void CancelSelect()
        {
            // Only cancels when this unit is the current target.
            if (this.GetSystem<SelectSystem>().Target == Master.ID)
            {
                this.GetSystem<SelectSystem>().TryCancelSelect(Master.ID);
            }
        }
    }
}
