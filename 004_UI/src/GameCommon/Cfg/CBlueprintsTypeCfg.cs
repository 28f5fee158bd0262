/*
 * Reads one blueprint type row: ID (field 1) and Class (field 2) as varints, an interned icon
 * string (field 4), and a packed int list BPIDs (field 5). The list is gathered in a pooled list
 * and copied to an array before the pool block ends. Name is looked up lazily from ID through
 * CfgHelper and cached once it is non-null.
 */
namespace GameCommon.Cfg
{
    public sealed class CBlueprintsTypeCfg : ICfgProtoBase
    {
        private string mName;

        public int ID { get; }

        public int Class { get; }

        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKIcon { get; }

        public System.Collections.Generic.IReadOnlyList<int> BPIDs { get; }

        public CBlueprintsTypeCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            DKIcon = "";
            ID = 0;

            Class = 0;

            DKIcon = "";
            // The pooled list lives only inside the using block, so BPIDs is taken with ToArray as
            // its own array.
            using (GameCommon.Pool.ListPool<int>.Get(out var cfgsBase1))
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case (1 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                            ID = reader.ReadInt32();
                            break;

                        case (2 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.Varint:
                            Class = reader.ReadInt32();
                            break;

                        case (4 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                            // Interning lets rows with the same icon name share one string. Field
                            // 3 has no case and is skipped.
                            DKIcon = string.Intern(reader.ReadString());
                            break;

                        // Field 5 is packed: tag (5 << 3) | 2 = 42, then one length prefix, then
                        // varints read until ReachedLimit. An empty block adds nothing, and if the
                        // field is absent BPIDs becomes an empty array.
                        case (5 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    var _1 = reader.ReadInt32();

                                    cfgsBase1.Add(_1);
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

                BPIDs = cfgsBase1.ToArray();
            }
        }

        public string Name
        {
            get
            {
                if (mName == null)
                {
                    // For ID 12 the key is "TXT_BlueprintsType_Name_12". Only a non-null result
                    // stays cached in mName.
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_BlueprintsType_Name_{ID}"));
                }

                return mName;
            }
        }
    }
}
