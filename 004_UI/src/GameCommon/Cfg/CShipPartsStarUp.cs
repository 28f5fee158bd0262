/*
 * Decodes the ShipPartsStarUp table into an id-to-CShipPartsStarUpCfg dictionary and exposes it
 * through a shared instance created lazily. Field 1 gives the row count used to presize the
 * dictionary. Each field 2 message is one entry whose key and nested row are read until ReadTag
 * returns 0, then added. Static lookups read through Instance, which Reload replaces.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
	public sealed class CShipPartsStarUp : ConfigBase<CShipPartsStarUp, CShipPartsStarUpCfg, int>, IConfig<CShipPartsStarUpCfg, int>
	{
		private static CShipPartsStarUp sInstance;

		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipPartsStarUp.bytes";
		public const string FileName = "ShipPartsStarUp.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipPartsStarUpCfg> Configs { get; }

		public CShipPartsStarUp(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = 0;
			var _configs = new Dictionary<int, CShipPartsStarUpCfg>();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						CfgCount = reader.ReadInt32();
						// The dictionary is presized only while empty, so any rows read before the
						// count are kept.
						if (CfgCount > 0 && _configs.Count == 0)
						{
							_configs = new Dictionary<int, CShipPartsStarUpCfg>(CfgCount);
						}

						break;
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							var configsKey = 0;
							CShipPartsStarUpCfg configsValue = null;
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
												configsValue = new CShipPartsStarUpCfg(reader);
												reader.ReadMessageEnd (false);
											}
											break;
										}
									default:
										reader.SkipLastField();
										break;
								}
							}

							// Duplicate ids throw from Add. A missing key becomes 0 and a missing
							// row becomes null.
							_configs.Add(configsKey, configsValue);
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
		}

		/// <summary>
		/// The table is loaded from AssetPath on first access, and the instance is reused
		/// afterward.
		/// </summary>
		public static CShipPartsStarUp Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		public static CShipPartsStarUpCfg I(int typeID)
		{
			// An absent typeID gives null.
			return Instance.Configs.TryGetValue(typeID, out CShipPartsStarUpCfg cfg) ? cfg : null;
		}
		public static int Count => Instance.Configs.Count;
		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		public static void Reload()
		{
			// Code holding the previous instance keeps reading the old rows.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
