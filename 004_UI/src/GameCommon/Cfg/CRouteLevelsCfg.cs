/*
 * Decodes one level entry of the route-levels table from protobuf into read-only properties.
 * Fields 1 to 7 and 9 are varints, except field 4, which is an interned string. Fields 8 and 10
 * are repeated map entries, and each one becomes a single key-value pair of an int-to-int
 * dictionary. Absent fields keep 0, an empty string or an empty dictionary, and unknown tags are
 * skipped.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CRouteLevelsCfg : ICfgProtoBase
	{
		public System.Int32 ID { get; }
		public System.Int32 Group { get; }
		public System.Int32 Monster { get; }
		public System.String LevelIcon { get; } = ""; // 挑战图标
		public System.Int32 FirstReward { get; }
		public System.Int32 NeedItem { get; } // 扫荡道具
		public System.Int32 ItemNum { get; } // 扫荡道具数量
		public IReadOnlyDictionary<System.Int32, System.Int32> RaidRewardItems { get; } // 单次奖励
		public System.Int32 Level { get; } // 需要常规通过的序关
		public IReadOnlyDictionary<System.Int32, System.Int32> TotalRaidRewardItems { get; } // 总共奖励

		public CRouteLevelsCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.ID = default;
			this.Group = default;
			this.Monster = default;
			this.LevelIcon = "";
			this.FirstReward = default;
			this.NeedItem = default;
			this.ItemNum = default;
			Dictionary<System.Int32, System.Int32> tmp_RaidRewardItems = new Dictionary<System.Int32, System.Int32>();
			this.Level = default;
			Dictionary<System.Int32, System.Int32> tmp_TotalRaidRewardItems = new Dictionary<System.Int32, System.Int32>();

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					default:
						reader.SkipLastField();
						break;

					case 8:
					{
						this.ID = reader.ReadInt32();
					}
					break;

					case 16:
					{
						this.Group = reader.ReadInt32();
					}
					break;

					case 24:
					{
						this.Monster = reader.ReadInt32();
					}
					break;

					// Tag 34 is field 4, length-delimited (4 << 3 | 2). Interning makes this
					// string share one instance with equal icon names elsewhere.
					case 34:
					{
						this.LevelIcon = string.Intern(reader.ReadString());
					}
					break;

					case 40:
					{
						this.FirstReward = reader.ReadInt32();
					}
					break;

					case 48:
					{
						this.NeedItem = reader.ReadInt32();
					}
					break;

					case 56:
					{
						this.ItemNum = reader.ReadInt32();
					}
					break;

					// Tag 66 is field 8 (8 << 3 | 2). Each occurrence carries one pair, with the
					// key on tag 8 and the value on tag 16, so a reward of three items arrives as
					// three separate tag-66 entries.
					case 66:
					{
						if (reader.ReadMessageStart())
						{
							System.Int32 key = default;
							System.Int32 value = default;
							uint tagMap;
							while ((tagMap = reader.ReadTag()) != 0)
							{
								switch (tagMap)
								{
									default:
									reader.SkipLastField();
									break;

									case 8: key = reader.ReadInt32(); break;
									case 16: value = reader.ReadInt32(); break;
								}
							}
							// Add throws if the same key appears twice in this map. A missing key
							// or value becomes 0.
							tmp_RaidRewardItems.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					}
					break;

					// Tag 72 is field 9 as a varint (9 << 3 | 0).
					case 72:
					{
						this.Level = reader.ReadInt32();
					}
					break;

					// Tag 82 is field 10 (10 << 3 | 2), decoded the same way as field 8 but into
					// TotalRaidRewardItems.
					case 82:
					{
						if (reader.ReadMessageStart())
						{
							System.Int32 key = default;
							System.Int32 value = default;
							uint tagMap;
							while ((tagMap = reader.ReadTag()) != 0)
							{
								switch (tagMap)
								{
									default:
									reader.SkipLastField();
									break;

									case 8: key = reader.ReadInt32(); break;
									case 16: value = reader.ReadInt32(); break;
								}
							}
							tmp_TotalRaidRewardItems.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					}
					break;
				}
			}

			this.RaidRewardItems = tmp_RaidRewardItems;
			this.TotalRaidRewardItems = tmp_TotalRaidRewardItems;
		}
	}
}
