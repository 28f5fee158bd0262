/*
 * Notification that carries announcements as a map from 64-bit ID to text, encoded the protobuf
 * map way. Each entry is its own field-1 block (tag 10) holding the key as field 1 (varint) and
 * the value as field 2 (string, tag 18). Decode clears the dictionary and then builds one entry
 * per block, defaulting a key missing from a block to zero and a missing value to an empty string.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 推送公告信息
    /// </summary>
	public sealed class DeployAnnouncementNtf: IMessage
	{
        /// <summary>
        /// k:公告ID v:公告内容(已经转码)
        /// </summary>
		public System.Collections.Generic.Dictionary<long, string> announcements
		{
			get;
			private set;
		}= new System.Collections.Generic.Dictionary<long, string>();

        public void Encode(CodedOutputStream writer)
        {
            // One tag-10 block is written per entry; an empty dictionary writes nothing.
            foreach(var item in announcements)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(item.Key != 0L)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(item.Key);
                }
                if(item.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(item.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            announcements.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                case 10:
                {
                    // When ReadMessageStart returns false, the entry is dropped and nothing is
                    // added.
                    if(reader.ReadMessageStart())
                    {
                        var key = 0L;
                        var value = "";
                        uint tag2;
                        while((tag2 = reader.ReadTag()) != 0u)
                        {
                            switch (tag2)
                            {
                            case 8:
                                key = reader.ReadInt64();
                                break;
                            case 18:
                                value = reader.ReadString();
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }
                        // Dictionary.Add throws if the key is already present. Two entries with
                        // the same ID, or two entries that both lack a key, therefore stop the
                        // decode before ReadMessageEnd runs.
                        announcements.Add(key, value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            announcements.Clear();
        }
    }
}
