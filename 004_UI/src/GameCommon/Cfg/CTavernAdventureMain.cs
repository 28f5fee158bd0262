/*
 * Loads the tavern adventure table from a protobuf asset into a dictionary of rows keyed by int
 * and serves it through a static instance that is built on first use. The table constructor reads
 * an optional count from field 1 and map entries from field 2, with each entry's nested row parsed
 * by CTavernAdventureMainCfg on the same reader. Each row holds eight int values from varint
 * fields 1 to 8 and a packed int list from field 9. Unknown fields at every level are skipped
 * rather than rejected.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    public sealed class CTavernAdventureMain : ConfigBase<CTavernAdventureMain, CTavernAdventureMainCfg, int>, IConfig<CTavernAdventureMainCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/TavernAdventureMain.bytes";
        public const string FileName = "TavernAdventureMain.bytes";
        private static CTavernAdventureMain sInstance;

        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CTavernAdventureMainCfg> Configs { get; }

		public CTavernAdventureMain(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CTavernAdventureMainCfg>();
			uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3 | (uint)WireFormat.WireType.Varint:
                    {
                        CfgCount = reader.ReadInt32();
						// The dictionary is replaced with a presized one only while still empty,
						// so rows read earlier survive.
						if (CfgCount > 0 && configs.Count == 0)
						{
							configs = new Dictionary<int, CTavernAdventureMainCfg>(CfgCount);
						}
                        break;
                    }
					case 2 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                    {
                        if (reader.ReadMessageStart())
						{
							int key = 0;
							CTavernAdventureMainCfg value = null;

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
											value = new CTavernAdventureMainCfg(reader);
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
							// Add throws on a repeated key, which aborts the whole load; a missing
							// key maps to 0 and a missing row to null.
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

        public static CTavernAdventureMain Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for a key that has no row.
        /// </summary>
        public static CTavernAdventureMainCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Builds a new table and swaps it in; callers holding the previous instance keep its data.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
    /// <summary>
    /// One tavern adventure row, with eight int fields and a reward list.
    /// </summary>
    public sealed class CTavernAdventureMainCfg : ICfgProtoBase
    {
        /// <summary>
        /// Read from the row's own field 1. The dictionary key comes from the entry's field 1, and
        /// this code does not compare the two.
        /// </summary>
        public int ContentID { get; }

        public int OpenBoxTokens { get; }

        public int OpenNum { get; }

        public int RefreshTokens { get; }

        public int RefreshNum { get; }

        public int RefreshTimes { get; }

        public int OpenBoxScore { get; }

        public int GroupId { get; }

        public IReadOnlyList<int> BigReward { get; }

        /// <summary>
        /// Fields that are absent stay 0, and BigReward becomes an empty array when field 9 is
        /// missing.
        /// </summary>
        public CTavernAdventureMainCfg(CodedInputStream reader)
        {
            ContentID = 0;
			OpenBoxTokens = 0;
			OpenNum = 0;
			RefreshTokens = 0;
			RefreshNum = 0;
			RefreshTimes = 0;
			OpenBoxScore = 0;
			GroupId = 0;
			// The temporary list lives only inside this using block, so BigReward is copied out
			// before the block ends.
			using (ListPool<int>.Get(out var BigRewardTmp_))
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
						case 1 << 3 | (uint)WireFormat.WireType.Varint:
						{
								ContentID = reader.ReadInt32();
								break;
						}					case 2 << 3 | (uint)WireFormat.WireType.Varint:
						{
								OpenBoxTokens = reader.ReadInt32();
								break;
						}					case 3 << 3 | (uint)WireFormat.WireType.Varint:
						{
								OpenNum = reader.ReadInt32();
								break;
						}					case 4 << 3 | (uint)WireFormat.WireType.Varint:
						{
								RefreshTokens = reader.ReadInt32();
								break;
						}					case 5 << 3 | (uint)WireFormat.WireType.Varint:
						{
								RefreshNum = reader.ReadInt32();
								break;
						}					case 6 << 3 | (uint)WireFormat.WireType.Varint:
						{
								RefreshTimes = reader.ReadInt32();
								break;
						}					case 7 << 3 | (uint)WireFormat.WireType.Varint:
						{
								OpenBoxScore = reader.ReadInt32();
								break;
						}					case 8 << 3 | (uint)WireFormat.WireType.Varint:
						{
								GroupId = reader.ReadInt32();
								break;
						}					case 9 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                        {
                            // Field 9 (9 << 3 | 2 = 74) is packed: varints are read until
                            // ReachedLimit. Bytes holding 10 and 20 give BigReward {10, 20}, and a
                            // repeat of the field appends further values.
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
									int elem = reader.ReadInt32();
									BigRewardTmp_.Add(elem);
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
                // ToArray makes a separate array for the row, so it does not depend on the
                // temporary list after the block.
                BigReward = BigRewardTmp_.ToArray();
            }
        }
    }
}
