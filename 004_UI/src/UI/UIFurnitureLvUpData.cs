/*
 * Holds a furniture config id plus an old and a new skin id as window data, with no behaviour.
 */
using UnityEngine;
using GameCommon;
using GARBEZO;
using Logic;
using GARBEZO.UI;

namespace UI
{
	// 对应UIBase层级：Furniture 对应WndLayer层级：Middle1
	// 对应PbCS.WindowID：WindowID_FurnitureLvUp
	// 对应Config.UI_ID：UI_UIFurnitureLvUp
	public class UIFurnitureLvUpData : UIData
	{
		public int furnitureCfgID;
		public int oldSkinId;
		public int newSkinId;
	}
}
