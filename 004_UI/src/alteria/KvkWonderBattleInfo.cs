/*
 * Holds the state of a wonder battle as a protobuf-style message implementing IMonumentInfo. It
 * carries a scene mailbox, the owning union, the opening day and hour, a list of voting union ids,
 * battle times, a vote state and a nested WonderBattleInfo. Encode writes scalar and message
 * fields only when they differ from their Reset values, while the vote list is always written as
 * one packed block. Decode resets everything and then reads tags until ReadTag returns 0. The list
 * object is created once and is only cleared and refilled.
 */
namespace alteria
{
    public sealed class KvkWonderBattleInfo: IMonumentInfo, GARBEZO.Google.Protobuf.IMessage
    {
        public EntityMailBox sceneMailBox { get; set; }
        public long unionID { get; set; }
        public int openDay { get; set; }
        public int openHour { get; set; }
        public long battleStartTime { get; set; }
        public long battleEndTime { get; set; }
        public MonumentVoteState monumentState { get; set; }
        public WonderBattleInfo wonderBattleInfo { get; set; }

        /// <summary>
        /// The private setter means callers work with the contents of this one list; Reset clears
        /// it in place rather than replacing it.
        /// </summary>
        public System.Collections.Generic.List<long> voteUnionIDs { get; private set; } = new System.Collections.Generic.List<long>();

        /// <summary>
        /// Tags are the field number times eight plus the wire type. 10 is field 1
        /// length-delimited, and 16 to 32 are fields 2 to 4 as varints. 42 is field 5
        /// length-delimited, 48 to 64 are fields 6 to 8 as varints, and 74 is field 9
        /// length-delimited.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (sceneMailBox != null)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                sceneMailBox.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (unionID != 0L)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(unionID);
            }
            if (openDay != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(openDay);
            }
            if (openHour != 0)
            {
                writer.WriteTag(32u);
                writer.WriteInt32(openHour);
            }
            // Unlike every other field, the vote list is written even when empty, as tag 42 with
            // an empty block. Its ids follow one another as int64 values with no per-element tag,
            // which is the packed repeated form.
            writer.WriteTag(42u);
            writer.WriteMessageStart();
            foreach (var voteUnionID in voteUnionIDs)
            {
                writer.WriteInt64(voteUnionID);
            }
            writer.WriteMessageEnd();
            if (battleStartTime != 0L)
            {
                writer.WriteTag(48u);
                writer.WriteInt64(battleStartTime);
            }
            if (battleEndTime != 0L)
            {
                writer.WriteTag(56u);
                writer.WriteInt64(battleEndTime);
            }
            if (monumentState != MonumentVoteState.WaitVote)
            {
                writer.WriteTag(64u);
                writer.WriteEnum((int)monumentState);
            }
            if (wonderBattleInfo != null)
            {
                writer.WriteTag(74u);
                writer.WriteMessageStart();
                wonderBattleInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Reset also empties voteUnionIDs, which the tag-42 case below only ever appends to.
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 10:
                        // A new EntityMailBox is assigned whenever tag 10 arrives, even if
                        // ReadMessageStart returns false.
                        sceneMailBox = new EntityMailBox();
                        if (reader.ReadMessageStart())
                        {
                            sceneMailBox.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16:
                        unionID = reader.ReadInt64();
                        break;
                    case 24:
                        openDay = reader.ReadInt32();
                        break;
                    case 32:
                        openHour = reader.ReadInt32();
                        break;
                    case 42:
                        if (reader.ReadMessageStart())
                        {
                            // Ids are read until the block's limit is reached, so the block length
                            // decides the count; a block holding three ids adds three entries.
                            while (!reader.ReachedLimit)
                            {
                                // Values are appended, so if tag 42 occurs more than once in one
                                // stream, the blocks are joined in arrival order.
                                voteUnionIDs.Add(reader.ReadInt64());
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 48:
                        battleStartTime = reader.ReadInt64();
                        break;
                    case 56:
                        battleEndTime = reader.ReadInt64();
                        break;
                    case 64:
                        monumentState = (MonumentVoteState)reader.ReadEnum();
                        break;
                    case 74:
                        wonderBattleInfo = new WonderBattleInfo();
                        if (reader.ReadMessageStart())
                        {
                            wonderBattleInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            sceneMailBox = null;
            unionID = 0L;
            openDay = 0;
            openHour = 0;
            voteUnionIDs.Clear();
            battleStartTime = 0L;
            battleEndTime = 0L;
            monumentState = MonumentVoteState.WaitVote;
            wonderBattleInfo = null;
        }
    }
}
