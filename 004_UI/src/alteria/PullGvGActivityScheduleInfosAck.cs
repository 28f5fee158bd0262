/*
 * Serializes a schedule response holding an error code, an activity ID, a packed list of matched
 * union IDs and a list of GvGScheduleBattleResultInfo entries. The union IDs go out as one
 * length-delimited run, while each schedule entry gets its own field-2 frame that its class
 * encodes. Decode clears both lists and appends items in stream order, so list order matches the
 * sender's.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class PullGvGActivityScheduleInfosAck : IResponse
    {
        public int errCode { get; set; }
        public List<long> matchUnionIDs { get; private set; } = new List<long>();
        public List<GvGScheduleBattleResultInfo> scheduleBattleInfos { get; private set; } = new List<GvGScheduleBattleResultInfo>();
        public long activityID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            // Tag 10 is field 1 with the length-delimited wire type. It is written even when the
            // list is empty, giving an empty run that decodes to no IDs.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var item in this.matchUnionIDs)
            {
                writer.WriteInt64(item);
            }

            writer.WriteMessageEnd();
            foreach (var item in this.scheduleBattleInfos)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null entry is written as an empty frame and comes back as a new empty object,
                // not null.
                if (item != null)
                {
                    item.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (this.activityID != default(long))
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.activityID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.matchUnionIDs.Clear();
            this.scheduleBattleInfos.Clear();
            this.activityID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            // IDs are read back to back until the nested limit is reached.
                            while (!reader.ReachedLimit)
                            {
                                long value = reader.ReadInt64();
                                this.matchUnionIDs.Add(value);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 18:
                    {
                        GvGScheduleBattleResultInfo value = default(GvGScheduleBattleResultInfo);
                        // The object is appended even if ReadMessageStart returns false, so every
                        // tag-18 field adds exactly one entry.
                        value = new GvGScheduleBattleResultInfo();
                        if (reader.ReadMessageStart())
                        {
                            value.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        this.scheduleBattleInfos.Add(value);
                        break;
                    }
                    case 24:
                        // Tag 24 is field 3 with the varint wire type, written last by Encode but
                        // accepted in any position here.
                        this.activityID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            this.errCode = 0;
            this.matchUnionIDs.Clear();
            this.scheduleBattleInfos.Clear();
            this.activityID = 0;
        }

    }
}
