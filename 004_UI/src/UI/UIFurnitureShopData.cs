using GameCommon;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// Open data for FurnitureShop; both fields are optional, and the ID wins when both are set.
	/// </summary>
	public class UIFurnitureShopData : UIData
	{
		/// <summary>
		/// 需要跳转的家具ID 
		/// </summary>
		public int? selectFurnitureCfgID;
		
		/// <summary>
		/// 跳转到家具页签类型
		/// </summary>
		public int? selectFurnitureType;
	}
}
