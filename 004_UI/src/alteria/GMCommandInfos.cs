/*
 * Serializes a string-to-string command table in the protobuf map layout, with each pair written
 * as its own nested entry under outer tag 10. Inside an entry the key sits under tag 10 and the
 * value under tag 18. Decode clears the table first and then rebuilds it entry by entry, so a
 * decoded instance holds only what the stream carried.
 */
using Bson;

namespace alteria
{
    /// <summary>
    /// GM命令信息
    /// </summary>
    public sealed class GMCommandInfos : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Entries are written in the dictionary's enumeration order, so byte output follows that
        /// order rather than any sorting by command name.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> cmdInfos { get; private set; } = new System.Collections.Generic.Dictionary<string, string>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            foreach (var kv in cmdInfos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // Empty strings are left out, as protobuf omits default values; Decode gives them
                // back as "" because kk2 and kvv2 start empty.
                if (kv.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(kv.Key);
                }
                if (kv.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(kv.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            cmdInfos.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            string kk2 = "", kvv2 = "";
                            uint tag2;
                            // Reads inner fields until ReadTag returns 0; unknown inner tags are
                            // skipped, so extra entry fields do not stop decoding.
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 10:
                                        kk2 = reader.ReadString();
                                        break;
                                    case 18:
                                        kvv2 = reader.ReadString();
                                        break;
                                    default:
                                        reader.SkipLastField(); break;
                                }
                            }
                            // Add throws if the stream repeats a command name, so a duplicate
                            // aborts decoding instead of overwriting the earlier value.
                            cmdInfos.Add(kk2, kvv2);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField(); break;
                }
            }
        }

        public void Reset()
        {
            cmdInfos.Clear();
        }
    }
}
