/*
 * Holds the input for a furniture skin window; IsEditorPrefab is true when a skin-change callback
 * is set or furnitureId is positive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Logic;
using GameEvent;
using UnityEngine.EventSystems;

namespace UI
{
	public class UIFurnitureSkinData : UIData
	{
		public bool IsEditorPrefab => onChangeDecorateSkin != null || furnitureId > 0;
		public int furnitureCfgId;
		public long furnitureId;
		public Action<int> onChangeDecorateSkin;
		
	}
}
