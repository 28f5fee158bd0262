/*
 * Decodes two packed int32 lists from fields 1 and 2 into read-only arrays. The two lists are read
 * independently, with no check that their lengths match.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CTavernAdventureGroupWeightInfo : ICfgProtoBase
	{
		public IReadOnlyList<int> IDs { get; }
		public IReadOnlyList<int> Weights { get; }
		
		public CTavernAdventureGroupWeightInfo(CodedInputStream reader)
		{
			using var __iDsPool5 = ListPool<int>.Get(out List<int>value15AsList);
			using var __weightsPool13 = ListPool<int>.Get(out List<int>value23AsList);
			while (reader.ReadTag() != 0)
			{
				switch ((int)reader.LastTag)
				{
				case 10 :
				{
					if (reader.ReadMessageStart() == false) break;
					// Values are read until the packed field's limit is reached.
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
			// Both arrays are copies, independent of the pooled lists.
			this.IDs = value15AsList.ToArray();
			this.Weights = value23AsList.ToArray();
		}
		
	}
}
