/*
 * Serializes a deployment response made of an error code, a sign flag, a list of GvGTroopInfo, an
 * activity ID, and a flagship level and direction. Each troop gets its own field-2 frame, and
 * GvGTroopInfo encodes its contents. Scalars go out only when they differ from their default.
 * Decode resets every member and then appends one troop per field-2 occurrence, in stream order.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;

namespace alteria
{
    public sealed class PullGvGActivityDeployInfoAck : IResponse
    {
        public int errCode { get; set; }
        public bool isSign { get; set; }
        public List<GvGTroopInfo> troopInfos { get; private set; } = new List<GvGTroopInfo>();
        public long activityID { get; set; }
        public int flagshipLevel { get; set; }
        public GvGDir flagshipDir { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != default(int))
            {
                // 8032 is field 1004 with the varint wire type, kept apart from the low field
                // numbers used by the rest of the message.
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.isSign != default(bool))
            {
                writer.WriteTag(8);
                writer.WriteBool(this.isSign);
            }
            // Each troop repeats tag 18 instead of being packed, so list order is kept on the
            // wire.
            foreach (var item in this.troopInfos)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null entry is still written, as an empty frame. Decode turns it into a fresh
                // empty GvGTroopInfo, so nulls do not survive a round trip.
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
            if (this.flagshipLevel != default(int))
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.flagshipLevel);
            }
            if (this.flagshipDir != default(GvGDir))
            {
                writer.WriteTag(40);
                writer.WriteEnum((int)this.flagshipDir);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.isSign = false;
            this.troopInfos.Clear();
            this.activityID = 0;
            this.flagshipLevel = 0;
            // The flagship direction starts at Left, as in Reset.
            this.flagshipDir = GvGDir.Left;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.isSign = reader.ReadBool();
                        break;
                    case 18:
                        GvGTroopInfo value = default(GvGTroopInfo);
                        // The object is added even when ReadMessageStart returns false, so the
                        // list count always equals the number of tag-18 fields seen.
                        value = new GvGTroopInfo();
                        if (reader.ReadMessageStart())
                        {
                            value.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        this.troopInfos.Add(value);
                        break;
                    case 24:
                        this.activityID = reader.ReadInt64();
                        break;
                    case 32:
                        this.flagshipLevel = reader.ReadInt32();
                        break;
                    case 40:
                        // The int is cast to GvGDir without a range check.
                        this.flagshipDir = (GvGDir)reader.ReadEnum();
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
            this.isSign = false;
            this.troopInfos.Clear();
            this.activityID = 0;
            this.flagshipLevel = 0;
            this.flagshipDir = GvGDir.Left;
        }

    }
}
