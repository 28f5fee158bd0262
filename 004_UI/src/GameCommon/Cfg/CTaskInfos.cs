/*
 * Decodes a map from int keys to CListInt32InnerMessage values (field 1) and a packed int list
 * (field 2). Both collections are built in locals and published only after the stream ends.
 */
namespace GameCommon.Cfg
{
	using GameCommon.Pool;
	using System.Collections.Generic;
	using GARBEZO.Google.Protobuf;
	
	public sealed class CTaskInfos : ICfgProtoBase
	{
		public IReadOnlyDictionary<int,CListInt32InnerMessage> GroupTaskInfos { get; }
		public IReadOnlyList<int> SingleTaskIDs { get; }
		
		public CTaskInfos(CodedInputStream reader)
		{
			Dictionary<int,CListInt32InnerMessage> value12AsRawType = new Dictionary<int,CListInt32InnerMessage>();
			using var __singleTaskIDsPool15 = ListPool<int>.Get(out List<int>value15AsList);
			while (reader.ReadTag() != 0)
			{
				switch ((int)reader.LastTag)
				{
				case 10 :
				{
					if (reader.ReadMessageStart() == false) break;
					{
						int key23;
						CListInt32InnerMessage value23;
						key23 = 0;
						// An entry without a value sub-message is stored with null; a duplicate
						// key throws from Add.
						value23 = null;
						while (reader.ReadTag() != 0)
						{
							switch ((int)reader.LastTag)
							{
							case 8 :
								key23 = reader.ReadInt32();
								break;
							case 18 :
							{
								if (reader.ReadMessageStart() == false) break;
								value23 = new CListInt32InnerMessage(reader);
								reader.ReadMessageEnd(false);
							}
							break;
							default :
								reader.SkipLastField();
								break;
							}
						}
						value12AsRawType.Add(key23, value23);
						reader.ReadMessageEnd(false);
					}
				}
				break;
				case 18 :
				{
					if (reader.ReadMessageStart() == false) break;
					// Packed field: ints are read until the limit and appended across repeated
					// occurrences.
					while (reader.ReachedLimit == false)
					{
						value15AsList.Add(reader.ReadInt32());
					}
					reader.ReadMessageEnd(false);
				}
				break;
				default :
					reader.SkipLastField();
				break;
				}
			}
			this.GroupTaskInfos = value12AsRawType;
			// ToArray copies the pooled list before its handle is disposed.
			this.SingleTaskIDs = value15AsList.ToArray();
		}
		
	}
}
