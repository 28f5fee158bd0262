/*
 * Defines the message pair for creating a union rally war: the request carries the creator's
 * member entry, rally and target data, a target name, two timestamps, the isExpd flag and a list
 * of NPC members, and the ack carries only an error code. Each Encode writes only fields that
 * differ from their defaults, in protobuf wire form. Each Decode first resets every field, then
 * reads tags until the stream returns 0, skipping tags it does not know, so an omitted field reads
 * back as its default. Reset restores the same defaults so an instance can be reused.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria {
    /// <summary>
    /// Names CreateUnionRallyWarAck as the response type paired with this request.
    /// </summary>
    [ResponseType(nameof(CreateUnionRallyWarAck))]
    public sealed class CreateUnionRallyWarReq: IRequest
    {
        /// <summary>
        /// Defaults to "" rather than null, so Decode, Reset and the IsNullOrEmpty check in Encode
        /// agree that an empty name is never sent.
        /// </summary>
        public string targetName { get; set; } = "";

        public UnionWarRallyMember memberInfo { get; set; }

        public TroopRallyInfo rallyInfo { get; set; }

        public TargetInfoData targetInfo { get; set; }

        public long createTs { get; set; }

        public long readyEndTs { get; set; }

        public bool isExpd { get; set; }

        /// <summary>
        /// Created once and exposed with a private setter; Decode and Reset clear this same list in
        /// place, so a reference taken earlier sees the cleared contents.
        /// </summary>
        public List<UnionWarRallyMember> joinNpcMembersInfo { get; private set;} = new List<UnionWarRallyMember>();

        public void Encode(CodedOutputStream writer)
        {

            // Tag 10 is field 1 shifted left by 3 with wire type 2 (length-delimited); tags 18 and
            // 26 below are fields 2 and 3 of the same type. A null message is left out of the
            // output entirely.
            if (this.memberInfo != null) {
			    writer.WriteTag(10);
			    writer.WriteMessageStart();
                if(this.memberInfo != null) {
                    this.memberInfo.Encode(writer);
			    }
			    writer.WriteMessageEnd();
            }
            if (this.rallyInfo != null) {
			    writer.WriteTag(18);
			    writer.WriteMessageStart();
                if(this.rallyInfo != null) {
                    this.rallyInfo.Encode(writer);
			    }
			    writer.WriteMessageEnd();
            }
            if (this.targetInfo != null) {
			    writer.WriteTag(26);
			    writer.WriteMessageStart();
                if(this.targetInfo != null) {
                    this.targetInfo.Encode(writer);
			    }
			    writer.WriteMessageEnd();
            }
            // Tag 34 is field 4, length-delimited; an empty or null name is not written.
            if (!string.IsNullOrEmpty(this.targetName)) {
			    writer.WriteTag(34);
			    writer.WriteString(this.targetName);
            }
            // Tags 40, 48 and 56 are fields 5, 6 and 7 with varint wire type 0. A zero timestamp
            // or a false flag is skipped, so on decode it cannot be told apart from an absent
            // field.
            if (this.createTs != 0) {
			    writer.WriteTag(40);
			    writer.WriteInt64(this.createTs);
            }
            if (this.readyEndTs != 0) {
			    writer.WriteTag(48);
			    writer.WriteInt64(this.readyEndTs);
            }
            if (this.isExpd) {
			    writer.WriteTag(56);
			    writer.WriteBool(this.isExpd);
            }
            // Each entry gets its own tag 66 (field 8, length-delimited), in list order. A null
            // entry still writes an empty message, which decodes as a new member with default
            // values rather than null.
            var __v7 = this.joinNpcMembersInfo;
            foreach(var _item in __v7) {
                writer.WriteTag(66);
                writer.WriteMessageStart();
                if(_item != null) {
                    _item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Resetting first matters when an instance is decoded again: fields missing from the
            // new input would otherwise keep their old values.
            this.memberInfo = default;
            this.rallyInfo = default;
            this.targetInfo = default;
            this.targetName = "";
            this.createTs = 0;
            this.readyEndTs = 0;
            this.isExpd = false;
            this.joinNpcMembersInfo.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                    {
                        // Unknown tags are skipped, so input with extra fields still decodes.
                        reader.SkipLastField();
                        break;
                    }
                    case 10:
                    {
                        // The object is created before ReadMessageStart is checked, so the
                        // property is non-null even when no body is read. A second tag 10 replaces
                        // the earlier object instead of merging into it.
                        this.memberInfo = new UnionWarRallyMember();
                        if(reader.ReadMessageStart())
                        {
						    this.memberInfo.Decode(reader);
							reader.ReadMessageEnd(false);
                        }


                        break;
                    }
                    case 18:
                    {
                        this.rallyInfo = new TroopRallyInfo();
                        if(reader.ReadMessageStart())
                        {
						    this.rallyInfo.Decode(reader);
							reader.ReadMessageEnd(false);
                        }


                        break;
                    }
                    case 26:
                    {
                        this.targetInfo = new TargetInfoData();
                        if(reader.ReadMessageStart())
                        {
						    this.targetInfo.Decode(reader);
							reader.ReadMessageEnd(false);
                        }


                        break;
                    }
                    case 34:
                    {

                        this.targetName = reader.ReadString();
                        break;
                    }
                    case 40:
                    {

                        this.createTs = reader.ReadInt64();
                        break;
                    }
                    case 48:
                    {

                        this.readyEndTs = reader.ReadInt64();
                        break;
                    }
                    case 56:
                    {

                        this.isExpd = reader.ReadBool();
                        break;
                    }
                    case 66:
                    {
                        UnionWarRallyMember v;

                        // Each tag-66 occurrence appends one entry, so order and duplicates from
                        // the input are kept.
                        v = new UnionWarRallyMember();
                        if(reader.ReadMessageStart())
                        {
						    v.Decode(reader);
							reader.ReadMessageEnd(false);
                        }

                        this.joinNpcMembersInfo.Add(v);

                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.memberInfo = default;
            this.rallyInfo = default;
            this.targetInfo = default;
            this.targetName = "";
            this.createTs = 0;
            this.readyEndTs = 0;
            this.isExpd = false;
            this.joinNpcMembersInfo.Clear();
        }
    }

    public sealed class CreateUnionRallyWarAck: IResponse
    {
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (this.errCode != 0) {
			    // Tag 8032 is field 1004 (1004 × 8 = 8032) with varint wire type; a zero errCode
			    // is not written and reads back as 0.
			    writer.WriteTag(8032);
			    writer.WriteInt32(this.errCode);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                    case 8032:
                    {

                        this.errCode = reader.ReadInt32();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
        }
    }
}
