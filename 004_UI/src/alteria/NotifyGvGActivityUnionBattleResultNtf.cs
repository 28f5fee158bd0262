/*
 * Serializes a battle-result notification carrying an activity ID, a battle ID and two
 * UnionBattleResult objects, one for each side. Each result is written inside its own
 * length-delimited field, and UnionBattleResult produces and reads its body. Decode starts every
 * member at zero or null, so a side that was not sent stays null.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class NotifyGvGActivityUnionBattleResultNtf : IMessage
    {
        public long activityID { get; set; }
        public UnionBattleResult leftUnionResult { get; set; }
        public UnionBattleResult rightUnionResult { get; set; }
        public long battleUniqueID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityID != default(long))
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityID);
            }
            // A null left side is left out of the stream entirely, and the receiver sees null for
            // it.
            if (this.leftUnionResult != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.leftUnionResult != null)
                {
                    this.leftUnionResult.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (this.rightUnionResult != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (this.rightUnionResult != null)
                {
                    this.rightUnionResult.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (this.battleUniqueID != default(long))
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.battleUniqueID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.activityID = 0;
            // Both sides start at null, so only the tags 18 and 26 actually present in the stream
            // create result objects.
            this.leftUnionResult = default(UnionBattleResult);
            this.rightUnionResult = default(UnionBattleResult);
            this.battleUniqueID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.activityID = reader.ReadInt64();
                        break;
                    case 18:
                        // The object is created before the frame is opened, so the member is
                        // non-null even when ReadMessageStart returns false. A second tag 18
                        // replaces the earlier object rather than merging into it.
                        leftUnionResult = new UnionBattleResult();
                        if (reader.ReadMessageStart())
                        {
                            this.leftUnionResult.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 26:
                        // The right-side result follows the same rules as tag 18, including
                        // replacement on a repeated tag.
                        this.rightUnionResult = new UnionBattleResult();
                        if (reader.ReadMessageStart())
                        {
                            this.rightUnionResult.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 32:
                        this.battleUniqueID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Restores the same state Decode starts from, with both sides back to null.
        /// </summary>
        public void Reset()
        {
            this.activityID = 0;
            this.leftUnionResult = default(UnionBattleResult);
            this.rightUnionResult = default(UnionBattleResult);
            this.battleUniqueID = 0;
        }
    }
}
