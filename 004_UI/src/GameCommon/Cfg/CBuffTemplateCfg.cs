/*
 * Reads one buff template row from its nested message into twelve read-only properties. Most are
 * int32 varints, while AttrID and SubNumericID are int64, IsSeason is a bool and DKBuffIcon is an
 * interned string. Field numbers 2 and 13 have no case and are skipped together with any unknown
 * tag. AffixFormat and AffixName are localized text looked up lazily by ID through CfgHelper.
 */
namespace GameCommon.Cfg
{
    public sealed class CBuffTemplateCfg : ICfgProtoBase
    {
        private string mAffixFormat;
        private string mAffixName;

        public int ID { get; }

        public int AffixVal { get; }

        public long AttrID { get; }

        public int TargetType { get; }

        public int TargetPattern { get; }

        public int TargetScene { get; }

        public bool IsSeason { get; }

        public int AffixCalcType { get; }

        public int AttrMaxLimit { get; }

        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKBuffIcon { get; } = "";

        public long SubNumericID { get; }

        public int TableAttrID { get; }

        public CBuffTemplateCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every field starts at its default, 0, false or empty, because protobuf omits default
            // values and an absent field must read as that default.
            ID = 0;

            AffixVal = 0;

            AttrID = 0;

            TargetType = 0;

            TargetPattern = 0;

            TargetScene = 0;

            IsSeason = false;

            AffixCalcType = 0;

            AttrMaxLimit = 0;

            DKBuffIcon = "";

            SubNumericID = 0;

            TableAttrID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        ID = reader.ReadInt32();
                        break;

                    case (3 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        AffixVal = reader.ReadInt32();
                        break;

                    case (4 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        // AttrID and SubNumericID use ReadInt64, which matches the long keys in
                        // CBuffTemplate's numeric maps.
                        AttrID = reader.ReadInt64();
                        break;

                    case (5 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        TargetType = reader.ReadInt32();
                        break;

                    case (6 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        TargetPattern = reader.ReadInt32();
                        break;

                    case (7 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        TargetScene = reader.ReadInt32();
                        break;

                    case (8 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        // ReadBool reads a varint, where any nonzero value gives true.
                        IsSeason = reader.ReadBool();
                        break;

                    case (9 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        AffixCalcType = reader.ReadInt32();
                        break;

                    case (10 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        AttrMaxLimit = reader.ReadInt32();
                        break;

                    case (11 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                        // Tag (11 << 3) | 2 = 90. Interning lets rows that share an icon share one
                        // string.
                        DKBuffIcon = string.Intern(reader.ReadString());
                        break;

                    case (12 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        SubNumericID = reader.ReadInt64();
                        break;

                    // Tag (14 << 3) | 0 = 112. Field 13 sits between the cases and is skipped.
                    case (14 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                        TableAttrID = reader.ReadInt32();
                        break;

                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public string AffixFormat
        {
            get
            {
                if (mAffixFormat == null)
                {
                    // For ID 40 the key is "TXT_BuffTemplate_AffixFormat_40". A non-null result is
                    // cached in mAffixFormat, while a null is looked up again on the next read.
                    mAffixFormat = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_BuffTemplate_AffixFormat_{ID}"));
                }

                return mAffixFormat;
            }
        }

        public string AffixName
        {
            get
            {
                if (mAffixName == null)
                {
                    // Works the same way with the AffixName key, so ID 40 gives
                    // "TXT_BuffTemplate_AffixName_40". The result is cached in mAffixName once it
                    // is non-null.
                    mAffixName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_BuffTemplate_AffixName_{ID}"));
                }

                return mAffixName;
            }
        }
    }
}
