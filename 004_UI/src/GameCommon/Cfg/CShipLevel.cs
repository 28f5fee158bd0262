/*
 * Decodes the ShipLevel table from protobuf wire data into four read-only dictionaries and offers
 * static lookups through a shared instance that is created lazily. The constructor walks the
 * top-level tags in one pass. Field 1 is the row count. Field 2 holds map entries from id to
 * CShipLevelCfg. Fields 3 to 5 hold int-keyed entries for hero unlock levels, max levels and max
 * hero numbers. Each entry is a nested message whose key and value are read until ReadTag returns
 * 0, and the pair is then added. I, Count and ContainsKey all read through Instance, which is
 * loaded from AssetPath on first use and replaced by Reload.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
	public sealed class CShipLevel : ConfigBase<CShipLevel, CShipLevelCfg, int>, IConfig<CShipLevelCfg, int>
	{
		private static CShipLevel sInstance;

		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipLevel.bytes";
		public const string FileName = "ShipLevel.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipLevelCfg> Configs { get; }
		public IReadOnlyDictionary<int, CShipHeroUnlockLevelCfg> HeroUnLockLevel { get; }
		public IReadOnlyDictionary<int, int> MaxLevel { get; }
		public IReadOnlyDictionary<int, int> MaxHeroNum { get; }

		public CShipLevel(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = 0;
			var _configs = new Dictionary<int, CShipLevelCfg>();
			var _heroUnLockLevel = new Dictionary<int, CShipHeroUnlockLevelCfg>();
			var _maxLevel = new Dictionary<int, int>();
			var _maxHeroNum = new Dictionary<int, int>();
			uint tag;
			// A tag is (field number << 3) | wire type. So 8 is field 1 as a varint, 18 is (2 <<
			// 3) | 2, field 2 length-delimited, and 42 is field 5 length-delimited. ReadTag
			// returns 0 when the input ends, which stops the loop.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						CfgCount = reader.ReadInt32();
						// The dictionary is presized only while it is still empty, so a count that
						// arrives after some entries does not discard them. For example, a count
						// of 120 read first gives a dictionary with capacity 120.
						if (CfgCount > 0 && _configs.Count == 0)
						{
							_configs = new Dictionary<int, CShipLevelCfg>(CfgCount);
						}

						break;
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							// Key and value start at 0 and null. An entry whose key field is
							// missing lands under key 0, and one whose value is missing stores
							// null.
							var configsKey = 0;
							CShipLevelCfg configsValue = null;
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
												configsValue = new CShipLevelCfg(reader);
												reader.ReadMessageEnd (false);
											}
											break;
										}
									default:
										reader.SkipLastField();
										break;
								}
							}

							// Add throws ArgumentException when two entries share a key, so
							// duplicate ids in the data make the whole load fail.
							_configs.Add(configsKey, configsValue);
							reader.ReadMessageEnd (false);
						}

						break;
					}
					case 26:
					{
						if (reader.ReadMessageStart())
						{
							var heroUnLockLevelKey = 0;
							CShipHeroUnlockLevelCfg heroUnLockLevelValue = null;
							uint tag2;
							while ((tag2 = reader.ReadTag()) != 0)
							{
								switch (tag2)
								{
									case 8:
										heroUnLockLevelKey = reader.ReadInt32();
										break;
										case 18:
										{
											if (reader.ReadMessageStart())
											{
												heroUnLockLevelValue = new CShipHeroUnlockLevelCfg(reader);
												reader.ReadMessageEnd (false);
											}
											break;
										}
									default:
										reader.SkipLastField();
										break;
								}
							}

							_heroUnLockLevel.Add(heroUnLockLevelKey, heroUnLockLevelValue);
							reader.ReadMessageEnd (false);
						}

						break;
					}
					case 34:
					{
						if (reader.ReadMessageStart())
						{
							var maxLevelKey = 0;
							var maxLevelValue = 0;
							uint tag2;
							while ((tag2 = reader.ReadTag()) != 0)
							{
								switch (tag2)
								{
									case 8:
										// Inside an int map entry, 8 is the key (field 1) and 16
										// is the value (field 2, varint). A missing value stays 0.
										maxLevelKey = reader.ReadInt32();
										break;
										case 16:
											maxLevelValue = reader.ReadInt32();
											break;
									default:
										reader.SkipLastField();
										break;
								}
							}

							_maxLevel.Add(maxLevelKey, maxLevelValue);
							reader.ReadMessageEnd (false);
						}

						break;
					}
					case 42:
					{
						if (reader.ReadMessageStart())
						{
							var maxHeroNumKey = 0;
							var maxHeroNumValue = 0;
							uint tag2;
							while ((tag2 = reader.ReadTag()) != 0)
							{
								switch (tag2)
								{
									case 8:
										maxHeroNumKey = reader.ReadInt32();
										break;
										case 16:
											maxHeroNumValue = reader.ReadInt32();
											break;
									default:
										reader.SkipLastField();
										break;
								}
							}

							_maxHeroNum.Add(maxHeroNumKey, maxHeroNumValue);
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
			HeroUnLockLevel = _heroUnLockLevel;
			MaxLevel = _maxLevel;
			MaxHeroNum = _maxHeroNum;
		}

		/// <summary>
		/// The first access loads the table from AssetPath and caches it in sInstance. Every later
		/// static call reuses that object until Reload runs.
		/// </summary>
		public static CShipLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		public static CShipLevelCfg I(int typeID)
		{
			// An absent typeID gives null instead of throwing, so callers must check the result.
			return Instance.Configs.TryGetValue(typeID, out CShipLevelCfg cfg) ? cfg : null;
		}
		public static int Count => Instance.Configs.Count;
		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		public static void Reload()
		{
			// This swaps in a freshly loaded instance. References obtained from Instance before
			// the call still point to the old data.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
