/*
 * Decodes an int-to-int map from field 1 plus two scalar ints from fields 2 and 3; the scalars
 * stay 0 when absent.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CWeaponLevelInfos : ICfgProtoBase
	{
		public IReadOnlyDictionary<int,int> Level2ID { get; }
		public int MinLevel { get; } = 0;
		public int MaxLevel { get; } = 0;
		
		public CWeaponLevelInfos(CodedInputStream reader)
		{
			Dictionary<int,int> value12AsRawType = new Dictionary<int,int>();
			this.MinLevel = 0;
			this.MaxLevel = 0;
			// Fields may arrive in any order, and a repeated scalar keeps its last value.
			while (reader.ReadTag() != 0)
			{
				switch ((int)reader.LastTag)
				{
				case 10 :
				{
					if (reader.ReadMessageStart() == false) break;
					{
						int key23;
						int value23;
						key23 = 0;
						value23 = 0;
						while (reader.ReadTag() != 0)
						{
							switch ((int)reader.LastTag)
							{
							case 8 :
								key23 = reader.ReadInt32();
								break;
							case 16 :
								value23 = reader.ReadInt32();
								break;
							default :
								reader.SkipLastField();
								break;
							}
						}
						// A missing key or value becomes 0; duplicate keys throw from Add.
						value12AsRawType.Add(key23, value23);
						reader.ReadMessageEnd(false);
					}
				}
				break;
				case 16 :
				{
					this.MinLevel = reader.ReadInt32();
				}
				break;
				case 24 :
				{
					this.MaxLevel = reader.ReadInt32();
				}
				break;
				default :
					reader.SkipLastField();
				break;
				}
			}
			this.Level2ID = value12AsRawType;
		}
		
	}
}
