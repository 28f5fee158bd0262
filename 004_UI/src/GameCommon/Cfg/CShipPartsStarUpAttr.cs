/*
 * Decodes a protobuf-encoded table of ship part star-up records into read-only lookups and serves
 * them through a lazily created static instance. The constructor reads top-level tags until
 * ReadTag returns 0. Field 1 is a record count, field 2 holds int-keyed entries whose values
 * CShipPartsStarUpAttrCfg parses, and field 3 holds int pairs exposed as GroupMaxStars. I, Count
 * and ContainsKey all read through Instance, so the first of them triggers the load from
 * AssetPath, and Reload swaps in a fresh instance.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
	public sealed class CShipPartsStarUpAttr : ConfigBase<CShipPartsStarUpAttr, CShipPartsStarUpAttrCfg, int>, IConfig<CShipPartsStarUpAttrCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipPartsStarUpAttr.bytes";
		public const string FileName = "ShipPartsStarUpAttr.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipPartsStarUpAttrCfg> Configs { get; }
		public IReadOnlyDictionary<int, int> GroupMaxStars { get; }

		public CShipPartsStarUpAttr(CodedInputStream reader)
		{
			CfgCount = 0;

			var configMapTmp = new Dictionary<int, CShipPartsStarUpAttrCfg>();
			var groupMaxStarMapTmp = new Dictionary<int, int>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						// The count only presizes the map. A positive count read before any entry,
						// such as 40, gives a 40-slot map. A count arriving after entries leaves
						// the filled map in place.
						CfgCount = reader.ReadInt32();
						if (CfgCount > 0 && configMapTmp.Count == 0)
						{
							configMapTmp = new Dictionary<int, CShipPartsStarUpAttrCfg>(CfgCount);
						}
						break;
					}
					// Tag 18 is field 2, length-delimited. Each occurrence is one map entry with
					// its key in field 1 and its value message in field 2.
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							int key = 0;
							CShipPartsStarUpAttrCfg value = null;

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
											value = new CShipPartsStarUpAttrCfg(reader);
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

							// A missing key stays 0 and a missing value stays null, and the pair
							// is still added. A repeated key makes Add throw, which ends the whole
							// load.
							configMapTmp.Add(key, value);

							reader.ReadMessageEnd();
						}
						break;
					}
					// Tag 26 is field 3. Its entries carry the key in tag 8 and the value in tag
					// 16, and both default to 0.
					case 26:
					{
						if (reader.ReadMessageStart())
						{
							int key = 0;
							int value = 0;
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
									case 16:
									{
										value = reader.ReadInt32();
										break;
									}
									default:
									{
										reader.SkipLastField();
										break;
									}
								}
							}

							groupMaxStarMapTmp.Add(key, value);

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
			GroupMaxStars = groupMaxStarMapTmp;
		}

		static CShipPartsStarUpAttr sInstance;
		public static CShipPartsStarUpAttr Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		/// <summary>
		/// Returns null rather than throwing when the id is not loaded.
		/// </summary>
		public static CShipPartsStarUpAttrCfg I(int typeID)
		{
			return Instance.Configs.TryGetValue(typeID, out CShipPartsStarUpAttrCfg cfg) ? cfg : null;
		}

		/// <summary>
		/// Counts the loaded entries, which can differ from the CfgCount read from the data.
		/// </summary>
		public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(int typeID)
		{
			return Instance.Configs.ContainsKey(typeID);
		}

		/// <summary>
		/// Replaces the cached instance. References taken earlier from Instance keep the old
		/// tables.
		/// </summary>
		public static void Reload()
		{
			sInstance = CreateInstance(AssetPath);
		}
	}
}
