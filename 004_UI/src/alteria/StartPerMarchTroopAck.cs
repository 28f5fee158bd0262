/*
 * Defines a single acknowledgement carrying errCode as field 1004, troopId as field 1 and a nested
 * MoveSnapshotData as field 3. The snapshot's own Encode and Decode handle its contents between
 * the WriteMessageStart/WriteMessageEnd and ReadMessageStart/ReadMessageEnd calls.
 */
namespace alteria
{
    public sealed class StartPerMarchTroopAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public long troopId { get; set; }

        public global::alteria.MoveSnapshotData snapshot { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != (int) 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }

            if (this.troopId != (long) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.troopId);
            }

            // snapshot is written only when non-null; the tag 26 below is (3 << 3) | 2, a
            // length-delimited field 3.
            if (this.snapshot != null)
            {
                writer.WriteTag(26u);
                writer.WriteMessageStart();
                if (this.snapshot != null)
                {
                    this.snapshot.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.troopId = 0L;
            // Starting from null lets a reply without tag 26 be told apart from one with an empty
            // snapshot, which decodes to a new MoveSnapshotData.
            this.snapshot = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.troopId = reader.ReadInt64();
                        break;
                    }

                    case 26:
                    {
                        // A second tag 26 replaces the earlier object, and the object exists even
                        // if ReadMessageStart returns false.
                        this.snapshot = new global::alteria.MoveSnapshotData();
                        if (reader.ReadMessageStart())
                        {
                            ((global::alteria.MoveSnapshotData) this.snapshot).Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }

                    default:
                    {
                        // Field 1004 is tested inside default rather than given its own case.
                        if (tag == 8032)
                        {
                            this.errCode = reader.ReadInt32();
                            break;
                        }
                        else
                        {
                            reader.SkipLastField();
                            break;
                        }
                    }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.troopId = 0L;
            this.snapshot = null;
        }
    }
}
