/*
 * Decodes the IdleWeapon table into an immutable id-to-row map and keeps a lazily loaded shared
 * copy. The constructor reads the declared row count and the row entries, each built as a
 * CIdleWeaponCfg. Each row reads its int, long and string fields, interning the strings. It also
 * builds its Name once, on first use, from a text key made from its ID. Static lookups go through
 * Instance, and Reload swaps the cached copy.
 */
using GameCommon;
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Holds only the row map, which is filled during construction and not changed afterwards.
    /// </summary>
    public sealed class CIdleWeapon : ConfigBase<CIdleWeapon, CIdleWeaponCfg, int>, IConfig<CIdleWeaponCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/IdleWeapon.bytes";

        public const string FileName = "IdleWeapon.bytes";

        public CIdleWeapon(CodedInputStream reader)
        {
            Dictionary<int, CIdleWeaponCfg> cfgDic = new Dictionary<int, CIdleWeaponCfg>();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3:
                        {
                            CfgCount = reader.ReadInt32();
                            // A positive count seen before any row rebuilds the empty dictionary
                            // with that capacity. Otherwise the count is only stored.
                            if (CfgCount > 0 && cfgDic.Count == 0)
                            {
                                cfgDic = new Dictionary<int, CIdleWeaponCfg>(CfgCount);
                            }
                        }
                        break;
                    case 2 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CIdleWeaponCfg value = null;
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
                                                    value = new CIdleWeaponCfg(reader);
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
                                // A repeated id throws from Add. An entry without a value field
                                // stores null.
                                cfgDic.Add(key, value);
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

            Configs = cfgDic;
        }

        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CIdleWeaponCfg> Configs { get; }

        #region ClassAgent

        private static CIdleWeapon sInstance = null;

        /// <summary>
        /// The first access loads the asset and caches it. Later calls reuse it until Reload.
        /// </summary>
        public static CIdleWeapon Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        public static CIdleWeaponCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CIdleWeaponCfg cfg))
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
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }

    /// <summary>
    /// One weapon row. String properties are never null, because they start as string.Empty and are
    /// replaced only by read values.
    /// </summary>
    public sealed class CIdleWeaponCfg : ICfgProtoBase
    {
        public CIdleWeaponCfg(CodedInputStream reader)
        {
            ID = 0;
            // These defaults remain for any field the input leaves out.
            HeroAnim = string.Empty;
            Icon = string.Empty;
            DamageColor = string.Empty;
            UnlockNum = 0;
            Cd = 0;
            LevelGroup = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Field number 2 has no case, so it is skipped like any unknown field.
                    case 1 << 3:
                        {
                            ID = reader.ReadInt32();
                        }
                        break;
                    // String fields use wire type 2. Interning makes equal strings across rows
                    // share one instance.
                    case 3 << 3 | 2:
                        {
                            HeroAnim = string.Intern(reader.ReadString());
                        }
                        break;
                    case 4 << 3 | 2:
                        {
                            Icon = string.Intern(reader.ReadString());
                        }
                        break;
                    case 5 << 3 | 2:
                        {
                            DamageColor = string.Intern(reader.ReadString());
                        }
                        break;
                    case 6 << 3:
                        {
                            UnlockNum = reader.ReadInt32();
                        }
                        break;
                    case 7 << 3:
                        {
                            // Cd is read as a 64-bit varint.
                            Cd = reader.ReadInt64();
                        }
                        break;
                    case 8 << 3:
                        {
                            LevelGroup = reader.ReadInt32();
                        }
                        break;
                    default:
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }
        }

        public int ID { get; }
        public string HeroAnim { get; } = string.Empty;
        public string Icon { get; } = string.Empty;
        public string DamageColor { get; } = string.Empty;
        public int UnlockNum { get; }
        public long Cd { get; }
        public int LevelGroup { get; }

        private string mName;
        /// <summary>
        /// Built on first read and cached in mName. For ID 3 the key is "TXT_IdleWeapon_Name_3",
        /// which is passed to CfgHelper.CheckAndConvertCfgTxtToEmpty. If that call returns null,
        /// nothing is cached and the next read calls it again.
        /// </summary>
        public string Name => mName ?? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_IdleWeapon_Name_{ID}")));
    }
}
