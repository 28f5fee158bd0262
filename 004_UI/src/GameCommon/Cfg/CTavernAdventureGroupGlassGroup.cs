/*
 * Decodes two packed int32 lists from fields 1 and 2 into read-only arrays, using pooled scratch
 * lists while reading.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CTavernAdventureGroupGlassGroup : ICfgProtoBase
	{
		public IReadOnlyList<int> UpDateCounts { get; }
		public IReadOnlyList<int> RefreshGroupIds { get; }
		
		public CTavernAdventureGroupGlassGroup(CodedInputStream reader)
		{
			using var __upDateCountsPool5 = ListPool<int>.Get(out List<int>value15AsList);
			using var __refreshGroupIdsPool13 = ListPool<int>.Get(out List<int>value23AsList);
			while (reader.ReadTag() != 0)
			{
				switch ((int)reader.LastTag)
				{
				case 10 :
				{
					if (reader.ReadMessageStart() == false) break;
					// Reads until the packed field's limit; a field seen twice appends to the same
					// list, so the data order is kept.
					while (reader.ReachedLimit == false)
					{
						value15AsList.Add(reader.ReadInt32());
					}
					reader.ReadMessageEnd(false);
				}
				break;
				case 18 :
				{
					if (reader.ReadMessageStart() == false) break;
					while (reader.ReachedLimit == false)
					{
						value23AsList.Add(reader.ReadInt32());
					}
					reader.ReadMessageEnd(false);
				}
				break;
				default :
					reader.SkipLastField();
				break;
				}
			}
			// Missing fields produce empty arrays, not null.
			this.UpDateCounts = value15AsList.ToArray();
			this.RefreshGroupIds = value23AsList.ToArray();
		}
		
	}
}
