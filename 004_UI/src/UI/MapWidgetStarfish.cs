/*
 * Places a HUD widget over a starfish NPC unit, named after its NPC type, that follows the unit's
 * display transform and refreshes from the unit on each load.
 */
using Logic;
using Render;
using Render.Scene;
using UnityEngine;

namespace UI
{
    public class MapWidgetStarfish : MapWidgetBase<Render.Scene.Unit, UIHUDStarfish>
    {
        public MapWidgetStarfish(HUDMapManager manager) : base(manager)
        {
        }

        protected override void OnLoadUnit()
        {
            var starfishNpcComp = this.Data.GetComponent<StarfishNpcComp>();
            Name = $"Starfish_{starfishNpcComp.NpcType}";
            // The follow target and offset are bound only once; later loads just refresh the
            // element.
            if (this.mFollowUnitObj == null)
            {
                var display = this.Data.GetComponent<DisplayComp>().GameObject;
                this.mFollowUnitObj = display.transform;
                // Places the HUD 2.1 world units above the display object's origin.
                Element.offsetWorldUI = new Vector3(0f, 2.1f, 0f);
            }

            Element.Refresh(this.Data);
        }
    }
}
