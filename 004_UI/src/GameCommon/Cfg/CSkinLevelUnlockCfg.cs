/*
 * Decodes a packed int list and an int-to-int map, each from its own field. Both collections start
 * empty, so a message without them yields an empty array and an empty dictionary rather than null.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CSkinLevelUnlockCfg : ICfgProtoBase
	{
		public IReadOnlyList<int> Level { get; }
		public IReadOnlyDictionary<int,int> LevelToSkinId { get; }
		
		public CSkinLevelUnlockCfg(CodedInputStream reader)
		{
			using var __levelPool5 = ListPool<int>.Get(out List<int>value15AsList);
			Dictionary<int,int> value16AsRawType = new Dictionary<int,int>();
			while (reader.ReadTag() != 0)
			{
				switch ((int)reader.LastTag)
				{
				case 10 :
				{
					if (reader.ReadMessageStart() == false) break;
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
					{
						int key25;
						int value25;
						key25 = 0;
						value25 = 0;
						while (reader.ReadTag() != 0)
						{
							switch ((int)reader.LastTag)
							{
							case 8 :
								key25 = reader.ReadInt32();
								break;
							case 16 :
								value25 = reader.ReadInt32();
								break;
							default :
								reader.SkipLastField();
								break;
							}
						}
						// A key or value field that is left out defaults to 0; a repeated key
						// throws from Add.
						value16AsRawType.Add(key25, value25);
						reader.ReadMessageEnd(false);
					}
				}
				break;
				default :
					reader.SkipLastField();
				break;
				}
			}
			// The array copy keeps Level valid after the pooled list's handle is disposed.
			this.Level = value15AsList.ToArray();
			this.LevelToSkinId = value16AsRawType;
		}
		
	}
}
