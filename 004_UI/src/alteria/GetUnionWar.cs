/*
 * Defines the query for a player's union war state and its reply. The request sends only a player
 * id, and the ack returns an error code, a list of rallies, an auto-rally start time and a list of
 * auto-rally target types. Encode omits default scalars, writes each rally as its own
 * length-delimited entry and writes the target types as one packed block. Decode resets all fields
 * and lists, then reads tags until 0, appending to lists as entries arrive and skipping unknown
 * tags.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria {
    [ResponseType(nameof(GetUnionWarAck))]
    public sealed class GetUnionWarReq: IRequest
    {
        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (this.playerID != 0) {
			    writer.WriteTag(8);
			    writer.WriteInt64(this.playerID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.playerID = 0;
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
                    case 8:
                    {

                        this.playerID = reader.ReadInt64();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.playerID = 0;
        }
    }

    public sealed class GetUnionWarAck: IResponse
    {
        public int errCode { get; set; }

        /// <summary>
        /// Both lists have private setters and are cleared in place by Decode and Reset, never
        /// replaced.
        /// </summary>
        public List<UnionWarRally> rallyList { get; private set;} = new List<UnionWarRally>();

        public long autoRallyStartTime { get; set; }

        public List<AutoRallyTargetType> targetTypes { get; private set;} = new List<AutoRallyTargetType>();

        public void Encode(CodedOutputStream writer)
        {

            if (this.errCode != 0) {
			    writer.WriteTag(8032);
			    writer.WriteInt32(this.errCode);
            }
            var __v1 = this.rallyList;
            foreach(var _item in __v1) {
                // Each rally is written under its own tag 10 (field 1, length-delimited); a null
                // rally still produces an empty message, which decodes as a new default rally.
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(_item != null) {
                    _item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.autoRallyStartTime != 0) {
			    writer.WriteTag(16);
			    writer.WriteInt64(this.autoRallyStartTime);
            }
		    {
			    // The target types are written as a single packed block under tag 26 (field 3),
			    // even when the list is empty; an empty list gives a block with no payload, which
			    // decodes to no entries.
			    writer.WriteTag(26);
			    writer.WriteMessageStart();
                var __v4 = this.targetTypes;
                foreach(var _item in __v4) {
                    // Each enum goes out as its integer value.
                    writer.WriteEnum((int) _item);
			    }
			    writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.rallyList.Clear();
            this.autoRallyStartTime = 0;
            this.targetTypes.Clear();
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
                    case 10:
                    {
                        UnionWarRally v;

                        // The rally is created and added even when ReadMessageStart returns false,
                        // in which case it keeps its default values.
                        v = new UnionWarRally();
                        if(reader.ReadMessageStart())
                        {
						    v.Decode(reader);
							reader.ReadMessageEnd(false);
                        }

                        this.rallyList.Add(v);

                        break;
                    }
                    case 16:
                    {

                        this.autoRallyStartTime = reader.ReadInt64();
                        break;
                    }
                    case 26:
                    {
                        if(reader.ReadMessageStart())
                        {
						    // Reads enum values until the block's length limit is reached. The
						    // cast does no range check, so numbers with no named member are kept
						    // as they are. Several tag-26 blocks all append to the same list.
						    while (!reader.ReachedLimit)
						    {
                                var v = (AutoRallyTargetType)reader.ReadEnum();
                                this.targetTypes.Add(v);
						    }
						    reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.rallyList.Clear();
            this.autoRallyStartTime = 0;
            this.targetTypes.Clear();
        }
    }
}
