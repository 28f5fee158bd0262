/*
 * Carries the main bottom menu's button config and status.
 */
using GameCommon;
using Logic;
using UnityEngine;

namespace UI
{
	public class UIMainBottomMenuData : UIData
	{
		public UIMainButtonConfig buttonConfig; //---菜单配置数据
		public UIMainStatus status;				//---菜单的更新状态

	}
}
