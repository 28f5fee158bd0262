/*
 * UIData payload with a combat power value, a map from 64-bit keys to skill config IDs, and troop
 * creation data.
 */
using System;
using System.Collections.Generic;

namespace UI
{
	public class UIHeroSkillOpenPopData : UIData
	{
		public Int64 combatPower;
		public Dictionary<Int64, Int32> heroSkillCfgIds = new Dictionary<Int64,Int32>();

		//继续出战时需要的数据
		public alteria.CreateTroopReq createTroopReq;
		public UITroopCreateData createData;
	}
}
