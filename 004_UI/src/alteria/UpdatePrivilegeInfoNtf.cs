/*
 * A notification carrying a map from int ids to PrivilegeInfo objects. Every pair becomes its own
 * length-delimited entry under tag 10, with the int key as entry field 1 and the PrivilegeInfo as
 * nested entry field 2. Decode clears the map and rebuilds it entry by entry, and Reset clears it
 * the same way.
 */
using System.Collections.Generic;
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdatePrivilegeInfoNtf : IMessage
    {
        public Dictionary<int, PrivilegeInfo> privilegeIds { get; private set; } = new Dictionary<int, PrivilegeInfo>();
        public void Encode(CodedOutputStream writer)
        {
            foreach(var it in privilegeIds)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A zero key or null value is left out of the entry. Decode starts each entry at
                // key 0 and value null, so both come back unchanged.
                if (it.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(it.Key);
                }
                if(it.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if(it.Value != null)
                    {
                        it.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 privilegeIds.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if(reader.ReadMessageStart())
                        {
                            int privilegeIds_key = 0;
                            PrivilegeInfo privilegeIds_value = null;
                            uint tag_2;
                            while ((tag_2 = reader.ReadTag()) != 0)
                            {
                                switch(tag_2)
                                {
                                    case 8: privilegeIds_key = reader.ReadInt32(); break;
                                    case 18:
                                        // A new PrivilegeInfo is created before ReadMessageStart
                                        // is checked, so the entry gets a default object even when
                                        // that call returns false.
                                        privilegeIds_value = new PrivilegeInfo();
                                        if(reader.ReadMessageStart())
                                        {
                                            privilegeIds_value.Decode(reader);
                                            reader.ReadMessageEnd();
                                        }
                                    break;
                                    default: reader.SkipLastField(); break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException when two entries carry the
                            // same key, e.g. two entries with key 3.
                            privilegeIds.Add(privilegeIds_key, privilegeIds_value);
                            reader.ReadMessageEnd();
                        }
                    break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 privilegeIds.Clear();
        }
    }
}
