/*
 * Parses one tower row of integer and 64-bit numeric fields plus five effect name strings,
 * matching each field by its protobuf tag.
 */
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg {
    public sealed class CKVKTowerCfg : ICfgProtoBase {

        public int ID { get; }
        /// <summary>
        /// UpgradeTime and ChargeTime are read with ReadInt64 (tags 16 and 32, fields 2 and 4), so
        /// they can hold values beyond the int range.
        /// </summary>
        public long UpgradeTime { get; }
        public int AttackPower { get; }
        public long ChargeTime { get; }
        public string DKStartChargeEffect { get; } = "";
        public string DKChargeEffect { get; } = "";
        public string DKCancleEffect { get; } = "";
        public string DKAttackEffect { get; } = "";
        public string DKHitEffect { get; } = "";
        public int City { get; }
        public CKVKTowerCfg(CodedInputStream reader) {
            ID = 0;
            UpgradeTime = 0;
            AttackPower = 0;
            ChargeTime = 0;
            DKStartChargeEffect = "";
            DKChargeEffect = "";
            DKCancleEffect = "";
            DKAttackEffect = "";
            DKHitEffect = "";
            City = 0;
            // String fields 5 to 9 use wire type 2, giving tags 42 through 74 in steps of 8 (5 <<
            // 3 | 2 = 42). City is field 10 as a varint, tag 80.
            uint mTag;
            while ((mTag = reader.ReadTag()) != 0) {
                switch (mTag) {
                    default:
                        // Tags not listed here are skipped, so fields added to the data do not
                        // break this reader.
                        reader.SkipLastField();
                        break;
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16: {
                        UpgradeTime = reader.ReadInt64();
                        break;
                    }
                    case 24:
                        AttackPower = reader.ReadInt32();
                        break;
                    case 32: {
                        ChargeTime = reader.ReadInt64();
                        break;
                    }
                    case 42:
                        // Interning lets rows that name the same effect share one string object.
                        // An effect the stream omits stays "" rather than null.
                        DKStartChargeEffect = string.Intern(reader.ReadString());
                        break;
                    case 50:
                        DKChargeEffect = string.Intern(reader.ReadString());
                        break;
                    case 58:
                        DKCancleEffect = string.Intern(reader.ReadString());
                        break;
                    case 66:
                        DKAttackEffect = string.Intern(reader.ReadString());
                        break;
                    case 74:
                        DKHitEffect = string.Intern(reader.ReadString());
                        break;
                    case 80:
                        City = reader.ReadInt32();
                        break;
                }
            }
        }
    }
}
