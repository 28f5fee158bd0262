/*
 * Loads the AddPower table from protobuf data into a read-only dictionary of rows keyed by int ID,
 * served through a shared instance that is built lazily. The container constructor decodes map
 * entries with the key in field 1 and the row message in field 2. It hands each row message to
 * CAddPowerCfg, which reads ID, Icon and JumpType. A row's display name comes from a text key
 * derived from its ID.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CAddPower : ConfigBase<CAddPower, CAddPowerCfg, int>, IConfig<CAddPowerCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/AddPower.bytes";
        public const string FileName = "AddPower.bytes";
        public CAddPower(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CAddPowerCfg> configs = new Dictionary<int, CAddPowerCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Field 1 is the row count. It presizes the dictionary only before any row is
                    // added, and values of 0 or below are ignored.
                    case 8:
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0)
                        {
                            if (configs.Count == 0)
                            {
                                configs = new Dictionary<int, CAddPowerCfg>(CfgCount);
                            }
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // A missing key defaults to 0 and a missing row to null. Add throws on
                            // a repeated key, which aborts the load.
                            int cfgKey = 0;
                            CAddPowerCfg cfgValue = null;
                            uint dTag;
                            while ((dTag = reader.ReadTag()) != 0)
                            {
                                switch (dTag)
                                {
                                    case 8:
                                        cfgKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            cfgValue = new CAddPowerCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            configs.Add(cfgKey, cfgValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = configs;
        }

        /// <summary>
        /// Stays null until the first use of Instance, I, Count or ContainsKey; Reload replaces it
        /// with a newly built table.
        /// </summary>
        private static CAddPower sInstance;
        public static CAddPower Instance
        {
            get
            {
                if (sInstance == null)
                    sInstance = CreateInstance(AssetPath);
                return sInstance;
            }
        }
        /// <summary>
        /// Returns null rather than throwing for an unknown ID.
        /// </summary>
        public static CAddPowerCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CAddPowerCfg> Configs { get; }

        public static int Count
        {
            get
            {
                return Instance.Configs.Count;
            }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Replaces the shared table; any reference kept from before still points at the old rows.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CAddPowerCfg : ICfgProtoBase
    {
        private string mName;

        /// <summary>
        /// Tag 18 is field 2 as a string and tag 32 is field 4 as a varint. Every other tag is
        /// skipped, so absent fields keep the defaults set here.
        /// </summary>
        public CAddPowerCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.Icon = "";
            this.JumpType = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 18:
                        Icon = string.Intern(reader.ReadString());
                        break;
                    case 32:
                        JumpType = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        [ClientOnly]
        public int ID { get; }
        [ClientOnly]
        public string Icon { get; } = "";

        [ClientOnly]
        public int JumpType { get; }

        /// <summary>
        /// Builds the text key from ID, so ID 12 gives TXT_AddPower_Name_12. The key is passed
        /// through CfgHelper.CheckAndConvertCfgTxtToEmpty and the result is cached in mName. Only a
        /// non-null result stays cached, so a null makes the next access call the helper again.
        /// </summary>
        public string Name
        {
            get
            {
                if (mName == null)
                {
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_AddPower_Name_{ID}"));
                }
                return mName;
            }
        }
    }
}
