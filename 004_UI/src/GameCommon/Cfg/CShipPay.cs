/*
 * Loads the ship payment table from protobuf bytes into three parts: an id-keyed map of
 * CShipPayCfg, a group-to-id-list map and a flat list of groups. These are exposed through a
 * lazily created shared instance. The constructor walks top-level tags until ReadTag returns 0.
 * Field 1 presizes the map, fields 2 and 3 are map entries each closed with ReadMessageEnd, field
 * 4 is a packed int list, and unknown fields are skipped. The static lookups all go through
 * Instance, so the first of them triggers the load.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CShipPay : ConfigBase<CShipPay, CShipPayCfg, int>, IConfig<CShipPayCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipPay.bytes";
		public const string FileName = "ShipPay.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipPayCfg> Configs { get; }
		public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids { get; }
		public IReadOnlyList<int> Groups { get; }

		public CShipPay(CodedInputStream reader)
		{
			CfgCount = 0;

			var configMapTmp = new Dictionary<int, CShipPayCfg>();
			var group2IdsTmp = new Dictionary<int, CListInt32InnerMessage>();
			// Pooled buffer for field 4, disposed when the constructor returns. Groups receives an
			// array built from it.
			using var __ = ListPool<int>.Get(out var groupsTmp); 

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						CfgCount = reader.ReadInt32();
						// The map is presized only while it is still empty. A count of 25 read
						// first gives capacity 25; read later, it is ignored and the existing
						// entries stay.
						if (CfgCount > 0 && configMapTmp.Count == 0)
						{
							configMapTmp = new Dictionary<int, CShipPayCfg>(CfgCount);
						}
						break;
					}
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							int key = 0;
							CShipPayCfg value = null;

							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0)
							{
								switch (entryTag)
								{
									case 8:
									{
										key = reader.ReadInt32();
										break;
									}
									case 18:
									{
										if (reader.ReadMessageStart())
										{
											value = new CShipPayCfg(reader);
											reader.ReadMessageEnd();
										}
										break;
									}
									default:
									{
										reader.SkipLastField();
										break;
									}
								}
							}

							// Add throws on a duplicate id. An entry without a value message
							// stores null.
							configMapTmp.Add(key, value);

							reader.ReadMessageEnd();
						}
						break;
					}
					case 26:
					{
						if (reader.ReadMessageStart())
						{
							int key = 0;
							// Parsed from field 2 of the entry, and left null if that field is
							// absent.
							CListInt32InnerMessage value = null;
							uint entryTag;
							while ((entryTag = reader.ReadTag()) != 0)
							{
								switch (entryTag)
								{
									case 8:
									{
										key = reader.ReadInt32();
										break;
									}
									case 18:
									{
										if (reader.ReadMessageStart())
										{
											value = new CListInt32InnerMessage(reader);
											reader.ReadMessageEnd();
										}
										break;
									}
									default:
									{
										reader.SkipLastField();
										break;
									}
								}
							}

							group2IdsTmp.Add(key, value);

							reader.ReadMessageEnd();
						}
						break;
					}
					case 34:
					{
						if (reader.ReadMessageStart())
						{
							// Reads packed varints until the length limit of field 4.
							while (!reader.ReachedLimit)
							{
								int item = reader.ReadInt32();
								groupsTmp.Add(item);
							}
							reader.ReadMessageEnd();
						}
						break;
					}
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}

			Configs = configMapTmp;
			Group2Ids = group2IdsTmp;
			Groups = groupsTmp.ToArray();
		}

		static CShipPay sInstance;
		public static CShipPay Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CShipPayCfg I(int typeID)
		{
			return Instance.Configs.TryGetValue(typeID, out CShipPayCfg cfg) ? cfg : null;
		}

		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
