/*
 * Plain input holders for rank reward windows: the rank types to show, a rank ID and end time, and
 * optional King Road activity identifiers.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using GARBEZO.UI;
using GameCommon;
using UnityEngine;
using Logic;
using GameCommon.Cfg;

namespace UI
{
    public class UIActvKingRoadRankRewardData
    {
        public long ActivityID;
        public int CfgID;
        public int GroupID;
    }
	public class UIRankRewardData : UIData
	{
		public List<int> RankTypes { get; set; } = new List<int>();

		public long RankID;
		public long RankEndTime;
		public UIActvKingRoadRankRewardData KingRoadRankRewardData;
	}
}
