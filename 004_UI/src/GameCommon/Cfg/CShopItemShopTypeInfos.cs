/*
 * Decodes a packed int list from field 1 and a map from int to CListInt32InnerMessage from field
 * 2. Both are built in locals and published once the message ends. The list is gathered in a
 * pooled scratch list and copied out with ToArray.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CShopItemShopTypeInfos : ICfgProtoBase
	{
		public IReadOnlyList<int> IDs { get; }
		public IReadOnlyDictionary<int,CListInt32InnerMessage> LevelShowIDs { get; }
		
		public CShopItemShopTypeInfos(CodedInputStream reader)
		{
			using var __iDsPool5 = ListPool<int>.Get(out List<int>value15AsList);
			Dictionary<int,CListInt32InnerMessage> value16AsRawType = new Dictionary<int,CListInt32InnerMessage>();
			while (reader.ReadTag() != 0)
			{
				switch ((int)reader.LastTag)
				{
				case 10 :
				{
					if (reader.ReadMessageStart() == false) break;
					// Reads ints until the packed field's limit; repeated occurrences append to
					// the same list.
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
						CListInt32InnerMessage value25;
						key25 = 0;
						// An entry without a value sub-message is stored with null, so readers of
						// LevelShowIDs can meet null values.
						value25 = null;
						while (reader.ReadTag() != 0)
						{
							switch ((int)reader.LastTag)
							{
							case 8 :
								key25 = reader.ReadInt32();
								break;
							case 18 :
							{
								if (reader.ReadMessageStart() == false) break;
								value25 = new CListInt32InnerMessage(reader);
								reader.ReadMessageEnd(false);
							}
							break;
							default :
								reader.SkipLastField();
								break;
							}
						}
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
			this.IDs = value15AsList.ToArray();
			this.LevelShowIDs = value16AsRawType;
		}
		
	}
}
