/*
 * Decodes the ShipPart table into an id-to-CShipPartCfg dictionary, a part count, an unlock task
 * level and a list of ids, and serves them through a shared instance created lazily. Field 2
 * entries are nested messages whose key and CShipPartCfg value are read until ReadTag returns 0.
 * Field 4 is a packed run of int32 ids gathered into a pooled list, which is copied out at the
 * end. Static lookups go through Instance, which Reload replaces.
 */
using System.Collections.Generic;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
	public sealed class CShipPart : ConfigBase<CShipPart, CShipPartCfg, int>, IConfig<CShipPartCfg, int>
	{
		private static CShipPart sInstance;

		public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipPart.bytes";
		public const string FileName = "ShipPart.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CShipPartCfg> Configs { get; }
		public int PartCount { get; }
		public IReadOnlyList<int> AllIDs { get; }
		public int UnlockShipTaskLevel { get; }

		public CShipPart(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			CfgCount = 0;
			var _configs = new Dictionary<int, CShipPartCfg>();
			PartCount = 0;
			UnlockShipTaskLevel = 0;
			// The using declaration disposes the pooled list handle when the constructor returns.
			// AllIDs therefore has to be a copy, which ToArray below provides.
			using var __table7 = ListPool<int>.Get(out var _allIDs);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						CfgCount = reader.ReadInt32();
						// Presizing happens only while the dictionary is empty, so entries read
						// before the count are kept.
						if (CfgCount > 0 && _configs.Count == 0)
						{
							_configs = new Dictionary<int, CShipPartCfg>(CfgCount);
						}

						break;
					case 18:
					{
						if (reader.ReadMessageStart())
						{
							var configsKey = 0;
							CShipPartCfg configsValue = null;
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
												configsValue = new CShipPartCfg(reader);
												reader.ReadMessageEnd (false);
											}
											break;
										}
									default:
										reader.SkipLastField();
										break;
								}
							}

							// Duplicate keys make Add throw. A missing key becomes 0 and a missing
							// value becomes null.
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
							// Field 4 is packed: one length-delimited block holds back-to-back
							// varints. They are read until ReachedLimit reports the end of that
							// block, so an empty block adds nothing.
							while (!reader.ReachedLimit)
							{
								var _value = reader.ReadInt32();
								_allIDs.Add(_value);
							}
							reader.ReadMessageEnd (false);
						}
						break;
					}
					case 40:
						// 40 is field 5 as a varint.
						UnlockShipTaskLevel = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}

			Configs = _configs;
			AllIDs = _allIDs.ToArray();
		}

		public static CShipPart Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
		public static CShipPartCfg I(int typeID)
		{
			// An unknown typeID yields null.
			return Instance.Configs.TryGetValue(typeID, out CShipPartCfg cfg) ? cfg : null;
		}
		public static int Count => Instance.Configs.Count;
		public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

		public static void Reload()
		{
			// References taken from Instance earlier keep the old data.
			sInstance = CreateInstance(AssetPath);
		}
	}
}
