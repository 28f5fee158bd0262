/*
 * Loads the ActvPuzzle table from protobuf-encoded bytes into a read-only dictionary of
 * CActvPuzzleCfg rows keyed by int. The CActvPuzzle constructor reads a row count that sets the
 * dictionary's capacity, then one key/value entry per row. Each entry's row message goes to the
 * CActvPuzzleCfg constructor on the same reader, which fills ID, group, grid-size and image-name
 * fields. The table is built on first use of Instance, and the static lookups go through that
 * cached instance. Each row also exposes a localized name, looked up lazily and cached on first
 * read.
 */
namespace GameCommon.Cfg
{
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Google.Protobuf;
    using GameCommon.Pool;

    /// <summary>
    /// 扭蛋活动表 (ActvPuzzle) 配置类
    /// 用于实现将策划在策划表格中配置的实际数据进行通读、加载、验证并转换。
    /// ConfigBase基类用于IConfig、ICfgBase的属性及方法的实现。
    /// </summary>
    public sealed class CActvPuzzle : ConfigBase<CActvPuzzle, CActvPuzzleCfg, int>, IConfig<CActvPuzzleCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvPuzzle.bytes";
        public const string FileName = "ActvPuzzle.bytes";

        private static CActvPuzzle sInstance;

        public int CfgCount { get; private set; }

        public IReadOnlyDictionary<int, CActvPuzzleCfg> Configs { get; private set; }

        /// <summary>
        /// Only two top-level fields are handled: field 1 (tag 8) with the row count, and field 2
        /// (tag 18), which repeats once per row. Any other tag is skipped.
        /// </summary>
        public CActvPuzzle(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvPuzzleCfg> configs = new Dictionary<int, CActvPuzzleCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            {
                                this.CfgCount = reader.ReadInt32();
                                // The dictionary is replaced only while it is empty, so the
                                // capacity hint cannot discard entries already read. Counts of 0
                                // or less leave the default dictionary in use.
                                if (CfgCount > 0 && configs.Count == 0)
                                {
                                    configs = new Dictionary<int, CActvPuzzleCfg>(CfgCount);
                                }
                            }
                        }
                        break;
                    case 18:
                        {
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // The key comes from field 1 and the row from field 2 of the
                                    // entry. Without field 1 the row is filed under 0, and without
                                    // field 2 a null row is stored.
                                    int _ = 0;
                                    CActvPuzzleCfg v = null;
                                    uint tag1;
                                    while ((tag1 = reader.ReadTag()) != 0)
                                    {
                                        switch (tag1)
                                        {
                                            case 8:
                                                _ = reader.ReadInt32();
                                                break;
                                            case 18:
                                                    // The nested row is bracketed so that
                                                    // CActvPuzzleCfg's tag loop ends at the close of
                                                    // this row rather than reading on into the next
                                                    // entry.
                                                    if (reader.ReadMessageStart())
                                                    {
                                                        v = new CActvPuzzleCfg(reader);
                                                        reader.ReadMessageEnd();
                                                    }
                                            break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }
                                    // A repeated key makes Dictionary.Add throw, which ends
                                    // construction of the table.
                                    configs.Add(_, v);
                                    reader.ReadMessageEnd();
                                }
                            }
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            this.Configs = configs;
        }

        public static CActvPuzzle Instance
        {
            get
            {
                // Uses the cached table if one exists. Otherwise it builds one from AssetPath with
                // CreateInstance and stores it for later calls.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }

        /// <summary>
        /// Returns null both for an unknown typeID and for an entry stored without a row.
        /// </summary>
        public static CActvPuzzleCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }
            return cfg;
        }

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
        /// Rebuilds from AssetPath and overwrites the cached instance. References taken earlier
        /// still point at the old table.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CActvPuzzleCfg : ICfgProtoBase
    {

        public int ID { get; private set; }

        public int RewardGroup { get; private set; }

        public int TaskGroup { get; private set; }

        [ClientOnly]
        public string PuzzleImg { get; private set; } = "";

        [ClientOnly]
        public int Row { get; private set; }

        [ClientOnly]
        public int Column { get; private set; }

        [ClientOnly]
        public string DKbg1 { get; private set; } = "";

        [ClientOnly]
        public string DKbg2 { get; private set; } = "";

        [ClientOnly]
        public string DKbg4 { get; private set; } = "";

        [ClientOnly]
        public string DKbg3 { get; private set; } = "";

        /// <summary>
        /// Every property is reset first, with strings set to "" rather than null, so a field
        /// missing from the data reads as 0 or an empty string.
        /// </summary>
        public CActvPuzzleCfg(CodedInputStream reader)
        {
            ID = 0;
            RewardGroup = 0;
            TaskGroup = 0;
            PuzzleImg = "";
            Row = 0;
            Column = 0;
            DKbg1 = "";
            DKbg2 = "";
            DKbg4 = "";
            DKbg3 = "";
            uint tag;
            // Tags decode as (field << 3) | type. For example, 34 = 4 << 3 | 2 is the
            // length-delimited PuzzleImg, and 48 = 6 << 3 | 0 is Row. There is no case for field
            // 5, so it is skipped. DKbg4 is read from field 10 (tag 82) and DKbg3 from field 11
            // (tag 90).
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.ID = reader.ReadInt32();
                        }
                        break;
                    case 16:
                        {
                            this.RewardGroup = reader.ReadInt32();
                        }
                        break;
                    case 24:
                        {
                            this.TaskGroup = reader.ReadInt32();
                        }
                        break;
                    case 34:
                        {
                            // Interning lets every row that names the same image share one string
                            // instance.
                            this.PuzzleImg = string.Intern(reader.ReadString());
                        }
                        break;
                    case 48:
                        {
                            this.Row = reader.ReadInt32();
                        }
                        break;
                    case 56:
                        {
                            this.Column = reader.ReadInt32();
                        }
                        break;
                    case 66:
                        {
                            this.DKbg1 = string.Intern(reader.ReadString());
                        }
                        break;
                    case 74:
                        {
                            this.DKbg2 = string.Intern(reader.ReadString());
                        }
                        break;
                    case 82:
                        {
                            this.DKbg4 = string.Intern(reader.ReadString());
                        }
                        break;
                    case 90:
                        {
                            this.DKbg3 = string.Intern(reader.ReadString());
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Null means the name has not been looked up yet.
        /// </summary>
        private string mPuzzleName;

        public string PuzzleName
        {
            get
            {
                if (mPuzzleName == null)
                {
                    // The text key is built from ID, so ID 7 gives "TXT_ActvPuzzle_PuzzleName_7",
                    // which is passed to CfgHelper.CheckAndConvertCfgTxtToEmpty. A non-null result
                    // is cached. If the helper returns null, the lookup runs again on the next
                    // read.
                    mPuzzleName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvPuzzle_PuzzleName_{ID}"));
                }
                return mPuzzleName;
            }
        }
    }
}
