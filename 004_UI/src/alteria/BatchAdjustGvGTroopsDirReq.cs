/*
 * Serializes a request holding an activity ID, a list of troop IDs, a GvGDir value and union and
 * player IDs to and from a protobuf tagged stream. Encode writes each scalar only when it differs
 * from its type default. It packs the troop IDs into one length-delimited field. Decode first puts
 * every member back to its starting value and then fills members from whatever tags arrive, in any
 * order. Reset leaves the object in that same starting state, so one instance can be reused.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    [ResponseType("BatchAdjustGvGTroopsDirAck")]
    public sealed class BatchAdjustGvGTroopsDirReq : IRequest
    {
        public long activityID { get; set; }
        /// <summary>
        /// The setter is private, so callers fill the existing list instead of replacing it; Decode
        /// and Reset clear it in place.
        /// </summary>
        public List<long> troopIds { get; private set; } = new List<long>();
        public GvGDir dir { get; set; }
        public long unionID { get; set; }
        public long playerID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.activityID != default(long))
            {
                // Tag 8 is field 1 with the varint wire type ((1 << 3) | 0). The later scalar tags
                // 24, 32 and 40 follow the same rule for fields 3, 4 and 5.
                writer.WriteTag(8);
                writer.WriteInt64(this.activityID);
            }
            // Tag 18 is field 2 with the length-delimited wire type. It is written even when
            // troopIds is empty, which produces an empty run that Decode reads back as zero IDs.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var item in this.troopIds)
            {
                writer.WriteInt64(item);
            }

            writer.WriteMessageEnd();
            if (this.dir != default(GvGDir))
            {
                writer.WriteTag(24);
                writer.WriteEnum((int)this.dir);
            }
            if (this.unionID != default(long))
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.unionID);
            }
            if (this.playerID != default(long))
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.playerID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.activityID = 0;
            this.troopIds.Clear();
            // Decode and Reset both start the direction at Left, so a stream without tag 24 leaves
            // it at Left.
            this.dir = GvGDir.Left;
            this.unionID = 0;
            this.playerID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.activityID = reader.ReadInt64();
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Values are read back to back until the nested limit is reached, so
                            // the IDs come back in the order Encode wrote them.
                            while (!reader.ReachedLimit)
                            {
                                long value = reader.ReadInt64();
                                this.troopIds.Add(value);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 24:
                        // The int is cast without checking that it names a defined GvGDir member,
                        // so any number sent is stored as is.
                        this.dir = (GvGDir)reader.ReadEnum();
                        break;
                    case 32:
                        this.unionID = reader.ReadInt64();
                        break;
                    case 40:
                        this.playerID = reader.ReadInt64();
                        break;
                    default:
                        // An unrecognised tag has its value passed over, so the reader stays
                        // aligned on the next tag instead of misreading that value as one of the
                        // known fields.
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            this.activityID = 0;
            this.troopIds.Clear();
            this.dir = GvGDir.Left;
            this.unionID = 0;
            this.playerID = 0;
        }
    }
}
