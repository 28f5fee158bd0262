/*
 * Shows a server bubble over a local unit's name mount point. It is filled from the unit's
 * ServerBubbleComp data on load and hidden on unload.
 */
using DG.Tweening;
using Render;
using GARBEZO;
using UnityEngine;
using Map;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using Render.Scene;
using DisplayComp = Render.Scene.DisplayComp;

namespace UI
{
    public class MapWidgetServerBubble : MapWidgetBase<LocalUnitHandle, UIServerBubbleInfo>
    {
        public MapWidgetServerBubble(HUDMapManager manager) : base(manager)
        {
        }

        protected override void OnLoadUnit()
        {
            base.OnLoadUnit();
            if (mFollowUnitObj == null)
            {
                // This is Render.Scene.DisplayComp through the alias; a unit without it gets no
                // follow target.
                var display = Data.GetComponent<DisplayComp>();
                if (display != null)
                    mFollowUnitObj = display.NameMountPoint;
            }

            var serverBubble = Data.GetComponent<ServerBubbleComp>();
            // Expects a ServerBubbleComp on the unit.
            Element.Show(serverBubble.Data);
        }

        protected override void OnUnLoadUnit()
        {
            Element.Hide();
            base.OnUnLoadUnit();
        }
    }
}
