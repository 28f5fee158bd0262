/*
 * Request holding one nested ArenaPlayer; the ResponseType attribute pairs it with
 * ArenaChallengeAck. Encode writes the player as field 2 (tag 18 = 2 × 8 + 2) only when it is
 * non-null. Decode clears it, rebuilds it from any tag 18, and skips every other tag.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("ArenaChallengeAck")]
    public sealed class ArenaChallengeReq : IRequest
    {
        public ArenaPlayer player { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (player != null)
            {
                writer.WriteTag(18); writer.WriteMessageStart();
                if (player != null) { player.Encode(writer); }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            player = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 18:
                    {
                        // Even when ReadMessageStart returns false, player ends up as a new empty
                        // ArenaPlayer, not null.
                        player = new ArenaPlayer();
                        if (reader.ReadMessageStart())
                        {
                            player.Decode(reader);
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
            player = null;
        }
    }
}
