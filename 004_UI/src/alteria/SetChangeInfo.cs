/*
 * Holds a string-keyed map of SetChangeItem values and converts it to and from the protobuf wire
 * format. Each pair is written as a nested map entry under tag 10, with the key as field 1 and the
 * value as field 2. Decode rebuilds the dictionary one entry at a time. Reset empties it.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class SetChangeInfo : GARBEZO.Google.Protobuf.IMessage
    {
       
        /// <summary>
        /// The dictionary is created once and only cleared, because the setter is private.
        /// </summary>
        public Dictionary<string, SetChangeItem> changeInfo { get; private set; } = new Dictionary<string, SetChangeItem>();
        
        /// <summary>
        /// Entries go out in dictionary enumeration order, one tag-10 field each. An empty
        /// dictionary encodes to no bytes.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            foreach (KeyValuePair<string, SetChangeItem> kvp in changeInfo)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // An empty key is left out of the entry. Decode starts each key at "", so it
                // round-trips.
                if (kvp.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(kvp.Key);
                }
                // A null value writes no field 2, and Decode then stores null for that key.
                if (kvp.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (kvp.Value != null)
                    {
                        kvp.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Clearing first keeps entries from an earlier Decode from mixing with this one.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            changeInfo.Clear();
            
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
                            // If ReadMessageStart returns false, the entry is skipped entirely and
                            // nothing is added.
                            if (reader.ReadMessageStart())
                            {
                                // Key and value are reset for each entry, so a field missing from
                                // one entry does not inherit a value from the entry before it.
                                string changeInfo_DicKey = "";
                                SetChangeItem changeInfo_DicValue = default;
                                uint tag1;
                                while ((tag1 = reader.ReadTag()) != 0)
                                {
                                    switch (tag1)
                                    {
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                        case 10:
                                            {
                                                changeInfo_DicKey = reader.ReadString();
                                                break;
                                            }
                                        case 18:
                                            {
                                                changeInfo_DicValue = new SetChangeItem();
                                                if (reader.ReadMessageStart())
                                                {
                                                    changeInfo_DicValue.Decode(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                                break;
                                            }
                                    }
                                }
                                // Dictionary.Add throws an ArgumentException if the same key
                                // appears in two entries of one stream. A repeated key is not
                                // overwritten.
                                changeInfo.Add(changeInfo_DicKey, changeInfo_DicValue);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                }
            }
        }

        public void Reset()
        {
            changeInfo.Clear();
            
        }
    }
}
