/*
 * Decodes an int-to-int map from repeated key/value sub-messages in field 1, skipping unknown
 * tags.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CStarInfos : ICfgProtoBase
	{
		public IReadOnlyDictionary<int,int> Weights { get; }
		
		public CStarInfos(CodedInputStream reader)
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
						// An omitted key or value is stored as 0; a second entry with the same key
						// throws from Add.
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
			this.Weights = value12AsRawType;
		}
		
	}
}
