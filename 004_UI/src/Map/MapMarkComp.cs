/*
 * Unit component that shows the MapMark HUD through DisplayComp on entering the scene and hides it
 * on exit, holding in ShowMarkID the mark to show.
 */
using GameCommon;
using UI;

namespace Map
{
    /// <summary>
    /// 地图标记组件。
    /// </summary>
    public class MapMarkComp : UnitComp
    {
        /// <summary>
        /// 进入场景时的处理，显示地图标记。
        /// </summary>
        public override void EnterScene()
        {
            base.EnterScene();
            this.GetComponent<DisplayComp>().ShowHUD(HudTypes.MapMark);
        }

        /// <summary>
        /// 退出场景时的处理，隐藏地图标记。
        /// </summary>
        public override void ExitScene()
        {
            this.GetComponent<DisplayComp>()?.HideHUD();
            base.ExitScene();
        }

        /// <summary>
        /// 要显示的地图标记 id
        /// </summary>
        public long ShowMarkID { get; set; }
    }
}
