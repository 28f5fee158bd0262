/*
 * Loads the enchantment attribute group table from a protobuf stream into an ID-keyed read-only
 * dictionary, served through a lazily built static instance. The container constructor reads a
 * count (field 1) that presizes the dictionary, then repeated map entries (field 2). The value
 * message of each entry is parsed by the CHeroEquipAttributeGroupCfg constructor on the same
 * reader. Each row keeps three ints from the stream and builds its description text on demand from
 * its ID.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using Owner = GameCommon.Cfg.CHeroEquipAttributeGroup;


namespace GameCommon.Cfg
{

    #region Class

    /// <summary>
    /// 武将装备附魔属性组
    /// </summary>
    public sealed class CHeroEquipAttributeGroup :
        ConfigBase<CHeroEquipAttributeGroup, CHeroEquipAttributeGroupCfg, int>, IConfig<CHeroEquipAttributeGroupCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroEquipAttributeGroup.bytes";
        public const string FileName = "HeroEquipAttributeGroup.bytes";
        /// <summary>
        /// Cached table: null until Instance is first read, then replaced as a whole by Reload.
        /// </summary>
        private static CHeroEquipAttributeGroup sInstance;
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CHeroEquipAttributeGroupCfg> Configs { get; }

        #region Method

        /// <summary>
        /// Tag 8 is the count and tag 18 is one map entry. Tag 0 ends the input and publishes the
        /// dictionary, so Configs is empty, not null, for an empty stream.
        /// </summary>
        public CHeroEquipAttributeGroup(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = default;
            var _temp_Configs = new Dictionary<int, CHeroEquipAttributeGroupCfg>();
            while (true)
            {
                uint tag = reader.ReadTag();
                switch (tag)
                {
                    case 0:
                        {
                            Configs = _temp_Configs;
                            return;
                        }
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Presizes only while the dictionary is still empty, so entries that
                            // were read before the count are kept. A count of 0 or below leaves
                            // the default dictionary.
                            if (CfgCount > 0 && _temp_Configs.Count == 0)
                            {
                                _temp_Configs = new Dictionary<int, CHeroEquipAttributeGroupCfg>(CfgCount);
                            }
                            break;
                        }
                    case 18:
                        {
                            // Key and value start at their defaults, so an entry without a key is
                            // stored under 0 and an entry without a row stores null.
                            if (reader.ReadMessageStart())
                            {
                                int Configs_key = default;
                                CHeroEquipAttributeGroupCfg Configs_value = default;
                                while (true)
                                {
                                    uint tag2 = reader.ReadTag();
                                    switch (tag2)
                                    {
                                        // Tag 0 here is the end of this entry's limit. Add throws
                                        // if the same key was already added, which makes the whole
                                        // constructor fail.
                                        case 0:
                                            {
                                                _temp_Configs.Add(Configs_key, Configs_value);
                                                reader.ReadMessageEnd(false);
                                                // break would only leave the switch, so goto is what
                                                // exits the entry loop.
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
                                                    // limit, and ReadMessageEnd closes that nested
                                                    // message before the entry's next tag is read.
                                                    Configs_value = new CHeroEquipAttributeGroupCfg(reader);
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
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Loaded on first access through the inherited CreateInstance and cached in sInstance. I,
        /// Count and ContainsKey all pass through here.
        /// </summary>
        public static CHeroEquipAttributeGroup Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 获取 单条配置，没有返回null
        /// </summary>
        public static CHeroEquipAttributeGroupCfg I(int typeID)
        {
            // Returns null for an unknown ID instead of throwing.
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
            // Replaces the cached table. Rows already handed out keep their old values.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }

    /// <summary>
    /// 武将装备附魔属性组单条配置
    /// </summary>
    public sealed class CHeroEquipAttributeGroupCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for AttributeEffect; null means the text has not been looked up yet.
        /// </summary>
        private string mAttributeEffect;

        /// <summary>
        /// id
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 属性类型,关联HeroEquipAttribute.proto，EffectType=47关联ID属性生效
        /// </summary>
        public int AttrType { get; }

        /// <summary>
        /// 未激活时生效Buff
        /// </summary>
        public int SpecialBuffId { get; }

        /// <summary>
        /// 被动技能描述文字
        /// </summary>
        public string AttributeEffect
        {
            // Builds the text key from ID, so ID 12 gives
            // TXT_HeroEquipAttributeGroup_AttributeEffect_12, and caches the helper's result. If
            // the helper returns null, the lookup runs again on the next read. The key depends
            // only on ID, which does not change after construction.
            get
            {
                if (mAttributeEffect == null)
                {
                    mAttributeEffect = CfgHelper.CheckAndConvertCfgTxtToEmpty(
                        String.Intern($"TXT_HeroEquipAttributeGroup_AttributeEffect_{ID}"));
                }
                return mAttributeEffect;
            }
        }

        #region Method

        /// <summary>
        /// ID is field 1 (tag 8), AttrType is field 3 (tag 24) and SpecialBuffId is field 4 (tag
        /// 32). Every other tag is skipped. mAttributeEffect starts null, so the getter fills it on
        /// first use.
        /// </summary>
        public CHeroEquipAttributeGroupCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = default;
            mAttributeEffect = default;
            AttrType = default;
            SpecialBuffId = default;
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
                    case 24:
                        {
                            AttrType = reader.ReadInt32();
                            break;
                        }
                    case 32:
                        {
                            SpecialBuffId = reader.ReadInt32();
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
