/*
 * Raises CreateGuideCustom with its data ID when the unit enters the scene.
 */
using GameEvent;

namespace Render.Scene
{
    public class GuideCustomComp : UnitComp
    {
        public long GuideCustomDataID { get; set; }

        public override void OnEnterScene()
        {
            base.OnEnterScene();
            EventMgr.I.FireEvent(TEventType.CreateGuideCustom, GuideCustomDataID);
        }
    }
}
