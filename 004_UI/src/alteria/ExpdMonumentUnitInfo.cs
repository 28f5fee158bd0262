/*
 * Carries one monument unit record as a protobuf-style message implementing IMonumentInfo. It
 * holds union ids, the opening day and hour, a vote state, battle and defend timestamps, a wonder
 * config id, a nested battle-field record and two flags. Encode writes only the fields that differ
 * from what Reset sets, in ascending field order. Decode clears the object through Reset and then
 * assigns each field as its tag arrives. Encode, Decode and Reset share one table of tags and
 * defaults, so a change to any field has to be made in all three.
 */
namespace alteria {
    public sealed class ExpdMonumentUnitInfo: IMonumentInfo, GARBEZO.Google.Protobuf.IMessage {
        public long unionID { get; set; }
        public int openDay { get; set; }
        public int openHour { get; set; }
        public MonumentVoteState monumentState { get; set; }
        public long battleStartTime { get; set; }
        public long battleEndTime { get; set; }
        public int wonderCfgID { get; set; }
        public ExpdBattleFieldInfo battleFieldInfo { get; set; }
        public bool inKvkWonderScene { get; set; }
        public long defendStarTime { get; set; }
        public bool battleFinished { get; set; }
        public long defendUnionID { get; set; }

        /// <summary>
        /// Tags are the field number times eight plus the wire type. 8 to 32 are fields 1 to 4 as
        /// varints, and 48 to 64 are fields 6 to 8. 74 is field 9 length-delimited, and 80 to 104
        /// are fields 10 to 13. Field 5 is never written.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (unionID != 0L)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(unionID);
            }
            if (openDay != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(openDay);
            }
            if (openHour != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(openHour);
            }
            // WaitVote is the value Reset uses, so that state is carried by omission and restored
            // through Reset on decode.
            if (monumentState != MonumentVoteState.WaitVote)
            {
                writer.WriteTag(32u);
                writer.WriteEnum((int)monumentState);
            }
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
            if (wonderCfgID != 0)
            {
                writer.WriteTag(64u);
                writer.WriteInt32(wonderCfgID);
            }
            if (battleFieldInfo != null)
            {
                // The nested record is framed by WriteMessageStart and WriteMessageEnd around its
                // own Encode; a null battleFieldInfo writes nothing at all.
                writer.WriteTag(74u);
                writer.WriteMessageStart();
                battleFieldInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            // Booleans are written only when true, so false travels as an absent field.
            if (inKvkWonderScene)
            {
                writer.WriteTag(80u);
                writer.WriteBool(inKvkWonderScene);
            }
            if (defendStarTime != 0L)
            {
                writer.WriteTag(88u);
                writer.WriteInt64(defendStarTime);
            }
            if (battleFinished)
            {
                writer.WriteTag(96u);
                writer.WriteBool(battleFinished);
            }
            if (defendUnionID != 0L)
            {
                writer.WriteTag(104u);
                writer.WriteInt64(defendUnionID);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Reset runs first so that any field missing from the stream ends at the value Encode
            // skips; for example, an absent battleFinished decodes as false.
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 8:
                        unionID = reader.ReadInt64();
                        break;
                    case 16:
                        openDay = reader.ReadInt32();
                        break;
                    case 24:
                        openHour = reader.ReadInt32();
                        break;
                    case 32:
                        // The raw number is cast to the enum without a range check, so a number
                        // outside MonumentVoteState's names is kept as is.
                        monumentState = (MonumentVoteState)reader.ReadEnum();
                        break;
                    case 48:
                        battleStartTime = reader.ReadInt64();
                        break;
                    case 56:
                        battleEndTime = reader.ReadInt64();
                        break;
                    case 64:
                        wonderCfgID = reader.ReadInt32();
                        break;
                    case 74:
                        // A new ExpdBattleFieldInfo is assigned whenever tag 74 arrives; if
                        // ReadMessageStart returns false, it keeps its default contents.
                        battleFieldInfo = new ExpdBattleFieldInfo();
                        if (reader.ReadMessageStart())
                        {
                            battleFieldInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 80:
                        inKvkWonderScene = reader.ReadBool();
                        break;
                    case 88:
                        defendStarTime = reader.ReadInt64();
                        break;
                    case 96:
                        battleFinished = reader.ReadBool();
                        break;
                    case 104:
                        defendUnionID = reader.ReadInt64();
                        break;
                    // Any other tag, including 40 for the unused field 5, is skipped so that
                    // reading continues.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            unionID = 0L;
            openDay = 0;
            openHour = 0;
            monumentState = MonumentVoteState.WaitVote;
            battleStartTime = 0L;
            battleEndTime = 0L;
            wonderCfgID = 0;
            battleFieldInfo = null;
            inKvkWonderScene = false;
            defendStarTime = 0L;
            battleFinished = false;
            defendUnionID = 0L;
        }
    }
}
