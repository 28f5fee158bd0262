/*
 * Converts a building's create and finish times, union ID and optional nested
 * BuildingUnionTrapInfo to and from the protobuf wire format. Encode omits zero numbers and a null
 * trap info. Decode resets all four fields before reading, and Reset uses the same defaults, so
 * those three places must change together when a field is added.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class BuildingUnitInfo : IMessage
    {
        public long createTime { get; set; }

        public long finishTime { get; set; }

        public long unionID { get; set; }

        public BuildingUnionTrapInfo unionTrapInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.createTime != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.createTime);
            }

            if (this.finishTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.finishTime);
            }

            if (this.unionID != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.unionID);
            }

            // Tag 34 is field 4 with wire type 2. The trap info's own tags 8 and 16 are written
            // inside the nested block, so they don't clash with this message's fields 1 and 2.
            if (this.unionTrapInfo != null)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (this.unionTrapInfo != null) { this.unionTrapInfo.Encode(writer); }
                writer.WriteMessageEnd();
            }

        }

        public void Decode(CodedInputStream reader)
        {
            this.createTime = 0L;
            this.finishTime = 0L;
            this.unionID = 0L;
            this.unionTrapInfo = null;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.createTime = reader.ReadInt64();
                            break;
                        }
                    case 16:
                        {
                            this.finishTime = reader.ReadInt64();
                            break;
                        }
                    case 24:
                        {
                            this.unionID = reader.ReadInt64();
                            break;
                        }
                    case 34:
                        {
                            // A new BuildingUnionTrapInfo is assigned before ReadMessageStart is
                            // checked, so even when it returns false, unionTrapInfo ends up
                            // non-null with zero fields. A second tag 34 replaces the first rather
                            // than merging.
                            this.unionTrapInfo = new BuildingUnionTrapInfo();
                            if (reader.ReadMessageStart()) { this.unionTrapInfo.Decode(reader); reader.ReadMessageEnd(false); }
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
            this.createTime = 0L;
            this.finishTime = 0L;
            this.unionID = 0L;
            this.unionTrapInfo = null;

        }
    }
}
