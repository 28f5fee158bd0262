/*
 * Loads the sticker buff table from a protobuf asset into a dictionary of rows keyed by int and
 * serves it through a static instance that is built on first use. The table constructor reads an
 * optional count from field 1 and map entries from field 2, handing each entry's nested row to
 * CStickerBuffCfg on the same reader. Each row reads an ID, a property type and a 64-bit amount,
 * then a nested map from int keys to 64-bit values.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    public sealed class CStickerBuff : ConfigBase<CStickerBuff, CStickerBuffCfg, int>, IConfig<CStickerBuffCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/StickerBuff.bytes";
        public const string FileName = "StickerBuff.bytes";
        private static CStickerBuff sInstance;

        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CStickerBuffCfg> Configs { get; }

		public CStickerBuff(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CStickerBuffCfg>();
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3 | (uint)WireFormat.WireType.Varint:
                    {
                        CfgCount = reader.ReadInt32();
						// The capacity hint is applied only while no entries have been added, so
						// rows read before field 1 are kept.
						if (CfgCount > 0 && configs.Count == 0)
						{
							configs = new Dictionary<int, CStickerBuffCfg>(CfgCount);
						}
                        break;
                    }
					case 2 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                    {
                        if (reader.ReadMessageStart())
						{
							int key = 0;
							CStickerBuffCfg value = null;

							while ((tag = reader.ReadTag()) != 0)
							{
								switch (tag)
								{
									case 1 << 3 | (uint)WireFormat.WireType.Varint:
									{
										key = reader.ReadInt32();
										break;
									}
									case 2 << 3 | (uint)WireFormat.WireType.LengthDelimited:
									{
										if (reader.ReadMessageStart())
										{
											value = new CStickerBuffCfg(reader);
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
							// A duplicate key makes Add throw; an entry missing its key is stored
							// under 0 and one missing its row is stored as null.
							configs.Add(key, value);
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
			Configs = configs;
        }

        public static CStickerBuff Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for a key with no row instead of throwing.
        /// </summary>
        public static CStickerBuffCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Swaps in a freshly parsed table; rows fetched earlier still belong to the old one.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
    /// <summary>
    /// One sticker buff row. Fields 1 and 2 are int varints, field 3 is a 64-bit varint and field 4
    /// repeats as map entries.
    /// </summary>
    public sealed class CStickerBuffCfg : ICfgProtoBase
    {
        public int ID { get; }

        public int PropType { get; }

        public long PropNum { get; }

        public IReadOnlyDictionary<int, long> AffixInfos { get; }

        public CStickerBuffCfg(CodedInputStream reader)
        {
            ID = 0;
			PropType = 0;
			PropNum = 0L;
            var affixInfosDic = new Dictionary<int, long>();
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
					case 1 << 3 | (uint)WireFormat.WireType.Varint:
					{
							ID = reader.ReadInt32();
							break;
					}					case 2 << 3 | (uint)WireFormat.WireType.Varint:
					{
							PropType = reader.ReadInt32();
							break;
					}					case 3 << 3 | (uint)WireFormat.WireType.Varint:
					{
							// Read as 64-bit, so amounts beyond the int range are kept intact.
							PropNum = reader.ReadInt64();
							break;
					}					case 4 << 3 | (uint)WireFormat.WireType.LengthDelimited:
					{
						// Field 4 length-delimited (4 << 3 | 2 = 34). Each occurrence is one pair
						// with the int key in field 1 and the long value in field 2.
						if (reader.ReadMessageStart())
						{
							int key = 0;
							// A pair without field 2 is stored with value 0L, and one without
							// field 1 is stored under key 0.
							long value = 0L;

							while ((tag = reader.ReadTag()) != 0)
							{
								switch (tag)
								{
									case 1 << 3 | (uint)WireFormat.WireType.Varint:
									{
										key = reader.ReadInt32();
											break;
									}
									case 2 << 3 | (uint)WireFormat.WireType.Varint:
									{
											value = reader.ReadInt64();
											break;
									}
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
								}
							}
							// A repeated key within one row makes Add throw and aborts loading the
							// whole table.
							affixInfosDic.Add(key, value);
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
			AffixInfos = affixInfosDic;
        }
    }
}
