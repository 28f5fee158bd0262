/*
 * Plain data object extending UIData that carries a tab index and a schedule-only flag.
 */
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using alteria;
using UnityEngine.UI;

namespace UI
{
	public class UIExpedMapLogData : UIData
	{
		public int TabIndex;
		public bool OnlyShowScheduleTab;
	}
}
