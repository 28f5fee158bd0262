/*
 * Loads the activity-transport table, which maps int keys to CActvTransportCfg rows. The top-level
 * message has an optional count in field 1 and repeated map entries in field 2, each holding a key
 * and an embedded row. The rows become the read-only Configs of one static instance, created on
 * first use from AssetPath. The static I, Count and ContainsKey members all read that instance,
 * and Reload builds a new one.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
namespace GameCommon.Cfg
{
    public sealed class CActvTransport : ConfigBase<CActvTransport, CActvTransportCfg, int>, IConfig<CActvTransportCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvTransport.bytes";
        public const string FileName = "ActvTransport.bytes";
        public CActvTransport(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvTransportCfg> cfg = new Dictionary<int, CActvTransportCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The count presizes only when it is above zero and nothing has been
                        // stored yet. Otherwise the existing map is kept.
                        if (CfgCount > 0 && cfg.Count == 0)
                            cfg = new Dictionary<int, CActvTransportCfg>(CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // An entry without a key tag maps to 0, and one without a value tag
                            // maps to null.
                            int key = 0;
                            CActvTransportCfg val = null;
                            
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
                                            // The embedded row is read fully by its constructor
                                            // before ReadMessageEnd.
                                            val = new CActvTransportCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Two entries with the same key make Add throw, so construction of the
                            // table fails.
                            cfg.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = cfg;
        }

        static CActvTransport sInstance;

        /// <summary>
        /// Created lazily, and replaced only by Reload.
        /// </summary>
        public static CActvTransport Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        
        /// <summary>
        /// Returns null when the ID is absent.
        /// </summary>
        public static CActvTransportCfg I(int typeID)
        {
            if (Instance.Configs.TryGetValue(typeID,out CActvTransportCfg data))
                return data;
            return null;
        }

        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CActvTransportCfg> Configs { get; }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}
