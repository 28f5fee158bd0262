/*
 * Decodes one daily-pack hero row from a sub-message: an int ID, a packed int list, a bool and two
 * more ints. Absent fields keep their defaults, and a row with no list gets an empty array, not
 * null.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CDailyPackHeroCfg : ICfgProtoBase
	{
		public int ID { get; } = 0;
		public IReadOnlyList<int> ServerList { get; }
		public bool Have { get; } = false;
		public int PiecesID { get; } = 0;
		public int TimeCycleID { get; } = 0;
		
		public CDailyPackHeroCfg(CodedInputStream reader)
		{
			{
				this.ID = 0;
				using var __serverListPool13 = ListPool<int>.Get(out List<int>value23AsList);
				this.Have = false;
				this.PiecesID = 0;
				this.TimeCycleID = 0;
				while (reader.ReadTag() != 0)
				{
					switch ((int)reader.LastTag)
					{
					case 8 :
					{
						this.ID = reader.ReadInt32();
					}
					break;
					case 18 :
					{
						if (reader.ReadMessageStart() == false) break;
						// Reads int32 values until the packed field's limit; several occurrences
						// of this field append to the same list.
						while (reader.ReachedLimit == false)
						{
							value23AsList.Add(reader.ReadInt32());
						}
						reader.ReadMessageEnd(false);
					}
					break;
					case 24 :
					{
						this.Have = reader.ReadBool();
					}
					break;
					case 32 :
					{
						this.PiecesID = reader.ReadInt32();
					}
					break;
					case 40 :
					{
						this.TimeCycleID = reader.ReadInt32();
					}
					break;
					default :
						reader.SkipLastField();
					break;
					}
				}
				this.ServerList = value23AsList.ToArray();
			}
		}
		
	}
}
