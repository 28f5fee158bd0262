/*
 * Carries two lists of 64-bit player ids in one notification: invading hunter players and
 * defending hunter players. Each list is written as a single block of int64 values under its own
 * tag, 10 for invaders and 18 for defenders, even when the list is empty. Decode clears both lists
 * before appending the values it reads from each block, and Reset empties both lists for reuse.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 狩猎侵入防守玩家
    /// </summary>
    public sealed class UpdateHunterInvadePlayerIdsNtf : IMessage
    {
        
        /// <summary>
        /// 侵入玩家
        /// </summary>

        public List<long> invadeHunterPlayerIds { get; } = new List<long>();
        /// <summary>
        /// 防守玩家
        /// </summary>

        public List<long> defendHunterPlayerIds { get; } = new List<long>();

        public void Encode(CodedOutputStream writer)
        {
            // Both blocks are always written, so an empty list sends only its tag and an empty
            // block, which decodes back to an empty list.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (long item in invadeHunterPlayerIds)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (long item in defendHunterPlayerIds)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
        }
        public void Decode(CodedInputStream reader)
        {
            invadeHunterPlayerIds.Clear();
            defendHunterPlayerIds.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // ReadMessageStart bounds the reader to the block, and
                                // ReachedLimit ends the loop. For example, a tag 10 block holding
                                // 11 and 12 appends 11 and then 12. A second tag 10 block appends
                                // to the same list.
                                while (!reader.ReachedLimit)
                                {
                                    long value = reader.ReadInt64();
                                    invadeHunterPlayerIds.Add(value);
                                }
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    long value = reader.ReadInt64();
                                    defendHunterPlayerIds.Add(value);
                                }
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    default:
                        // Unknown tags are skipped, so the two lists are filled only from tags 10
                        // and 18.
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            invadeHunterPlayerIds.Clear();
            defendHunterPlayerIds.Clear();
        }
    }
}
