/*
 * Defines three messages: JoinUnionChatGroupNtf carries one unionID, JoinUnionReq carries twelve
 * fields including two enums, two bools and a string, and JoinUnionAck returns errCode, unionID
 * and isApply. Each Encode writes non-default fields by ascending field number, except that
 * errCode (field 1004) comes first in the acknowledgement. Each Decode resets to the same defaults
 * as Reset before reading tags until ReadTag returns 0, and unknown tags are skipped.
 */
namespace alteria
{
    public sealed class JoinUnionChatGroupNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public long unionID { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unionID != (long) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.unionID);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // unionID is cleared first so an absent field 1 decodes as 0.
            this.unionID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.unionID = reader.ReadInt64();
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
            this.unionID = 0L;
        }
    }

    [global::GARBEZO.Google.Protobuf.ResponseType("JoinUnionAck")]
    public sealed class JoinUnionReq : global::GARBEZO.Google.Protobuf.IRequest
    {
        public long unionID { get; set; }

        public long playerID { get; set; }

        public int serverID { get; set; }

        public long cityID { get; set; }

        public long power { get; set; }

        public global::alteria.SeaAreaFlag seaArea { get; set; }

        public bool isPayInvite { get; set; }

        public bool isSystem { get; set; }

        public global::alteria.BIJoinType bIJoinType { get; set; }

        public long fromUnionId { get; set; }

        public long fromUnionPower { get; set; }

        /// <summary>
        /// Initialised to an empty string rather than null; Encode treats null and empty alike and
        /// omits both, and Decode and Reset restore the empty string.
        /// </summary>
        public string playerName { get; set; } = "";

        /// <summary>
        /// Fields are emitted in field-number order 1 to 12, which is why playerName (field 7) is
        /// written between seaArea and isPayInvite even though it is declared last.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unionID != (long) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.unionID);
            }

            if (this.playerID != (long) 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt64(this.playerID);
            }

            if (this.serverID != (int) 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(this.serverID);
            }

            if (this.cityID != (long) 0)
            {
                writer.WriteTag(32u);
                writer.WriteInt64(this.cityID);
            }

            if (this.power != (long) 0)
            {
                writer.WriteTag(40u);
                writer.WriteInt64(this.power);
            }

            // The enum is compared through its integer value, so whichever SeaAreaFlag member has
            // value 0 is omitted.
            if ((int) this.seaArea != 0)
            {
                // 48 is (6 << 3) | 0; enums use varint wire type and are written as their int
                // value.
                writer.WriteTag(48u);
                writer.WriteEnum((int) this.seaArea);
            }

            if (false == string.IsNullOrEmpty(this.playerName))
            {
                // 58 is (7 << 3) | 2, where wire type 2 marks a length-delimited value, as
                // protobuf uses for strings.
                writer.WriteTag(58u);
                writer.WriteString(this.playerName);
            }

            // Only true is written and false is left out; for example, isPayInvite true produces
            // tag 64 followed by 1.
            if (this.isPayInvite != false)
            {
                writer.WriteTag(64u);
                writer.WriteBool(this.isPayInvite);
            }

            if (this.isSystem != false)
            {
                writer.WriteTag(72u);
                writer.WriteBool(this.isSystem);
            }

            // bIJoinType is omitted when its integer value is 0; tag 80 is (10 << 3) | 0.
            if ((int) this.bIJoinType != 0)
            {
                writer.WriteTag(80u);
                writer.WriteEnum((int) this.bIJoinType);
            }

            if (this.fromUnionId != (long) 0)
            {
                writer.WriteTag(88u);
                writer.WriteInt64(this.fromUnionId);
            }

            if (this.fromUnionPower != (long) 0)
            {
                // 96 is (12 << 3) | 0, the last field of the request.
                writer.WriteTag(96u);
                writer.WriteInt64(this.fromUnionPower);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.unionID = 0L;
            this.playerID = 0L;
            this.serverID = 0;
            this.cityID = 0L;
            this.power = 0L;
            // Enum defaults are assigned by member name here, SeaAreaFlag.None and
            // BIJoinType.Create, and Reset uses the same pair.
            this.seaArea = global::alteria.SeaAreaFlag.None;
            this.playerName = "";
            this.isPayInvite = false;
            this.isSystem = false;
            this.bIJoinType = global::alteria.BIJoinType.Create;
            this.fromUnionId = 0L;
            this.fromUnionPower = 0L;
            uint tag;
            // Each iteration reads one tag and dispatches on it; the loop ends when ReadTag
            // returns 0, which the protobuf reader yields when no further field is available.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.unionID = reader.ReadInt64();
                        break;
                    }

                    case 16:
                    {
                        this.playerID = reader.ReadInt64();
                        break;
                    }

                    case 24:
                    {
                        // serverID is the only 32-bit integer in the request; the other numeric
                        // ids use ReadInt64.
                        this.serverID = reader.ReadInt32();
                        break;
                    }

                    case 32:
                    {
                        this.cityID = reader.ReadInt64();
                        break;
                    }

                    case 40:
                    {
                        this.power = reader.ReadInt64();
                        break;
                    }

                    case 48:
                    {
                        // ReadEnum returns an int that is cast without a range check, so a value
                        // with no named member still ends up in the property.
                        this.seaArea = (global::alteria.SeaAreaFlag) reader.ReadEnum();
                        break;
                    }

                    case 58:
                    {
                        // If a string field arrives several times, only the last one read is kept.
                        this.playerName = reader.ReadString();
                        break;
                    }

                    case 64:
                    {
                        this.isPayInvite = reader.ReadBool();
                        break;
                    }

                    case 72:
                    {
                        this.isSystem = reader.ReadBool();
                        break;
                    }

                    case 80:
                    {
                        this.bIJoinType = (global::alteria.BIJoinType) reader.ReadEnum();
                        break;
                    }

                    case 88:
                    {
                        this.fromUnionId = reader.ReadInt64();
                        break;
                    }

                    case 96:
                    {
                        this.fromUnionPower = reader.ReadInt64();
                        break;
                    }

                    default:
                    {
                        // Any tag not handled by cases 8 through 96 is skipped through
                        // SkipLastField, and the other fields keep what was read.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.unionID = 0L;
            this.playerID = 0L;
            this.serverID = 0;
            this.cityID = 0L;
            this.power = 0L;
            this.seaArea = global::alteria.SeaAreaFlag.None;
            this.playerName = "";
            this.isPayInvite = false;
            this.isSystem = false;
            this.bIJoinType = global::alteria.BIJoinType.Create;
            this.fromUnionId = 0L;
            this.fromUnionPower = 0L;
        }
    }

    public sealed class JoinUnionAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public long unionID { get; set; }

        public bool isApply { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != (int) 0)
            {
                // 8032 is (1004 << 3) | 0; the error code is written before the result fields.
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }

            if (this.unionID != (long) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.unionID);
            }

            if (this.isApply != false)
            {
                // 16 is (2 << 3) | 0: isApply travels as field 2 and only when true.
                writer.WriteTag(16u);
                writer.WriteBool(this.isApply);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.unionID = 0L;
            this.isApply = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.unionID = reader.ReadInt64();
                        break;
                    }

                    case 16:
                    {
                        this.isApply = reader.ReadBool();
                        break;
                    }

                    default:
                    {
                        // The error code is recognised inside default; any other unknown tag falls
                        // through to SkipLastField.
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

        /// <summary>
        /// Reset brings all three fields to the same values Decode starts from.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.unionID = 0L;
            this.isApply = false;
        }
    }
}
