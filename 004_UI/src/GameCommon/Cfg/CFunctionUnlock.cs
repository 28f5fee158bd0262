/*
 * Parses a serialized function-unlock table from a CodedInputStream into read-only lookups, and
 * shares one lazily loaded copy. The constructor walks the top-level tags and fills four things: a
 * dictionary of CFunctionUnlockCfg entries keyed by ID, a dictionary of int-list messages, and
 * four int lists. It then publishes them as properties. Each entry value is built by
 * CFunctionUnlockCfg reading from the same stream. The static lookups go through Instance, which
 * calls the base CreateInstance with AssetPath on first use. Reload replaces that object with a
 * freshly created one.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CFunctionUnlock : ConfigBase<CFunctionUnlock, CFunctionUnlockCfg, int>, IConfig<CFunctionUnlockCfg, int>
    {
        /// <summary>
        /// Read from field 1. In the constructor it serves only as a capacity hint for Configs; it
        /// is never compared with the number of entries actually read.
        /// </summary>
        public int CfgCount { get; }
        /// <summary>
        /// Path handed to CreateInstance by both Instance and Reload.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/FunctionUnlock.bytes";
        public const string FileName = "FunctionUnlock.bytes";

        public IReadOnlyDictionary<int, CFunctionUnlockCfg> Configs { get; }
        public IReadOnlyList<int> ValidIDs { get; }
        /// <summary>
        /// Built from field 4 map entries. Each value is a CListInt32InnerMessage read from the
        /// entry's second field, or null when the entry has none.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> TriggerTypes { get; }
        public IReadOnlyList<int> TaskLimitIDs { get; }
        public IReadOnlyList<int> NeedRecordUnlockTime { get; }
        public IReadOnlyList<int> ServerUsedIDs { get; }

        /// <summary>
        /// Reads tags until ReadTag returns 0. A tag packs the field number and wire type as (field
        /// &lt;&lt; 3) | type. So 8 is field 1 as a varint, and 18, 26, 34, 42, 50 and 58 are
        /// fields 2 to 7, length-delimited. Unrecognized tags are skipped rather than failing the
        /// parse.
        /// </summary>
        public CFunctionUnlock(CodedInputStream reader)
        {
            CfgCount = 0;
            var tmp_Configs = new Dictionary<int, CFunctionUnlockCfg>();
            // These pooled scratch lists are disposed when the constructor exits. That is why each
            // is copied with ToArray before publishing, so no property holds a pooled list.
            using var tmp_ValidIDs = Pool.ListPool<int>.Get(out var tmp_listValidIDs);
            var tmp_TriggerTypes = new Dictionary<int, CListInt32InnerMessage>();
            using var tmp_TaskLimitIDs = Pool.ListPool<int>.Get(out var tmp_listTaskLimitIDs);
            using var tmp_NeedRecordUnlockTime = Pool.ListPool<int>.Get(out var tmp_listNeedRecordUnlockTime);
            using var tmp_ServerUsedIDs = Pool.ListPool<int>.Get(out var tmp_listServerUsedIDs);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: //CfgCount
                        CfgCount = reader.ReadInt32();
                        // Presizes only while no entry has been added yet, because replacing the
                        // dictionary after entries were read would drop them. Example: CfgCount 40
                        // read first gives a dictionary with capacity 40; read after 3 entries,
                        // the existing dictionary is kept.
                        if (CfgCount > 0 && tmp_Configs.Count == 0)
                        {
                            tmp_Configs = new Dictionary<int, CFunctionUnlockCfg>(CfgCount);
                        }
                        break;
                    case 18: //Configs
                        if (reader.ReadMessageStart())
                        {
                            // Each field 2 occurrence is one map-entry message, with the key in
                            // its field 1 and the config in its field 2. A missing key defaults to
                            // 0 and a missing config leaves null.
                            int tmp_keyConfigs = 0;
                            CFunctionUnlockCfg tmp_valConfigs = null;
                            // The inner loop ends when ReadTag yields 0 at the end of the entry.
                            // It reuses the outer tag variable, which works because the outer loop
                            // reads a fresh tag next.
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: //ID
                                        tmp_keyConfigs = reader.ReadInt32();
                                        break;
                                    case 18: //Cfg
                                        if (reader.ReadMessageStart())
                                        {
                                            // CFunctionUnlockCfg consumes the nested message's
                                            // fields directly from the shared reader.
                                            tmp_valConfigs = new CFunctionUnlockCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a repeated key. Two entries with the same
                            // ID therefore make the whole load fail rather than one overwriting
                            // the other.
                            tmp_Configs.Add(tmp_keyConfigs, tmp_valConfigs);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26: //ValidIDs
                        if (reader.ReadMessageStart())
                        {
                            // Field 3 is a packed list: varints are read back to back until the
                            // nested limit is reached. An empty packed field adds nothing and ends
                            // as an empty array.
                            while (!reader.ReachedLimit)
                            {
                                int tmp_val = reader.ReadInt32();
                                tmp_listValidIDs.Add(tmp_val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 34: //TriggerTypes
                        if (reader.ReadMessageStart())
                        {
                            int tmp_keyTriggerTypes = 0;
                            CListInt32InnerMessage tmp_valTriggerTypes = null;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: //ID
                                        tmp_keyTriggerTypes = reader.ReadInt32();
                                        break;
                                    case 18: //Cfg
                                        if (reader.ReadMessageStart())
                                        {
                                            tmp_valTriggerTypes = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // As with Configs, a repeated trigger key throws here and aborts
                            // construction.
                            tmp_TriggerTypes.Add(tmp_keyTriggerTypes, tmp_valTriggerTypes);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 42: //TaskLimitIDs
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tmp_val = reader.ReadInt32();
                                tmp_listTaskLimitIDs.Add(tmp_val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 50: //NeedRecordUnlockTime
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tmp_val = reader.ReadInt32();
                                tmp_listNeedRecordUnlockTime.Add(tmp_val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 58: //ServerUsedIDs
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int tmp_val = reader.ReadInt32();
                                tmp_listServerUsedIDs.Add(tmp_val);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = tmp_Configs;
            // Arrays are copied out here, before the pooled lists are released at the end of the
            // constructor.
            ValidIDs = tmp_listValidIDs.ToArray();
            TriggerTypes = tmp_TriggerTypes;
            TaskLimitIDs = tmp_listTaskLimitIDs.ToArray();
            NeedRecordUnlockTime = tmp_listNeedRecordUnlockTime.ToArray();
            ServerUsedIDs = tmp_listServerUsedIDs.ToArray();
        }

        private static CFunctionUnlock sInstance;
        public static CFunctionUnlock Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns the entry for typeID, or null when the table has no such ID. Callers check for
        /// null instead of handling a missing-key exception.
        /// </summary>
        public static CFunctionUnlockCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var Cfg) ? Cfg : null;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Builds a new instance and swaps it in. Objects or entries already fetched from the
        /// previous instance keep their old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
