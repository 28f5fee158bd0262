/*
 * Loads the ship star give level table from protobuf bytes into an id-keyed map of
 * CShipStarGiveLevelCfg and a flat AllIDs list, and exposes both through a lazy static Instance.
 * Field 1 presizes the map and field 2 entries are parsed one by one. Field 3 is a packed int list
 * buffered in a pooled list, and unknown fields are skipped. AllIDs is taken from the data as
 * given and is not checked against the map keys.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CShipStarGiveLevel : ConfigBase<CShipStarGiveLevel, CShipStarGiveLevelCfg, int>, IConfig<CShipStarGiveLevelCfg, int>, ICfgBase, ICfgProtoBase
	{
		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipStarGiveLevel.bytes";
		public const string FileName = "ShipStarGiveLevel.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipStarGiveLevelCfg> Configs { get; }
		public IReadOnlyList<int> AllIDs { get; }

		public CShipStarGiveLevel(CodedInputStream reader)
		{
			CfgCount = 0;

			var configMapTmp = new Dictionary<int, CShipStarGiveLevelCfg>();
			// Pooled buffer, disposed when the constructor ends. AllIDs holds the array copy.
			using var allIDsTmpLock = ListPool<int>.Get(out var allIDsTmp); 

			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					{
						CfgCount = reader.ReadInt32();
						// Presizes only if the count is positive and the map is still empty.
						if (CfgCount > 0 && configMapTmp.Count == 0)
						{
							configMapTmp = new Dictionary<int, CShipStarGiveLevelCfg>(CfgCount);
						}
						break;
					}
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							int key = 0;
							CShipStarGiveLevelCfg value = null;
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
											value = new CShipStarGiveLevelCfg(reader);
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

							// Duplicate keys throw. A missing value message stores null.
							configMapTmp.Add(key, value);

							reader.ReadMessageEnd();
						}
						break;
					}
					case 26:
					{
						if (reader.ReadMessageStart())
						{
							// Reads varints until the length limit of field 3.
							while (!reader.ReachedLimit)
							{
								int item = reader.ReadInt32();
								allIDsTmp.Add(item);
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
			AllIDs = allIDsTmp.ToArray();
		}

		static CShipStarGiveLevel sInstance;
		public static CShipStarGiveLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

		public static CShipStarGiveLevelCfg I(int typeID)
		{
			return Instance.Configs.TryGetValue(typeID, out CShipStarGiveLevelCfg cfg) ? cfg : null;
		}

		/// <summary>
		/// Returns the number of loaded entries, not CfgCount.
		/// </summary>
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
