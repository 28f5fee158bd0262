/*
 * Defines a request with unionID, minClassCfgID and serverID, and an acknowledgement that returns
 * those values plus the integers maxNum and activityNum, a nested MemberSetting, the string
 * unionShowName and a members map from long keys to UnionPlayer messages. The map is carried as
 * protobuf map entries: each pair becomes a tag-18 nested message holding the key as field 1 and
 * the value as field 2, which Decode unpacks in an inner tag loop before adding the pair to the
 * dictionary. As in the other messages, default-valued scalars are omitted, Decode resets every
 * field first, and unknown tags are skipped at both levels.
 */
namespace alteria
{
    [global::GARBEZO.Google.Protobuf.ResponseType("PullUnionMembersAck")]
    public sealed class PullUnionMembersReq : global::GARBEZO.Google.Protobuf.IRequest
    {
        public long unionID { get; set; }

        public int minClassCfgID { get; set; }

        public int serverID { get; set; }

        /// <summary>
        /// Fields are written as 1 to 3 in order; unionID 42 and serverID 9 with minClassCfgID 0
        /// give tag 8, 42, tag 24, 9.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.unionID != (long) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.unionID);
            }

            if (this.minClassCfgID != (int) 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(this.minClassCfgID);
            }

            if (this.serverID != (int) 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(this.serverID);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.unionID = 0L;
            this.minClassCfgID = 0;
            this.serverID = 0;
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
                        this.minClassCfgID = reader.ReadInt32();
                        break;
                    }

                    case 24:
                    {
                        this.serverID = reader.ReadInt32();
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
            this.minClassCfgID = 0;
            this.serverID = 0;
        }
    }

    public sealed class PullUnionMembersAck : global::GARBEZO.Google.Protobuf.IResponse
    {
        public int errCode { get; set; }

        public long unionID { get; set; }

        public int maxNum { get; set; }

        public int minClassCfgID { get; set; }

        public global::alteria.MemberSetting memberSetting { get; set; }

        public int activityNum { get; set; }

        public int serverID { get; set; }

        /// <summary>
        /// The private setter keeps one dictionary instance per object, and Decode and Reset empty
        /// it with Clear rather than swapping it.
        /// </summary>
        public System.Collections.Generic.Dictionary<long, global::alteria.UnionPlayer> members { get; private set; } =
            new System.Collections.Generic.Dictionary<long, global::alteria.UnionPlayer>();

        public string unionShowName { get; set; } = "";

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != (int) 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(this.errCode);
            }

            if (this.unionID != (long) 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(this.unionID);
            }

            {
                // Entries are written in the dictionary's enumeration order; Decode rebuilds a
                // dictionary keyed by field 1, so that order is not kept.
                foreach (var element in this.members)
                {
                    // 18 is (2 << 3) | 2: each map entry is a length-delimited field 2 of the
                    // acknowledgement.
                    writer.WriteTag(18u);
                    writer.WriteMessageStart();
                    // Inside the entry, a key of 0 is omitted like any default scalar; Decode
                    // restores it because element_key starts at 0.
                    if (element.Key != (long) 0)
                    {
                        writer.WriteTag(8u);
                        writer.WriteInt64(element.Key);
                    }

                    // A null value is left out of the entry, so the pair (5, null) travels as just
                    // the key and decodes back to key 5 with a null value.
                    if (element.Value != null)
                    {
                        // Here tag 18 is field 2 of the entry message, not of the acknowledgement;
                        // the reader's inner loop gives it that meaning.
                        writer.WriteTag(18u);
                        writer.WriteMessageStart();
                        if (element.Value != null)
                        {
                            element.Value.Encode(writer);
                        }

                        writer.WriteMessageEnd();
                    }

                    writer.WriteMessageEnd();
                }
            }
            // maxNum is field 3 and follows the map because fields are written by number, except
            // errCode, which goes first.
            if (this.maxNum != (int) 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(this.maxNum);
            }

            if (this.minClassCfgID != (int) 0)
            {
                writer.WriteTag(32u);
                writer.WriteInt32(this.minClassCfgID);
            }

            if (this.memberSetting != null)
            {
                // 42 is (5 << 3) | 2, a length-delimited nested message.
                writer.WriteTag(42u);
                writer.WriteMessageStart();
                if (this.memberSetting != null)
                {
                    this.memberSetting.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (false == string.IsNullOrEmpty(this.unionShowName))
            {
                // 50 is (6 << 3) | 2; the string is skipped when null or empty.
                writer.WriteTag(50u);
                writer.WriteString(this.unionShowName);
            }

            if (this.activityNum != (int) 0)
            {
                writer.WriteTag(56u);
                // 56 is (7 << 3) | 0.
                writer.WriteInt32(this.activityNum);
            }

            if (this.serverID != (int) 0)
            {
                writer.WriteTag(64u);
                writer.WriteInt32(this.serverID);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.unionID = 0L;
            this.members.Clear();
            this.maxNum = 0;
            this.minClassCfgID = 0;
            this.memberSetting = null;
            this.unionShowName = "";
            this.activityNum = 0;
            this.serverID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                    {
                        this.errCode = reader.ReadInt32();
                        break;
                    }

                    case 8:
                    {
                        this.unionID = reader.ReadInt64();
                        break;
                    }

                    case 18:
                    {
                        // When ReadMessageStart returns false, no entry is added, unlike the
                        // single nested field memberSetting below, which is still created.
                        if (reader.ReadMessageStart())
                        {
                            // Key and value start at 0 and null, so an entry missing either field
                            // still yields a pair with those defaults.
                            global::System.Int64 element_key = 0L;
                            global::alteria.UnionPlayer element_value = null;
                            uint __element_tag;
                            // This inner loop reads the entry's own tags until ReadTag returns 0,
                            // and then control returns to the outer loop.
                            while ((__element_tag = reader.ReadTag()) != 0)
                            {
                                switch (__element_tag)
                                {
                                    case 8:
                                    {
                                        element_key = reader.ReadInt64();
                                        break;
                                    }

                                    case 18:
                                    {
                                        // If the value field appears twice in one entry, the
                                        // second UnionPlayer replaces the first.
                                        element_value = new global::alteria.UnionPlayer();
                                        if (reader.ReadMessageStart())
                                        {
                                            ((global::alteria.UnionPlayer) element_value).Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    }

                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }

                            // Dictionary.Add throws ArgumentException when a key is already
                            // present, so two entries with the same key stop the decode instead of
                            // one overwriting the other.
                            this.members.Add(element_key, element_value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }

                    case 24:
                    {
                        this.maxNum = reader.ReadInt32();
                        break;
                    }

                    case 32:
                    {
                        this.minClassCfgID = reader.ReadInt32();
                        break;
                    }

                    case 42:
                    {
                        // memberSetting is created before ReadMessageStart is checked, so it is
                        // non-null after any tag 42 even when no body is decoded.
                        this.memberSetting = new global::alteria.MemberSetting();
                        if (reader.ReadMessageStart())
                        {
                            ((global::alteria.MemberSetting) this.memberSetting).Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }

                    case 50:
                    {
                        this.unionShowName = reader.ReadString();
                        break;
                    }

                    case 56:
                    {
                        this.activityNum = reader.ReadInt32();
                        break;
                    }

                    case 64:
                    {
                        this.serverID = reader.ReadInt32();
                        break;
                    }

                    default:
                    {
                        // Unknown top-level tags are skipped here, while unknown tags inside a map
                        // entry are skipped by the inner default.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reset clears the same nine fields that Decode resets, restoring an instance that encodes
        /// to no bytes.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.unionID = 0L;
            this.members.Clear();
            this.maxNum = 0;
            this.minClassCfgID = 0;
            this.memberSetting = null;
            this.unionShowName = "";
            this.activityNum = 0;
            this.serverID = 0;
        }
    }
}
