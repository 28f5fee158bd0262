/*
 * Defines the request and ack for sending a rally off at once, optionally kicking members first.
 * The request carries a rally id, a player id and a list of member ids to kick, and the ack echoes
 * them with an error code. Encode writes the two ids only when nonzero and always writes the kick
 * list as one packed block of 64-bit varints, even if it is empty. Decode resets every field, then
 * reads tags until 0, appending each packed value and skipping unknown tags.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria {
    [ResponseType(nameof(RallyImmediatelyGoAck))]
    public sealed class RallyImmediatelyGoReq: IRequest
    {
        public long rallyID { get; set; }

        /// <summary>
        /// Filled through Add by callers; Decode and Reset clear this instance rather than
        /// replacing it.
        /// </summary>
        public List<long> kickMemberIDs { get; private set;} = new List<long>();

        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (this.rallyID != 0) {
			    // Tags 8 and 16 are fields 1 and 2 as varints; zero ids are omitted.
			    writer.WriteTag(8);
			    writer.WriteInt64(this.rallyID);
            }
            if (this.playerID != 0) {
			    writer.WriteTag(16);
			    writer.WriteInt64(this.playerID);
            }
		    {
			    // Tag 26 is field 3, length-delimited; with no ids to kick this writes the tag
			    // with an empty payload, which decodes back to an empty list.
			    writer.WriteTag(26);
			    writer.WriteMessageStart();
                var __v4 = this.kickMemberIDs;
                foreach(var _item in __v4) {
                    writer.WriteInt64(_item);
			    }
			    writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.rallyID = 0;
            this.playerID = 0;
            this.kickMemberIDs.Clear();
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

                        this.rallyID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {

                        this.playerID = reader.ReadInt64();
                        break;
                    }
                    case 26:
                    {
                        if(reader.ReadMessageStart())
                        {
						    // Reads 64-bit values until the block's limit, keeping duplicates and
						    // order as sent; several tag-26 blocks append to the same list.
						    while (!reader.ReachedLimit)
						    {
                                var v = reader.ReadInt64();

                                this.kickMemberIDs.Add(v);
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
            this.rallyID = 0;
            this.playerID = 0;
            this.kickMemberIDs.Clear();
        }
    }

    public sealed class RallyImmediatelyGoAck: IResponse
    {
        public int errCode { get; set; }

        public long rallyID { get; set; }

        public List<long> kickMemberIDs { get; private set;} = new List<long>();

        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (this.errCode != 0) {
			    // Field 1004 carries the error code and is written only when nonzero.
			    writer.WriteTag(8032);
			    writer.WriteInt32(this.errCode);
            }
            if (this.rallyID != 0) {
			    writer.WriteTag(8);
			    writer.WriteInt64(this.rallyID);
            }
            if (this.playerID != 0) {
			    writer.WriteTag(16);
			    writer.WriteInt64(this.playerID);
            }
		    {
			    // Uses the same packed layout and tag as the request, so the echoed kick list
			    // decodes the same way.
			    writer.WriteTag(26);
			    writer.WriteMessageStart();
                var __v6 = this.kickMemberIDs;
                foreach(var _item in __v6) {
                    writer.WriteInt64(_item);
			    }
			    writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.rallyID = 0;
            this.playerID = 0;
            this.kickMemberIDs.Clear();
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
                    case 8:
                    {

                        this.rallyID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {

                        this.playerID = reader.ReadInt64();
                        break;
                    }
                    case 26:
                    {
                        if(reader.ReadMessageStart())
                        {
						    while (!reader.ReachedLimit)
						    {
                                // Each value is appended as read; no de-duplication is done.
                                var v = reader.ReadInt64();

                                this.kickMemberIDs.Add(v);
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
            this.rallyID = 0;
            this.playerID = 0;
            this.kickMemberIDs.Clear();
        }
    }
}
