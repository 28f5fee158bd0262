/*
 * Reply message with an error code, an activity id, two integer lists of sub ids and a list of
 * EndowItemData rewards, in protobuf wire format. Each integer list is packed into one
 * length-delimited block, while every reward gets its own nested block. The lists are created once
 * and only cleared, never replaced, by Decode and Reset, so a reference a caller holds sees the
 * new contents.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ReceiveAllBattlePassActivityRewardAck : IResponse
    {
        /// <summary>
        /// The private setter keeps the list instance fixed; callers can fill or read it but cannot
        /// swap it.
        /// </summary>
        public List<System.Int32> subIds
        {
            get;
            private set;
        } = new List<System.Int32>();

        public List<System.Int32> battlePassSubIds
        {
            get;
            private set;
        } = new List<System.Int32>();

        public List<EndowItemData> rewards
        {
            get;
            private set;
        } = new List<EndowItemData>();

        public System.Int32 errCode { get; set; }

        public System.Int64 activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
            // Tag 18 is field 2, length-delimited; unlike the scalar fields this block is written
            // even when subIds is empty, so an empty list still goes out as an empty block.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var r1 in subIds)
            {
                writer.WriteInt32(r1);
            }
            writer.WriteMessageEnd();
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach (var r3 in battlePassSubIds)
            {
                writer.WriteInt32(r3);
            }
            writer.WriteMessageEnd();
            // Rewards are not packed: each element writes tag 34 (field 4, length-delimited)
            // followed by its own block.
            foreach (var r5 in rewards)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                // A null reward still produces an empty block, which Decode turns into a new
                // default EndowItemData rather than null.
                if (r5 != null)
                {
                    r5.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Lists are cleared rather than replaced and scalars zeroed, so decoding into the same
            // instance again does not mix old entries with new ones.
            errCode = 0;
            activityId = 0L;
            subIds.Clear();
            battlePassSubIds.Clear();
            rewards.Clear();
            uint tag;
            while (0u != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        activityId = reader.ReadInt64();
                        break;
                    case 18:
                        // Integers are read in packed form: the loop pulls varints until the
                        // block's limit is reached, so a block holding three values adds three
                        // entries.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var r = reader.ReadInt32();
                                subIds.Add(r);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var r = reader.ReadInt32();
                                battlePassSubIds.Add(r);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    // A new EndowItemData is added for every tag 34, even when ReadMessageStart
                    // returns false and nothing is decoded into it.
                    case 34:
                        {
                            EndowItemData r = null;
                            r = new EndowItemData();
                            if (reader.ReadMessageStart())
                            {
                                r.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            rewards.Add(r);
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
            activityId = 0L;
            subIds.Clear();
            battlePassSubIds.Clear();
            rewards.Clear();
        }
    }
}
