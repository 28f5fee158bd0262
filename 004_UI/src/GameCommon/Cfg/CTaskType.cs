/*
 * Loads the task type table from a protobuf asset and serves it through a static instance that is
 * built on first use. Top-level field 1 gives an entry count, field 2 repeats as key/row entries
 * parsed by CTaskTypeCfg, and fields 3 to 6 are packed int lists. Those lists stream into
 * temporary lists and become arrays once all fields are read. Rows carry ints and flags read from
 * the wire, plus two texts looked up lazily from the row's ID. I, Count and ContainsKey load the
 * table through Instance on their first call.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Task type rows keyed by int, together with four int lists stored at the top level of the
    /// same asset.
    /// </summary>
    public sealed class CTaskType : ConfigBase<CTaskType, CTaskTypeCfg, int>, IConfig<CTaskTypeCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/TaskType.bytes";
        public const string FileName = "TaskType.bytes";
        private static CTaskType sInstance;

        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CTaskTypeCfg> Configs { get; }

		/// <summary>
		/// Each of these four lists comes from its own packed field, 3 through 6 in declaration
		/// order. Each is empty when its field is missing.
		/// </summary>
		public IReadOnlyList<int> AllTaskTypes { get; }

		public IReadOnlyList<int> NeedRefreshInitProgressTypes { get; }

		public IReadOnlyList<int> KvkSeasonClearPlayerTaskTypes { get; }

		public IReadOnlyList<int> KvkSeasonClearUnionTaskTypes { get; }

		public CTaskType(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CTaskTypeCfg>();
// One temporary list per packed field. They exist only inside this using block, so everything is
// copied out before it closes.
using (ListPool<int>.Get(out var AllTaskTypesTmp_))
using (ListPool<int>.Get(out var NeedRefreshInitProgressTypesTmp_))
using (ListPool<int>.Get(out var KvkSeasonClearPlayerTaskTypesTmp_))
using (ListPool<int>.Get(out var KvkSeasonClearUnionTaskTypesTmp_))
			{
				uint tag;
				while ((tag = reader.ReadTag()) != 0)
				{
					switch (tag)
					{
						case 1 << 3 | (uint)WireFormat.WireType.Varint:
						{
							CfgCount = reader.ReadInt32();
							// The capacity is set only while the dictionary is still empty, so
							// entries that arrived before the count are not discarded.
							if (CfgCount > 0 && configs.Count == 0)
							{
								configs = new Dictionary<int, CTaskTypeCfg>(CfgCount);
							}
							break;
						}
						case 2 << 3 | (uint)WireFormat.WireType.LengthDelimited:
						{
							if (reader.ReadMessageStart())
							{
								int key = 0;
								CTaskTypeCfg value = null;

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
												value = new CTaskTypeCfg(reader);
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
								// A duplicate key throws from Add; entries missing a key or a row
								// are stored under 0 or as null.
								configs.Add(key, value);
								reader.ReadMessageEnd();
							}
							break;
						}
					case 3 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Field 3 (3 << 3 | 2 = 26) is packed: varints are read until
                                // ReachedLimit. Two occurrences of the field append their values
                                // in stream order.
                                while (!reader.ReachedLimit)
                                {
									int elem = reader.ReadInt32();
									AllTaskTypesTmp_.Add(elem);
                                }
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
					case 4 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Field 4 (tag 34) feeds NeedRefreshInitProgressTypes in the same
                                // packed way.
                                while (!reader.ReachedLimit)
                                {
									int elem = reader.ReadInt32();
									NeedRefreshInitProgressTypesTmp_.Add(elem);
                                }
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
					case 5 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Field 5 (tag 42) feeds KvkSeasonClearPlayerTaskTypes.
                                while (!reader.ReachedLimit)
                                {
									int elem = reader.ReadInt32();
									KvkSeasonClearPlayerTaskTypesTmp_.Add(elem);
                                }
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
					case 6 << 3 | (uint)WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Field 6 (tag 50) feeds KvkSeasonClearUnionTaskTypes. A value
                                // sent unpacked under tag 48 falls to default and is skipped.
                                while (!reader.ReachedLimit)
                                {
									int elem = reader.ReadInt32();
									KvkSeasonClearUnionTaskTypesTmp_.Add(elem);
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
				// Every property is assigned only after the loop has ended, so callers never see a
				// partly filled list.
				Configs = configs;
				AllTaskTypes = AllTaskTypesTmp_.ToArray();
				NeedRefreshInitProgressTypes = NeedRefreshInitProgressTypesTmp_.ToArray();
				KvkSeasonClearPlayerTaskTypes = KvkSeasonClearPlayerTaskTypesTmp_.ToArray();
				KvkSeasonClearUnionTaskTypes = KvkSeasonClearUnionTaskTypesTmp_.ToArray();
            }
        }

        public static CTaskType Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Gives null for a key with no row.
        /// </summary>
        public static CTaskTypeCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var value) ? value : null;

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// Re-parses the asset into a new instance; older references keep the data they already
        /// hold.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
    /// <summary>
    /// One task type row. Its fields are ints and flags read from varint fields 1 to 4, 7 and 8.
    /// </summary>
    public sealed class CTaskTypeCfg : ICfgProtoBase
    {
        public int ID { get; }

        public int ItemObtain { get; }

        public int JumpType { get; }

        /// <summary>
        /// Read with ReadBool, so any nonzero varint counts as true, and a missing field leaves it
        /// false.
        /// </summary>
        public bool TaskTarget { get; }

        public bool KVKFinishClear { get; }

        public int ParamCount { get; }

        public CTaskTypeCfg(CodedInputStream reader)
        {
            ID = 0;
			ItemObtain = 0;
			JumpType = 0;
			TaskTarget = false;
			KVKFinishClear = false;
			ParamCount = 0;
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
							ItemObtain = reader.ReadInt32();
							break;
					}					case 3 << 3 | (uint)WireFormat.WireType.Varint:
					{
							JumpType = reader.ReadInt32();
							break;
					}					case 4 << 3 | (uint)WireFormat.WireType.Varint:
					{
							TaskTarget = reader.ReadBool();
							break;
					}					case 7 << 3 | (uint)WireFormat.WireType.Varint:
					{
							// Field 7 is varint tag 56. Field numbers 5 and 6 have no case in this
							// row and are skipped by default.
							KVKFinishClear = reader.ReadBool();
							break;
					}					case 8 << 3 | (uint)WireFormat.WireType.Varint:
					{
							// Field 8, varint tag 64.
							ParamCount = reader.ReadInt32();
							break;
					}                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Cache for EventTxt, filled on first read.
        /// </summary>
        private string mEventTxt;
        /// <summary>
        /// Builds a key from ID, so ID 3 gives "TXT_TaskType_EventTxt_3", and caches what CfgHelper
        /// returns for it.
        /// </summary>
        public string EventTxt => mEventTxt ?? (mEventTxt = CfgHelper.CheckAndConvertCfgTxtToEmpty(String.Intern($"TXT_TaskType_EventTxt_{ID}")));
        private string mEventTxt2;
        /// <summary>
        /// Same lookup with the EventTxt2 key and a separate cache, so reading one text never fills
        /// the other.
        /// </summary>
        public string EventTxt2 => mEventTxt2 ?? (mEventTxt2 = CfgHelper.CheckAndConvertCfgTxtToEmpty(String.Intern($"TXT_TaskType_EventTxt2_{ID}")));
    }
}
