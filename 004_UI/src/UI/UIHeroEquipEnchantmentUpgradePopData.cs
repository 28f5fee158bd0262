/*
 * UIData payload carrying a single 64-bit equipment ID, equipId.
 */
using System;

namespace UI
{
	public class UIHeroEquipEnchantmentUpgradePopData:UIData
	{
		public Int64 equipId;
	}
}
