/*
 * Marks a reciprocal-treaty NPC hero with an income HUD, named after the NPC id and bound 2.1
 * units above its display object.
 */
using alteria;
using GameCommon.Cfg;
using Render.Scene;
using UnityEngine;

namespace UI
{
    //对等条约英雄
    public class MapWidgetReciprocalTreaty : MapWidgetBase<LocalUnitHandle, UIHUDIncome>
    {
        public MapWidgetReciprocalTreaty(HUDMapManager manager) : base(manager) { }
        protected override void OnLoadUnit()
        {
            var npcData = Data.GetComponent<HeroSKillReciprocalTreatyComp>().NpcData;
            // Without NPC data the element is neither shown nor refreshed.
            if (npcData == null) return;
            
            Name = $"UpHero_{npcData.id}";
            if (mFollowUnitObj == null)
            {
                // Expects the unit to have a DisplayComp with a GameObject.
                var display = Data.GetComponent<DisplayComp>().GameObject;
                mFollowUnitObj = display.transform;
                Element.offsetWorldUI = new Vector3(0, 2.1f, 0);
            }
            Element.Show();
            Element.Refresh(Data);
        }
    }
}
