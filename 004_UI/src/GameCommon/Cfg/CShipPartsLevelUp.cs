/*
 * Decodes the ShipPartsLevelUp table into an id-to-CShipPartsLevelUpCfg dictionary and a
 * group-to-int map, and serves rows through a shared instance created lazily. The constructor
 * reads top-level tags once. Field 1 presizes the rows dictionary, field 2 entries carry an id and
 * a nested CShipPartsLevelUpCfg, and field 3 entries carry a group key with an int value. Both
 * kinds of entry are nested messages read until ReadTag returns 0, then added. I, Count and
 * ContainsKey use Instance, which Reload swaps for a fresh load.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
	public sealed class CShipPartsLevelUp : ConfigBase<CShipPartsLevelUp, CShipPartsLevelUpCfg, int>, IConfig<CShipPartsLevelUpCfg, int>
	{
		private static CShipPartsLevelUp sInstance;

		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipPartsLevelUp.bytes";
		public const string FileName = "ShipPartsLevelUp.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipPartsLevelUpCfg> Configs { get; }
		public IReadOnlyDictionary<int, int> GroupMaxLevels { get; }

		public CShipPartsLevelUp(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = 0;
			var _configs = new Dictionary<int, CShipPartsLevelUpCfg>();
			var _groupMaxLevels = new Dictionary<int, int>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						// 8 is field 1 as a varint. The dictionary is presized only while empty,
						// so rows read earlier are not lost; for example, a count of 50 read first
						// gives capacity 50.
						CfgCount = reader.ReadInt32();
						if (CfgCount > 0 && _configs.Count == 0)
						{
							_configs = new Dictionary<int, CShipPartsLevelUpCfg>(CfgCount);
						}

						break;
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							var configsKey = 0;
							CShipPartsLevelUpCfg configsValue = null;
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
												configsValue = new CShipPartsLevelUpCfg(reader);
												reader.ReadMessageEnd (false);
											}
											break;
										}
									default:
										reader.SkipLastField();
										break;
								}
							}

							// Two rows with the same id make Add throw. A row with no key field
							// lands under 0, and one with no value stores null.
							_configs.Add(configsKey, configsValue);
							reader.ReadMessageEnd (false);
						}

						break;
					}
					// 26 is field 3 length-delimited, and each occurrence is one map entry with a
					// key (tag 8) and a value (tag 16).
					case 26:
					{
						if (reader.ReadMessageStart())
						{
							var groupMaxLevelsKey = 0;
							var groupMaxLevelsValue = 0;
							uint tag2;
							while ((tag2 = reader.ReadTag()) != 0)
							{
								switch (tag2)
								{
									case 8:
										groupMaxLevelsKey = reader.ReadInt32();
										break;
										case 16:
											groupMaxLevelsValue = reader.ReadInt32();
											break;
									default:
										reader.SkipLastField();
										break;
								}
							}

							// A missing value stays 0. A group key that repeats throws from Add.
							_groupMaxLevels.Add(groupMaxLevelsKey, groupMaxLevelsValue);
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
			GroupMaxLevels = _groupMaxLevels;
		}

		/// <summary>
		/// Loaded from AssetPath on first access and cached for later calls.
		/// </summary>
		public static CShipPartsLevelUp Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		public static CShipPartsLevelUpCfg I(int typeID)
		{
			// Gives null for an unknown typeID.
			return Instance.Configs.TryGetValue(typeID, out CShipPartsLevelUpCfg cfg) ? cfg : null;
		}
		public static int Count => Instance.Configs.Count;
		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		public static void Reload()
		{
			// Existing references to the old instance keep their data.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
