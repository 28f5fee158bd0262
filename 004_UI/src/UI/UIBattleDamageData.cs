/*
 * Carries a list of battle damage entries, starting empty.
 */
using System.Collections.Generic;
using GameCommon;
using UnityEngine;

namespace UI
{
	public class UIBattleDamageData : UIData
	{
		public List<BattleDamageData> damageDatas = new List<BattleDamageData>();
	}
}
