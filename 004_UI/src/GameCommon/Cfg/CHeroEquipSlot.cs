/*
 * Loads the equipment slot table from a protobuf stream into an ID-keyed row dictionary and an
 * ordered array of slot IDs, served through a lazily built static instance. The container
 * constructor reads a presizing count (field 1), row map entries (field 2), whose values are
 * parsed by the CHeroEquipSlotCfg constructor on the same reader, and a packed int list (field 3)
 * gathered in a pooled list. Each row reads an ID, two interned image strings and an unlock value,
 * and builds its slot name text on demand from its ID.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GameCommon.Pool;
using Owner = GameCommon.Cfg.CHeroEquipSlot;


namespace GameCommon.Cfg
{

    #region Class

    /// <summary>
    /// 武将装备槽位经验表
    /// </summary>
    public sealed class CHeroEquipSlot :
        ConfigBase<CHeroEquipSlot, CHeroEquipSlotCfg, int>, IConfig<CHeroEquipSlotCfg, int>
    {
        /// <summary>
        /// Path passed to CreateInstance by Instance and Reload; FileName is the same file without
        /// its folder.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroEquipSlot.bytes";
        public const string FileName = "HeroEquipSlot.bytes";
        /// <summary>
        /// Cached table: null until Instance is first read, then replaced by Reload.
        /// </summary>
        private static CHeroEquipSlot sInstance;
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CHeroEquipSlotCfg> Configs { get; }

        /// <summary>
        /// 所有装备槽位Id
        /// </summary>
        public IReadOnlyList<int> IDs { get; }

        #region Method

        /// <summary>
        /// Tags: 8 is the count, 18 a row map entry and 26 the packed ID list. Results are
        /// published only when ReadTag returns 0 at the end of the input, so Configs and IDs are
        /// non-null after construction.
        /// </summary>
        public CHeroEquipSlot(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            var _temp_Configs = new Dictionary<int, CHeroEquipSlotCfg>();
            // The pooled list only gathers IDs while reading. The using block disposes its handle
            // when the constructor returns.
            using (ListPool<int>.Get(out List<int> _temp_IDs))
            {
            while (true)
            {
                uint tag = reader.ReadTag();
                switch (tag)
                {
                    case 0:
                        {
                            Configs = _temp_Configs;
                            // ToArray copies the IDs into a new array in stream order. IDs are
                            // taken from the list field, not from the dictionary keys, so the two
                            // may differ.
                            IDs = _temp_IDs.ToArray();
                            return;
                        }
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Presizes only while nothing has been added, so rows read before a
                            // late count are kept.
                            if (CfgCount > 0 && _temp_Configs.Count == 0)
                            {
                                _temp_Configs = new Dictionary<int, CHeroEquipSlotCfg>(CfgCount);
                            }
                            break;
                        }
                    case 18:
                        {
                            // An entry missing its key is stored under 0, and one missing its row
                            // stores null.
                            if (reader.ReadMessageStart())
                            {
                                int Configs_key = default;
                                CHeroEquipSlotCfg Configs_value = default;
                                while (true)
                                {
                                    uint tag2 = reader.ReadTag();
                                    switch (tag2)
                                    {
                                        case 0:
                                            {
                                                // Tag 0 marks the end of this entry. Add throws on a
                                                // key that was already added, and the load fails.
                                                _temp_Configs.Add(Configs_key, Configs_value);
                                                reader.ReadMessageEnd(false);
                                                // goto leaves the entry's while loop; break would
                                                // only end the switch.
                                                goto EndOf_Loop_2;
                                            }
                                        case 8:
                                            {
                                                Configs_key = reader.ReadInt32();
                                                break;
                                            }
                                        case 18:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    // The row constructor stops at the value message's
                                                    // limit, and ReadMessageEnd follows before the
                                                    // entry's next tag.
                                                    Configs_value = new CHeroEquipSlotCfg(reader);
                                                    reader.ReadMessageEnd(false);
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
                            EndOf_Loop_2:
                                ;
                            }
                            break;
                        }
                    case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Varints are read until the packed block's limit; a block holding
                                // 1, 2 and 3 adds three IDs, with duplicates kept.
                                while (!reader.ReachedLimit)
                                {
                                    int IDs_item = reader.ReadInt32();
                                    _temp_IDs.Add(IDs_item);
                                }
                                reader.ReadMessageEnd(false);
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
            }
        }

        /// <summary>
        /// Loaded on first access through the inherited CreateInstance and cached. I, Count and
        /// ContainsKey all go through this property.
        /// </summary>
        public static CHeroEquipSlot Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 获取 单条配置，没有返回null
        /// </summary>
        public static CHeroEquipSlotCfg I(int typeID)
        {
            // Returns null for an unknown slot ID rather than throwing.
            if (!Instance.Configs.TryGetValue(typeID, out var outValue))
            {
                return null;
            }
            return outValue;
        }

        /// <summary>
        /// 获取 数量
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// 获取是否存在
        /// </summary>
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        /// <summary>
        /// 重新加载表格配置
        /// </summary>
        public static void Reload()
        {
            // Builds a new table right away. Rows taken from the old table keep their old values.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }

    /// <summary>
    /// 武将装备槽位经验表单条配置
    /// </summary>
    public sealed class CHeroEquipSlotCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for SlotName; null means the text has not been looked up yet.
        /// </summary>
        private string mSlotName;

        /// <summary>
        /// 槽位id
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 槽位背景图
        /// </summary>
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKNormalIcon { get; } = "";

        /// <summary>
        /// 槽位图标
        /// </summary>
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKicon { get; } = "";

        /// <summary>
        /// 槽位名
        /// </summary>
        public string SlotName
        {
            // The text key depends only on ID, so ID 3 gives TXT_HeroEquipSlot_SlotName_3. The
            // helper's result is cached, and if it returns null, the lookup repeats on the next
            // read.
            get
            {
                if (mSlotName == null)
                {
                    mSlotName = CfgHelper.CheckAndConvertCfgTxtToEmpty(
                        String.Intern($"TXT_HeroEquipSlot_SlotName_{ID}"));
                }
                return mSlotName;
            }
        }

        /// <summary>
        /// 槽位解锁条件，0：直接解锁
        /// </summary>
        public int UnlockCondition { get; }

        #region Method

        /// <summary>
        /// ID is field 1 (tag 8). DKNormalIcon and DKicon are strings at tags 26 and 34 (fields 3
        /// and 4, length-delimited), and UnlockCondition is field 5 (tag 40). Other tags are
        /// skipped.
        /// </summary>
        public CHeroEquipSlotCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = default;
            mSlotName = default;
            // The strings start as empty, not null, so a row whose stream lacks them still gives
            // "" to callers.
            DKNormalIcon = "";
            DKicon = "";
            UnlockCondition = default;
            while (true)
            {
                uint tag = reader.ReadTag();
                switch (tag)
                {
                    case 0:
                        {
                            return;
                        }
                    case 8:
                        {
                            ID = reader.ReadInt32();
                            break;
                        }
                    case 26:
                        {
                            // String.Intern returns the shared instance for equal text, so rows
                            // that name the same image use a single string object.
                            DKNormalIcon = String.Intern(reader.ReadString());
                            break;
                        }
                    case 34:
                        {
                            DKicon = String.Intern(reader.ReadString());
                            break;
                        }
                    case 40:
                        {
                            UnlockCondition = reader.ReadInt32();
                            break;
                        }
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
        }
        #endregion
    }

    #endregion
}
