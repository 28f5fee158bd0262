/*
 * Holds monument battle details attached to a notice: an end time, a configuration id and a nested
 * EntityMailBox. It converts them to and from the protobuf wire format. Encode writes the two
 * varints (tags 8 and 16) when they are nonzero, and the mailbox (tag 26) when it is not null.
 * Decode and Reset clear all three members first.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class MarqueeMonumentExtraInfo : GARBEZO.Google.Protobuf.IMessage
    {
       
        public long battleEndTime
        {
            get;
            set;
        }
        public int wonderCfgId
        {
            get;
            set;
        }
        public EntityMailBox mailbox
        {
            get;
            set;
        }
        
        public void Encode(CodedOutputStream writer)
        {
            if (battleEndTime != default)
            {
                writer.WriteTag(8);
                writer.WriteInt64(battleEndTime);
            }
            if (wonderCfgId != default)
            {
                writer.WriteTag(16);
                writer.WriteInt32(wonderCfgId);
            }
            // A non-null mailbox is written even if it is empty. Decode then produces a non-null
            // mailbox, so null and "present but empty" survive the round trip as different values.
            if (mailbox != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (mailbox != null)
                {
                    mailbox.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Unknown tags are skipped, so a stream with extra fields still decodes the three known
        /// ones.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            battleEndTime = default;
            wonderCfgId = default;
            mailbox = null;
            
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
                    case 8:
                        {
                            battleEndTime = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            wonderCfgId = reader.ReadInt32();
                            break;
                        }
                    case 26:
                        {
                            // The mailbox is created before checking ReadMessageStart. If that
                            // returns false, it stays an empty EntityMailBox, not null.
                            mailbox = new EntityMailBox();
                            if (reader.ReadMessageStart())
                            {
                                mailbox.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                }
            }
        }

        public void Reset()
        {
            battleEndTime = default;
            wonderCfgId = default;
            mailbox = null;
            
        }
    }
}
