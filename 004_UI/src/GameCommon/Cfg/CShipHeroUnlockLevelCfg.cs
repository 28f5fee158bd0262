/*
 * Decodes an int-to-int map from repeated key/value sub-messages under field 1; unknown tags are
 * skipped, and an absent map yields an empty dictionary.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CShipHeroUnlockLevelCfg : ICfgProtoBase
	{
		public IReadOnlyDictionary<int,int> Levels { get; }
		
		public CShipHeroUnlockLevelCfg(CodedInputStream reader)
		{
			Dictionary<int,int> value12AsRawType = new Dictionary<int,int>();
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
						// A missing key or value defaults to 0; a repeated key makes Add throw and
						// stops decoding.
						value12AsRawType.Add(key23, value23);
						reader.ReadMessageEnd(false);
					}
				}
				break;
				default :
					reader.SkipLastField();
				break;
				}
			}
			this.Levels = value12AsRawType;
		}
		
	}
}
