/*
 * Town building info panel. Load takes the widget name and follow anchor from the building config
 * and shows the element with the unit handle. Unload hides it.
 */
using Framework;
using GameCommon;
using Logic;
using Render.Scene;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI
{
	public class MapWidgetBuildingInfo: MapWidgetBase<LocalUnitHandle, UIHUDBuildingInfo>
	{
		public MapWidgetBuildingInfo(HUDMapManager manager) : base(manager)
		{
		}
		
		protected override void OnLoadUnit()
		{
			var build = Data.GetComponent<TownBuildingComp>();
			Name = "Building_" + build.BuildingConfig.buildingID;
			mFollowUnitObj = build.BuildingConfig.headMountPoint;
			Element.Show(Data);
		}
		
		protected override void OnUnLoadUnit()
		{
			Element.Hide();
		}
	}

}
