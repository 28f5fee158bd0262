/*
 * Defines the request and ack for changing auto-rally settings. The request carries a list of
 * target types, an enable flag and a player id; the ack echoes those three fields and adds an
 * error code and an auto-rally start time. Both Encode methods always write the target types as
 * one packed block, even when it is empty, and write the scalars only when they are nonzero or
 * true. Decode resets everything, then reads tags until 0, appending packed values to the list and
 * skipping unknown tags.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria {
    [ResponseType(nameof(RallyAutoUpdateAck))]
    public sealed class RallyAutoUpdateReq: IRequest
    {
        /// <summary>
        /// Private setter: the list is filled by callers through Add and cleared in place by Decode
        /// and Reset.
        /// </summary>
        public List<AutoRallyTargetType> targetTypes { get; private set;} = new List<AutoRallyTargetType>();

        public bool enable { get; set; }

        public long playerID { get; set; }

        public void Encode(CodedOutputStream writer)
        {

		    {
			    // Tag 10 is field 1, length-delimited; the block is written even for an empty
			    // list, so the receiver sees the field with no entries.
			    writer.WriteTag(10);
			    writer.WriteMessageStart();
                var __v1 = this.targetTypes;
                foreach(var _item in __v1) {
                    writer.WriteEnum((int) _item);
			    }
			    writer.WriteMessageEnd();
            }
            if (this.enable) {
			    // Tag 16 (field 2) is written only when enable is true, so false and absent read
			    // the same.
			    writer.WriteTag(16);
			    writer.WriteBool(this.enable);
            }
            if (this.playerID != 0) {
			    writer.WriteTag(24);
			    writer.WriteInt64(this.playerID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.targetTypes.Clear();
            this.enable = false;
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
                    case 10:
                    {
                        // Values are read until the block's limit is reached and appended in wire
                        // order; the enum cast keeps numbers with no named member unchanged.
                        if(reader.ReadMessageStart())
                        {
						    while (!reader.ReachedLimit)
						    {
                                var v = (AutoRallyTargetType)reader.ReadEnum();
                                this.targetTypes.Add(v);
						    }
						    reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 16:
                    {

                        this.enable = reader.ReadBool();
                        break;
                    }
                    case 24:
                    {

                        this.playerID = reader.ReadInt64();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.targetTypes.Clear();
            this.enable = false;
            this.playerID = 0;
        }
    }

    public sealed class RallyAutoUpdateAck: IResponse
    {
        /// <summary>
        /// Field 1004 (tag 8032), written only when nonzero.
        /// </summary>
        public int errCode { get; set; }

        /// <summary>
        /// Uses the same field numbers as the request (1 to 3), so both sides share one layout for
        /// the echoed settings.
        /// </summary>
        public List<AutoRallyTargetType> targetTypes { get; private set;} = new List<AutoRallyTargetType>();

        public bool enable { get; set; }

        public long playerID { get; set; }

        public long autoRallyStartTime { get; set; }

        public void Encode(CodedOutputStream writer)
        {

            if (this.errCode != 0) {
			    writer.WriteTag(8032);
			    writer.WriteInt32(this.errCode);
            }
		    {
			    writer.WriteTag(10);
			    writer.WriteMessageStart();
                var __v2 = this.targetTypes;
                foreach(var _item in __v2) {
                    writer.WriteEnum((int) _item);
			    }
			    writer.WriteMessageEnd();
            }
            if (this.enable) {
			    writer.WriteTag(16);
			    writer.WriteBool(this.enable);
            }
            if (this.playerID != 0) {
			    writer.WriteTag(24);
			    writer.WriteInt64(this.playerID);
            }
            if (this.autoRallyStartTime != 0) {
			    // Tag 32 is field 4 as a varint; a zero start time is not sent and decodes as 0.
			    writer.WriteTag(32);
			    writer.WriteInt64(this.autoRallyStartTime);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.targetTypes.Clear();
            this.enable = false;
            this.playerID = 0;
            this.autoRallyStartTime = 0;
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
                        if(reader.ReadMessageStart())
                        {
						    while (!reader.ReachedLimit)
						    {
                                // Repeated tag-10 blocks all append, so the list ends up holding
                                // the values of every block in order.
                                var v = (AutoRallyTargetType)reader.ReadEnum();
                                this.targetTypes.Add(v);
						    }
						    reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 16:
                    {

                        this.enable = reader.ReadBool();
                        break;
                    }
                    case 24:
                    {

                        this.playerID = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {

                        this.autoRallyStartTime = reader.ReadInt64();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.targetTypes.Clear();
            this.enable = false;
            this.playerID = 0;
            this.autoRallyStartTime = 0;
        }
    }
}
