/*
 * Decodes the IdleWeaponLevel table into two immutable int-keyed maps and shares a lazily loaded
 * copy. The constructor reads field 1 as a declared row count and field 2 as row entries built as
 * CIdleWeaponLevelCfg. Field 3 entries are built as CWeaponLevelInfos into WeaponLevelInfos. Both
 * maps are gathered locally and exposed as read-only dictionaries once the input ends. Instance
 * loads the asset on first use, the static helpers read through it, and Reload replaces the cache.
 */
using GameCommon;
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    /// <summary>
    /// The loaded tables: rows in Configs and the field 3 map in WeaponLevelInfos, both fixed after
    /// construction.
    /// </summary>
    public sealed class CIdleWeaponLevel : ConfigBase<CIdleWeaponLevel, CIdleWeaponLevelCfg, int>, IConfig<CIdleWeaponLevelCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/IdleWeaponLevel.bytes";

        public const string FileName = "IdleWeaponLevel.bytes";

        public CIdleWeaponLevel(CodedInputStream reader)
        {
            Dictionary<int, CIdleWeaponLevelCfg> cfgDic = new Dictionary<int, CIdleWeaponLevelCfg>();
            // Filled by field 3 entries and published to WeaponLevelInfos only after the loop.
            Dictionary<int, CWeaponLevelInfos> tmpWeaponLevelInfos = new Dictionary<int, CWeaponLevelInfos>();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Only presizes, and only when the count is positive and arrives before any
                    // row. For example, 100 read first gives capacity 100.
                    case 1 << 3:
                        {
                            CfgCount = reader.ReadInt32();
                            if (CfgCount > 0 && cfgDic.Count == 0)
                            {
                                cfgDic = new Dictionary<int, CIdleWeaponLevelCfg>(CfgCount);
                            }
                        }
                        break;
                    // Each row entry carries key field 1 and nested row field 2. If
                    // ReadMessageStart returns false, the entry adds nothing.
                    case 2 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CIdleWeaponLevelCfg value = null;
                                for (uint t; (t = reader.ReadTag()) != 0;)
                                {
                                    switch (t)
                                    {
                                        case 1 << 3:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 2 << 3 | 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    value = new CIdleWeaponLevelCfg(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }
                                // Add throws on a repeated key, and a missing row is stored as
                                // null.
                                cfgDic.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Field 3 entries follow the same key and nested-value layout as rows, but are
                    // decoded by CWeaponLevelInfos.
                    case 3 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CWeaponLevelInfos value = null;
                                for (uint t; (t = reader.ReadTag()) != 0;)
                                {
                                    switch (t)
                                    {
                                        case 1 << 3:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 2 << 3 | 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    // ReadMessageEnd must follow the nested constructor
                                                    // before the entry loop reads its next tag.
                                                    value = new CWeaponLevelInfos(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }
                                // Repeated keys throw. An entry without a value stores null.
                                tmpWeaponLevelInfos.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    default:
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }

            // Assigned once. Until then the properties would be unset, and no caller sees this
            // object before the constructor returns.
            Configs = cfgDic;
            WeaponLevelInfos = tmpWeaponLevelInfos;
        }

        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CIdleWeaponLevelCfg> Configs { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CWeaponLevelInfos> WeaponLevelInfos { get; }

        #region ClassAgent

        private static CIdleWeaponLevel sInstance = null;

        /// <summary>
        /// Loads through the base class CreateInstance on first access and caches the result in
        /// sInstance.
        /// </summary>
        public static CIdleWeaponLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CIdleWeaponLevelCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CIdleWeaponLevelCfg cfg))
            {
                return null;
            }
            return cfg;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 热更新重读表
        /// </summary>
        public static void Reload()
        {
            // Replaces the cache with a freshly read copy. Earlier references keep the old data.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }

    /// <summary>
    /// One weapon-level row with five int32 values.
    /// </summary>
    public sealed class CIdleWeaponLevelCfg : ICfgProtoBase
    {
        /// <summary>
        /// Reads varint fields 1 to 5. Absent fields keep 0.
        /// </summary>
        public CIdleWeaponLevelCfg(CodedInputStream reader)
        {
            ID = 0;
            GroupId = 0;
            Level = 0;
            Attack = 0;
            Cost = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3:
                        {
                            ID = reader.ReadInt32();
                        }
                        break;
                    case 2 << 3:
                        {
                            GroupId = reader.ReadInt32();
                        }
                        break;
                    case 3 << 3:
                        {
                            Level = reader.ReadInt32();
                        }
                        break;
                    case 4 << 3:
                        {
                            Attack = reader.ReadInt32();
                        }
                        break;
                    case 5 << 3:
                        {
                            Cost = reader.ReadInt32();
                        }
                        break;
                    // Tags for other fields, or known fields with a different wire type, are
                    // skipped.
                    default:
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public int ID { get; }
        public int GroupId { get; }
        public int Level { get; }
        public int Attack { get; }
        public int Cost { get; }
    }
}
