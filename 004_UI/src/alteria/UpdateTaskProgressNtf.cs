/*
 * Carries one task progress update as six scalar fields, encoded in the proto3 manner. Encode
 * writes a field only when it differs from its default. Decode resets every field first, so a
 * field missing from the wire reads as zero or false. Each tag is the field number shifted left
 * three with wire type 0 (varint); for example, seasonNum is field 5, giving 5 << 3 = 40.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateTaskProgressNtf : GARBEZO.Google.Protobuf.IMessage
    {
        public int taskType { get; set; }

        public int parameter1 { get; set; }

        public int parameter2 { get; set; }

        /// <summary>
        /// score is the only 64-bit field, written as an Int64 varint under tag 32 (field 4).
        /// </summary>
        public long score { get; set; }

        public int seasonNum { get; set; }

        public bool isSet { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.taskType != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(this.taskType);
            }
            if (this.parameter1 != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(this.parameter1);
            }
            if (this.parameter2 != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(this.parameter2);
            }
            if (this.score != 0L)
            {
                writer.WriteTag(32u);
                writer.WriteInt64(this.score);
            }
            if (this.seasonNum != 0)
            {
                writer.WriteTag(40u);
                writer.WriteInt32(this.seasonNum);
            }
            // isSet is written only when true, so a false value and an absent field decode the
            // same.
            if (this.isSet)
            {
                writer.WriteTag(48u);
                writer.WriteBool(this.isSet);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // These defaults must match Reset; without them, a field missing from the new message
            // would keep its value from an earlier Decode.
            this.taskType = 0;
            this.parameter1 = 0;
            this.parameter2 = 0;
            this.score = 0L;
            this.seasonNum = 0;
            this.isSet = false;
            uint num;
            while ((num = reader.ReadTag()) != 0u)
            {
                // Tags up to 24 (fields 1 to 3) are checked in this branch and the rest in the
                // else branch. Any tag that matches nothing falls through to SkipLastField,
                // including a known field sent with another wire type, such as 10 for field 1.
                if (num <= 24u)
                {
                    if (num == 8u)
                    {
                        this.taskType = reader.ReadInt32();
                        continue;
                    }
                    if (num == 16u)
                    {
                        this.parameter1 = reader.ReadInt32();
                        continue;
                    }
                    if (num == 24u)
                    {
                        this.parameter2 = reader.ReadInt32();
                        continue;
                    }
                }
                else
                {
                    if (num == 32u)
                    {
                        this.score = reader.ReadInt64();
                        continue;
                    }
                    if (num == 40u)
                    {
                        this.seasonNum = reader.ReadInt32();
                        continue;
                    }
                    if (num == 48u)
                    {
                        this.isSet = reader.ReadBool();
                        continue;
                    }
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            this.taskType = 0;
            this.parameter1 = 0;
            this.parameter2 = 0;
            this.score = 0L;
            this.seasonNum = 0;
            this.isSet = false;
        }
    }
}
