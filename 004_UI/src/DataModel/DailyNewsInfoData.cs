/*
 * Holds the server-only daily news groups. UpdateDailyNewsInfoGroups replaces the list's contents
 * in place, and a null argument leaves them unchanged.
 */
using System.Collections.Generic;
using Bson;
using alteria;
using MongoDB.Bson.Serialization.Attributes;

namespace DataModel
{
	[BsonModel]
	public sealed class DailyNewsInfoData
	{
		[BsonSerializationTargets(SerializationTargets.Server)]
		public List<DailyNewsInfoGroup> dailyNewsInfoGroups = new();

		public void UpdateDailyNewsInfoGroups(List<DailyNewsInfoGroup> dailyNewsInfoGroups)
		{
			if (dailyNewsInfoGroups == null)
			{
				return;
			}
			this.dailyNewsInfoGroups.Clear();
			this.dailyNewsInfoGroups.AddRange(dailyNewsInfoGroups);
		}
	}
}
