/*
 * Reply holding an error code plus a ReplayFightInfo and an ArenaPlayer. Each nested object is
 * written only when non-null, framed by WriteMessageStart and WriteMessageEnd around its own
 * Encode call. Decode clears all fields, builds a fresh object for tag 10 or tag 18, and hands the
 * reader to that object's Decode.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class GetArenaFightInfoAck : IResponse
    {
        public int errCode { get; set; }
        public ReplayFightInfo fightInfo { get; set; }
        public ArenaPlayer player { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032); writer.WriteInt32(errCode);
            }
            if (fightInfo != null)
            {
                // Tag 10 is field 1 and tag 18 is field 2, both with wire type 2 for embedded
                // messages.
                writer.WriteTag(10); writer.WriteMessageStart();
                if (fightInfo != null) { fightInfo.Encode(writer); }
                writer.WriteMessageEnd();
            }
            if (player != null)
            {
                writer.WriteTag(18); writer.WriteMessageStart();
                if (player != null) { player.Encode(writer); }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            fightInfo = null;
            player = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 10:
                    {
                        // A new ReplayFightInfo is assigned before ReadMessageStart is checked, so
                        // a false result still leaves fightInfo non-null but empty. The nested
                        // Decode reads until ReadTag returns 0, and then ReadMessageEnd(false)
                        // closes the embedded message.
                        fightInfo = new ReplayFightInfo();
                        if (reader.ReadMessageStart())
                        {
                            fightInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 18:
                    {
                        player = new ArenaPlayer();
                        if (reader.ReadMessageStart())
                        {
                            player.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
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
            errCode = 0;
            fightInfo = null;
            player = null;
        }
    }
}
