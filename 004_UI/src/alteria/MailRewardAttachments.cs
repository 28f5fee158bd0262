/*
 * Holds a mail's list of reward items plus a reason string, and converts them to and from the
 * protobuf wire format. Items go out one per tag 10 as nested messages, and the reason goes out
 * under tag 18 when it is not empty. Decode and Reset both empty the list and set the reason back
 * to "".
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class MailRewardAttachments : GARBEZO.Google.Protobuf.IMessage
    {
       
        /// <summary>
        /// The list is created once and only cleared, because the setter is private.
        /// </summary>
        public List<EndowItemData> endowItemDatas { get; private set; } = new List<EndowItemData>();
        public string reason
        {
            get;
            set;
        } = "";
        
        public void Encode(CodedOutputStream writer)
        {
            // A null element still writes tag 10 with an empty nested message. On decode it comes
            // back as a new, empty EndowItemData, not as null.
            foreach (var element in endowItemDatas)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (element != null)
                {
                    element.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // An empty reason is left out. Decode sets reason to "" first, so it reads back as "",
            // never null.
            if (!string.IsNullOrEmpty(reason))
            {
                writer.WriteTag(18);
                writer.WriteString(reason);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            endowItemDatas.Clear();
            reason = "";
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    case 10:
                        {
                            EndowItemData ele = default;
                            // The element is added even when ReadMessageStart returns false, so
                            // the count of tag-10 fields always equals the list length after
                            // Decode.
                            ele = new EndowItemData();
                            if (reader.ReadMessageStart())
                            {
                                ele.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            endowItemDatas.Add(ele);
                            break;
                        }
                    case 18:
                        {
                            reason = reader.ReadString();
                            break;
                        }
                }
            }
        }

        public void Reset()
        {
            endowItemDatas.Clear();
            reason = "";
            
        }
    }
}
