/*
 * UIData payload carrying a list of 64-bit equipment IDs in equipIds.
 */
using System;
using System.Collections.Generic;

namespace UI
{
	public class UIHeroEquipDecomposePopData:UIData
	{
		public List<Int64> equipIds;
	}
}
