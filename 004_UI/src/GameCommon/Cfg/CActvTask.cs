/*
 * Loads the activity-task table from a protobuf message. Field 2 holds map entries from an int key
 * to a CActvTaskCfg row, which go to Configs. Field 3 holds entries from an int key to a
 * CListInt32InnerMessage, which go to ContentIndexIds. Field 1 optionally gives the row count,
 * used to presize Configs. A lazily created static instance loaded from AssetPath answers the
 * static lookups, and Reload reloads it.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg
{
    public sealed class CActvTask : ConfigBase<CActvTask, CActvTaskCfg, int>, IConfig<CActvTaskCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvTask.bytes";
        public const string FileName = "ActvTask.bytes";
        public CActvTask(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvTaskCfg> cfg = new Dictionary<int, CActvTaskCfg>();
            // ContentIndexIds is collected here, separate from the rows and without a capacity
            // hint.
            Dictionary<int, CListInt32InnerMessage> index = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Only a positive count that arrives before any row replaces the map, so
                        // rows already read are kept.
                        if (CfgCount > 0 && cfg.Count == 0)
                            cfg = new Dictionary<int, CActvTaskCfg>(CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Defaults give key 0 and a null value when an entry omits either
                            // field.
                            int key = 0;
                            CActvTaskCfg val = null;
                            
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The CActvTaskCfg constructor reads the nested row,
                                            // including its packed Privilege list, before
                                            // ReadMessageEnd closes the message.
                                            val = new CActvTaskCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated task key makes Add throw, so the table does not load.
                            cfg.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Field 3 entries are read with the same nested key/value steps as the rows,
                    // but their values are CListInt32InnerMessage.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CListInt32InnerMessage val = null;
                            
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            val = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Duplicate keys in field 3 also throw.
                            index.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = cfg;
            ContentIndexIds = index;
        }

        static CActvTask sInstance;

        /// <summary>
        /// The asset is read on first access. Instances obtained before a Reload keep their own
        /// data.
        /// </summary>
        public static CActvTask Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Returns null for an unknown task ID.
        /// </summary>
        public static CActvTaskCfg I(int typeID)
        {
            if (Instance.Configs.TryGetValue(typeID,out CActvTaskCfg data))
                return data;
            return null;
        }

        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CActvTaskCfg> Configs { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }

        /// <summary>
        /// Counts task rows only.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}
