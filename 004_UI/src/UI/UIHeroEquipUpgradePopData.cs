/*
 * UIData payload carrying a single 64-bit equipment ID, equipId.
 */
using System;

namespace UI
{
	public class UIHeroEquipUpgradePopData :UIData
	{
		public Int64 equipId;
	}
}
