/*
 * Holds three announcement messages in wire form. OfflineAnnouncementNtf carries a list of ids
 * packed into one length-delimited field. PullAnnouncementsReq has no fields and names
 * PullAnnouncementsAck as its response through ResponseType. PullAnnouncementsAck returns an error
 * code and a map from id to text, writing each map entry as a small nested record. Every Decode
 * empties the fields before reading, so an instance can be reused.
 */
using System;
using System.Collections.Generic;
using Framework;
using GARBEZO.Google.Protobuf;


// Auto Generated C# Code.
namespace alteria
{
    public sealed class OfflineAnnouncementNtf: IMessage
    {
        public List< long > arkIDs { get; private set; } = new List< long >();

        public void Encode(CodedOutputStream writer)
        {
            // The packed field is written even when arkIDs is empty, which gives a tag and an
            // empty record rather than nothing.
            writer.WriteTag(10u);
            writer.WriteMessageStart();
            foreach (var key_0 in arkIDs)
            {
                writer.WriteInt64(key_0);
            }
            writer.WriteMessageEnd();
        }

        public void Decode(CodedInputStream reader)
        {
            arkIDs.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 10u:
                    {
                        // This break leaves only the switch, and the outer loop goes on with the
                        // next tag.
                        if (!reader.ReadMessageStart()) break;
                        
                        // A packed record holds plain varints with no tags, so values are read
                        // until ReachedLimit is true. For example, ids 5 and 7 arrive as two
                        // values in one record, and both are appended.
                        while (!reader.ReachedLimit)
                        {
                            System.Int64 key_0 = 0L;
                            
                            key_0 =  reader.ReadInt64();
                            arkIDs.Add(key_0);
                        }
                        
                        reader.ReadMessageEnd();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            arkIDs.Clear();
        }

    }

    [ResponseType("PullAnnouncementsAck")]
    public sealed class PullAnnouncementsReq: IRequest
    {
        /// <summary>
        /// With no fields, an encoded request is empty.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
        }

        public void Decode(CodedInputStream reader)
        {
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    // Every tag is unknown here and is skipped.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
        }

    }

    public sealed class PullAnnouncementsAck: IResponse
    {
        public int errCode { get; set; }

        public Dictionary< long, string > announcements { get; private set; } = new Dictionary< long, string >();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                // 8032 is (1004 << 3) | 0, field 1004 as a varint; a zero error code is not
                // written.
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            foreach (var item_announcements in announcements)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                
                // Key 0 and an empty text are left out of the entry, and decoding gives them back
                // as 0 and "" from the defaults.
                if (item_announcements.Key != 0L)
                {
                    writer.WriteTag(8u);
                    
                    writer.WriteInt64(item_announcements.Key);
                }
                if (item_announcements.Value !="")
                {
                    writer.WriteTag(18u);
                    writer.WriteString(item_announcements.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            announcements.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032u:
                    {
                        errCode =  reader.ReadInt32();
                        break;
                    }
                    case 10u:
                    {
                        if (!reader.ReadMessageStart()) break;
                        
                        System.Int64 key_announcements = 0L;
                        System.String value_announcements = "";
                        uint itemTag;
                        // Each entry's fields are read in any order until ReadTag returns 0. The
                        // inner 8 and 18 are the entry's field 1 (id) and field 2 (text).
                        while((itemTag = reader.ReadTag()) != 0)
                        {
                            switch (itemTag)
                            {
                                case 8u:
                                {
                                    key_announcements =  reader.ReadInt64();
                                    break;
                                }
                                case 18u:
                                {
                                    value_announcements =  reader.ReadString();
                                    break;
                                }
                                default:
                                {
                                    reader.SkipLastField();
                                    break;
                                }
                            }
                        }
                        // Dictionary.Add throws when the id is already present, so two entries
                        // with one id end the decode with an exception.
                        announcements.Add(key_announcements, value_announcements);
                        
                        reader.ReadMessageEnd();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            announcements.Clear();
        }

    }
}
