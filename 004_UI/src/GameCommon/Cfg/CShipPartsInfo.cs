/*
 * Decodes the ShipPartsInfo table into an id-to-CShipPartsInfoCfg dictionary, a part count and a
 * list of ids, and exposes them through a shared instance created lazily. In one pass over the
 * tags, field 1 presizes the dictionary, field 2 supplies nested key/value entries, field 3 sets
 * PartCount and field 4 is a packed run of int32 ids. The ids are gathered in a pooled list and
 * copied to an array at the end. Static lookups read through Instance, which Reload replaces.
 */
using System.Collections.Generic;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CShipPartsInfo : ConfigBase<CShipPartsInfo, CShipPartsInfoCfg, int>, IConfig<CShipPartsInfoCfg, int>
	{
		private static CShipPartsInfo sInstance;

		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipPartsInfo.bytes";
		public const string FileName = "ShipPartsInfo.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipPartsInfoCfg> Configs { get; }
		public int PartCount { get; }
		public IReadOnlyList<int> AllIDs { get; }

		public CShipPartsInfo(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = 0;
			var _configs = new Dictionary<int, CShipPartsInfoCfg>();
			PartCount = 0;
			// The pooled list is released when the constructor exits, so AllIDs below is built
			// with ToArray rather than by keeping the list.
			using var __table7 = ListPool<int>.Get(out var _allIDs);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						CfgCount = reader.ReadInt32();
						// The dictionary is replaced only while empty, so entries that came before
						// the count survive.
						if (CfgCount > 0 && _configs.Count == 0)
						{
							_configs = new Dictionary<int, CShipPartsInfoCfg>(CfgCount);
						}

						break;
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							var configsKey = 0;
							CShipPartsInfoCfg configsValue = null;
							uint tag2;
							while ((tag2 = reader.ReadTag()) != 0)
							{
								switch (tag2)
								{
									case 8:
										configsKey = reader.ReadInt32();
										break;
										case 18:
										{
											if (reader.ReadMessageStart())
											{
												configsValue = new CShipPartsInfoCfg(reader);
												reader.ReadMessageEnd (false);
											}
											break;
										}
									default:
										reader.SkipLastField();
										break;
								}
							}

							// A repeated key throws from Add. A missing key maps to 0 and a
							// missing value maps to null.
							_configs.Add(configsKey, configsValue);
							reader.ReadMessageEnd (false);
						}

						break;
					}
					case 24:
						PartCount = reader.ReadInt32();
						break;
					case 34:
					{
						if (reader.ReadMessageStart())
						{
							// The packed ints are read until the block opened by ReadMessageStart
							// is exhausted.
							while (!reader.ReachedLimit)
							{
								var _value = reader.ReadInt32();
								_allIDs.Add(_value);
							}
							reader.ReadMessageEnd (false);
						}
						break;
					}
					default:
						reader.SkipLastField();
						break;
				}
			}

			Configs = _configs;
			AllIDs = _allIDs.ToArray();
		}

		public static CShipPartsInfo Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		public static CShipPartsInfoCfg I(int typeID)
		{
			// Returns null when typeID has no row.
			return Instance.Configs.TryGetValue(typeID, out CShipPartsInfoCfg cfg) ? cfg : null;
		}
		public static int Count => Instance.Configs.Count;
		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		public static void Reload()
		{
			// Earlier Instance references keep the previous tables.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
