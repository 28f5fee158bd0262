/*
 * Serializes an activity record holding a claim timestamp, two reward flags and a list of nested
 * HeroSkillRecord messages to and from a protobuf-style tag stream. Encode writes a scalar only
 * when it differs from its default, and writes one tag-34 nested message per list item. Decode
 * first resets all four members and then fills them from whichever tags arrive, so absent fields
 * come back as defaults and a round trip keeps the values. Reset clears the same state without
 * reading.
 */
using System;
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace alteria
{
    public sealed class ActivityHeroSkillSellData : GARBEZO.Google.Protobuf.IMessage
    {
        public Int64 claimTime {get; set;}
        public Boolean isFinishHeroSkillReward {get; set;}
        public Boolean isClaimedHeroSkillReward {get; set;}
        [BsonSerializationTargets(SerializationTargets.Runtime)]
        public List<HeroSkillRecord> heroSkillRecords {get; private set;} = new List<HeroSkillRecord>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Tag 8 is field 1 with varint wire type (1 << 3 | 0); a claimTime of 0 writes nothing
            // and decodes back to 0.
            if (claimTime != default(Int64))
            {
                writer.WriteTag(8);
                writer.WriteInt64(claimTime);
            }

            if (isFinishHeroSkillReward != default(Boolean))
            {
                writer.WriteTag(16);
                writer.WriteBool(isFinishHeroSkillReward);
            }

            if (isClaimedHeroSkillReward != default(Boolean))
            {
                writer.WriteTag(24);
                writer.WriteBool(isClaimedHeroSkillReward);
            }

            // Tag 34 is field 4, length-delimited (4 << 3 | 2). A null item still gets its tag and
            // an empty nested message, so Decode turns it into a default HeroSkillRecord, not
            // null.
            foreach (var item in heroSkillRecords)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();

                if (item != null)
                {
                    item.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.claimTime = default(Int64);
            this.isFinishHeroSkillReward = default(Boolean);
            this.isClaimedHeroSkillReward = default(Boolean);
            this.heroSkillRecords.Clear();
            uint tagNum;
            while ((tagNum = reader.ReadTag()) != 0)
            {
                switch (tagNum)
                {
                    case 8: //claimTime
                        this.claimTime = reader.ReadInt64();
                        break;
                    case 16: //isFinishHeroSkillReward
                        this.isFinishHeroSkillReward = reader.ReadBool();
                        break;
                    case 24: //isClaimedHeroSkillReward
                        this.isClaimedHeroSkillReward = reader.ReadBool();
                        break;
                    case 34: //heroSkillRecords
                        HeroSkillRecord item = null;
                        item = new HeroSkillRecord();
                        // The record is added even when ReadMessageStart returns false, leaving a
                        // freshly constructed item in the list.
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd();
                        }

                        this.heroSkillRecords.Add(item);
                        break;
                    default:
                        // Tags this class does not know are skipped over rather than failing the
                        // decode.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.claimTime = 0;
            this.isFinishHeroSkillReward = default(Boolean);
            this.isClaimedHeroSkillReward = default(Boolean);
            this.heroSkillRecords.Clear();
        }
    }
}
