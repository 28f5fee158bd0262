/*
 * UIData payload with hero ID, part ID and isOnlyEnchant, true by default.
 */
using System;

namespace UI
{
	public class UIHeroEquipWareHousePopData:UIData
	{
		public long heroId;
		public int partId;
		public Boolean isOnlyEnchant = true;
	}
}
