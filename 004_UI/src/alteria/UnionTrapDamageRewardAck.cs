/*
 * Carries the reply to a damage-reward claim: an error code, a player ID and a list of reward IDs,
 * converted to and from a protobuf-style stream. The reward list is one packed field that is
 * written even when it is empty. Decode clears it in place, because the setter is private and the
 * same list instance is kept.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria
{
    public sealed class UnionTrapDamageRewardAck : IResponse, IMessage
    {
        public int errCode
        {
            get;set;
        }
        public long playerID
        {
            get;set;
        }
        /// <summary>
        /// The private setter and the initializer keep this list non-null. Callers add to it, and
        /// Decode and Reset clear it.
        /// </summary>
        public List<int> rewardIDs
        {
            get;private set;
        } = new List<int>();
        public void Encode(CodedOutputStream writer)
        {
            if(errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if(playerID != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            // Tag 18 is field 2, length-delimited. The IDs are packed with no tag per item. An
            // empty list still produces the tag and an empty bracket.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            {
                foreach (int it in rewardIDs)
                {
                    writer.WriteInt32(it);
                }
            }
            writer.WriteMessageEnd();
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            playerID = 0L;
            // The list is cleared so that decoding into a reused object replaces the old rewards
            // instead of appending to them.
            rewardIDs.Clear();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch(tag)
                {
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8:
                    {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    case 18:
                    {
                        // If ReadMessageStart returns false, nothing is added for this tag.
                        if(reader.ReadMessageStart())
                        {
                            // Values are read until the reader reports that the section's limit is
                            // reached. For example, rewards 3, 3 and 8 come back as three entries
                            // in that order, duplicates included.
                            while (!reader.ReachedLimit)
                            {
                                int it;
                                it = reader.ReadInt32();
                                rewardIDs.Add(it);
                            }
                            reader.ReadMessageEnd(false);
                        }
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
            playerID = 0L;
            rewardIDs.Clear();
        }
    }
}
