/*
 * Carries a reply made of an error code, a troop ID and a list of rally members, and converts it
 * to and from a tagged binary stream. Encode skips zero scalars and writes each member as a nested
 * message. Decode resets everything first and then fills fields by tag in whatever order they
 * arrive, so a field missing from the stream stays at zero or empty.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Reply to GetRallyTroopInfosReq: the members of one rally troop.
    /// </summary>
    public sealed class GetRallyTroopInfosAck : IResponse
    {
        public int errCode { get; set; }
        public long troopID { get; set; }
        public List<UnionWarRallyMember> members { get; private set; } = new List<UnionWarRallyMember>();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                // 8032 is field 1004 with the varint wire type (1004 × 8 + 0 = 8032). It is
                // written before troopID, which Decode's tag switch tolerates.
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (troopID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(troopID);
            }
            foreach (var it in members)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null member still gets start and end markers, so it comes back from Decode as
                // a default UnionWarRallyMember, not as null.
                it?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        troopID = reader.ReadInt64();
                        break;
                    case 18:
                    {
                        var item = new UnionWarRallyMember();
                        if (reader.ReadMessageStart())
                        {
                            item.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        // The item is added even when ReadMessageStart returns false, leaving a
                        // member with its default values in the list.
                        members.Add(item);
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
            troopID = 0;
            members.Clear();
        }
    }
}
