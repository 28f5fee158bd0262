/*
 * Reads one blueprint class row: an int ID (field 1), an interned icon string (field 3) and a list
 * of ints (field 4). The list is collected in a pooled list during the decode and copied to an
 * array at the end. Name is built on demand from ID through CfgHelper and cached.
 */
namespace GameCommon.Cfg
{
    public sealed class CBlueprintsClassCfg : ICfgProtoBase
    {
        private string mName;

        public int ID { get; }

        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKIcon { get; }

        public System.Collections.Generic.IReadOnlyList<int> IDs { get; }

        public CBlueprintsClassCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            DKIcon = "";
            ID = 0;

            DKIcon = "";
            // The pooled list is only borrowed for the using block, so IDs is made with ToArray as
            // its own copy before the block ends.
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

                        case (3 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
                            // string.Intern makes equal icon names across many rows share one
                            // string instance.
                            DKIcon = string.Intern(reader.ReadString());
                            break;

                        // Field 4 is a packed repeated int32: one length-delimited block of
                        // back-to-back varints. For example, the values 5, 7 and 9 arrive as a
                        // 3-byte block, and the loop reads until ReachedLimit is true. Field 2 has
                        // no case here and is skipped by the default branch.
                        case (4 << 3) | (int) GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited:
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

                IDs = cfgsBase1.ToArray();
            }
        }

        public string Name
        {
            get
            {
                if (mName == null)
                {
                    // The key is built from ID, so ID 3 looks up "TXT_BlueprintsClass_Name_3".
                    // Only a non-null result is cached; a null would be computed again on the next
                    // call.
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_BlueprintsClass_Name_{ID}"));
                }

                return mName;
            }
        }
    }
}
