/*
 * Shows a bubble above a local unit that carries an UpHeroComp. When NpcData is missing it records
 * a traced event and stops before showing anything. Otherwise it names the widget after the NPC
 * id, follows the unit's display object once with a fixed 2.1 upward offset, then shows and
 * refreshes the element with the unit.
 */
using Render.Scene;
using GARBEZO;
using GameCommon.Pool;
using UnityEngine;

namespace UI
{
    public class MapWidgetUpHeroBubble : MapWidgetBase<LocalUnitHandle, UIHUDUpHeroBubble>
    {
        public MapWidgetUpHeroBubble(HUDMapManager manager) : base(manager)
        {}

        protected override void OnLoadUnit()
        {
            UpHeroComp upHeroComp = Data.GetComponent<UpHeroComp>();
            alteria.NPCData npcData = upHeroComp?.NpcData;
            if (npcData == null)
            {
                GARBEZO.TraceExceptionUtils.TraceWithCaptureStacktrace("MapWidgetUpHeroBubble_OnLoadUnit_InvalidData");
                return;
            }

            Name = "UpHero_".Append(npcData.id);
            // The follow transform and offset are set only on the first load; later loads keep the
            // existing anchor.
            if (mFollowUnitObj == null)
            {
                GameObject gameObject = Data.GetComponent<DisplayComp>().GameObject;
                mFollowUnitObj = gameObject.transform;
                Element.offsetWorldUI = new Vector3(0, 2.1f, 0);
            }
            Element.Show();
            Element.Refresh(Data);
        }
    }
}
