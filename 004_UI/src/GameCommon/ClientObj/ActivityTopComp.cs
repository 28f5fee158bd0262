/*
 * Unit component that shows the activity-top HUD on the unit's display when it enters the scene
 * and hides that HUD again on exit.
 */
using GameCommon.Cfg;
using Map;
using UI;
namespace Map
{
    public class ActivityTopComp : UnitComp
    {
        public override void EnterScene()
        {
            base.EnterScene();
            this.GetComponent<DisplayComp>().ShowHUD(HudTypes.ActivityTop);
        }
        
        public override void ExitScene()
        {
            this.GetComponent<DisplayComp>()?.HideHUD();
            base.ExitScene();
        }
    }
}
