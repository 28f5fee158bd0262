/*
 * Persists route items by config id. AddRouteItemData creates an item at level 1 with the given
 * end time and ignores ids already present. In RouteItemData, fightInfo is never persisted and
 * troopData is serialized only for the persistent target.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
	[Bson.BsonModel]
	public sealed class RouteData
	{
		public Dictionary<int, RouteItemData> routeItems = new Dictionary<int, RouteItemData>();

		public void AddRouteItemData(int cfgId, long endTime)
		{
			// An existing item keeps its level and counters, and the new endTime is dropped.
			if (routeItems.ContainsKey(cfgId))
			{
				return;
			}

			routeItems[cfgId] = new RouteItemData()
			{
				routeCfgID = cfgId,
				routeEndTime = endTime,
				level = 1,
				useDailyChallengeCount = false
			};
		}
	}

	public sealed class RouteItemData
	{
		public int routeCfgID;
		public int level;
		
		//假机关路线作战兵力数据
		[BsonSerializationTargets(SerializationTargets.Persistent)]
		public TroopInfoData troopData;
		public bool hasTroop = false;
		
		public long routeEndTime;
		public int dailyChallengeCount;
		public int lastChallengeLevel;
		public bool useDailyChallengeCount;

		[BsonIgnore]
		public ReplayFightInfo fightInfo;

		public int packGroupID;
	}
}
