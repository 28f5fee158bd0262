/*
 * Holds the text of a scrolling notice, two lists of format arguments and an optional nested
 * extra-info message, and converts them to and from the protobuf wire format. Encode writes the
 * strings and lists first and the nested message last. Decode clears everything and appends list
 * items in the order their tags arrive. Reset matches Decode's cleared state.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class MarqueeDetailInfo : GARBEZO.Google.Protobuf.IMessage
    {
       
        public string title { get; set; } = "";
        public string content { get; set; } = "";
        /// <summary>
        /// Both lists are created once and only cleared, because the setters are private.
        /// </summary>
        public List<string> titleArgs { get; private set; } = new List<string>();
        public List<string> contentArgs { get; private set; } = new List<string>();
        public MarqueeExtraInfo extraInfo
        {
            get;
            set;
        }
        
        public void Encode(CodedOutputStream writer)
        {
            // title and content are omitted when empty. Decode sets them to "" first, so an
            // omitted value reads back as "".
            if (!string.IsNullOrEmpty(title))
            {
                writer.WriteTag(10);
                writer.WriteString(title);
            }
            if (!string.IsNullOrEmpty(content))
            {
                writer.WriteTag(18);
                writer.WriteString(content);
            }
            // Each argument gets its own tag (26 for titleArgs, 34 for contentArgs), and empty
            // strings are written here too. Writing ["a", "", "b"] produces three tag-26 fields,
            // and Decode rebuilds the same three items in order.
            foreach (string element in titleArgs)
            {
                writer.WriteTag(26);
                writer.WriteString(element);
            }
            foreach (string element in contentArgs)
            {
                writer.WriteTag(34);
                writer.WriteString(element);
            }
            if (extraInfo != null)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (extraInfo != null)
                {
                    extraInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Repeated argument fields are appended rather than replaced, so order on the wire becomes
        /// list order.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            title = "";
            content = "";
            titleArgs.Clear();
            contentArgs.Clear();
            extraInfo = null;
            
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
                            title = reader.ReadString();
                            break;
                        }
                    case 18:
                        {
                            content = reader.ReadString();
                            break;
                        }
                    case 26:
                        {
                            string ele = reader.ReadString();
                            titleArgs.Add(ele);
                            break;
                        }
                    case 34:
                        {
                            string ele = reader.ReadString();
                            contentArgs.Add(ele);
                            break;
                        }
                    case 42:
                        {
                            // If the nested message start cannot be read, extraInfo is left as a
                            // new, empty MarqueeExtraInfo rather than null.
                            extraInfo = new MarqueeExtraInfo();
                            if (reader.ReadMessageStart())
                            {
                                extraInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                }
            }
        }

        public void Reset()
        {
            title = "";
            content = "";
            titleArgs.Clear();
            contentArgs.Clear();
            extraInfo = null;
            
        }
    }
}
