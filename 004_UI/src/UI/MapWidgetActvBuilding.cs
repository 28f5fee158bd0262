/*
 * Activity-building icon over a local unit. On load it anchors to the display's head mount point
 * when no anchor is set, names itself after the activity ID and refreshes with that ID. Clicks
 * call Select on the unit's activity building component.
 */
using Framework;
using GameCommon;
using Logic;
using Render.Scene;
using UnityEngine;

namespace UI
{
	public class MapWidgetActvBuilding : MapWidgetBase<LocalUnitHandle, UIHUDActvIcon>
	{
		public MapWidgetActvBuilding(HUDMapManager manager) : base(manager)
		{
			Element.OnClick = this.OnClick;
		}
		
		protected override void OnLoadUnit()
		{
			base.OnLoadUnit();
			if (mFollowUnitObj == null)
			{
				var display = Data.GetComponent<DisplayComp>();
				mFollowUnitObj = display.HeadMountPoint;
			}
			
			var comp = Data.GetComponent<ActivityBuildingComp>();
			Name = $"ActvBuilding_{comp.ActivityID}"; 
			Element.Refresh(comp.ActivityID);
		}
		
		private void OnClick()
		{
			var comp = Data.GetComponent<ActivityBuildingComp>();
			comp?.Select();
		}
	}

}
