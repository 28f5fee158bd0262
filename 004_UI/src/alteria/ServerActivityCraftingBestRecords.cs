/*
 * Defines the wire messages for the crafting activity's best records: a request carrying only an
 * activityId, and a notice carrying an activityId and one nested record. The notice writes the
 * record as a length-delimited block under tag 18, whose contents come from the record's own
 * Encode. On reading, it hands that block to the record's Decode. As in the other messages, Decode
 * resets fields first and skips tags it does not match.
 */
namespace alteria
{
	/// <summary>
	/// 140_017
	/// 拉取所有玩家的排行榜最高记录
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType("PullServerActivityCraftingBestRecordsAck")]
	public sealed class PullServerActivityCraftingBestRecordsReq : GARBEZO.Google.Protobuf.IRequest
	{

		public long activityId { get; set; }




		/// <summary>
		/// A zero activityId writes nothing, which leaves the body empty.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 11 LongField activityId
			if (this.activityId != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.activityId = 0;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8: // 11 LongField activityId
					{
						this.activityId = reader.ReadInt64();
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
			this.activityId = 0;
		}
	}

    public sealed class UpdateServerActivityCraftingBestRecordNtf : GARBEZO.Google.Protobuf.IMessage
    {

        public long activityId { get; set; }
        /// <summary>
        /// Null means there is no record, and a null record is not written.
        /// </summary>
        public ServerActivityCraftingBestRecordItem record { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.activityId != (long)0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
            // 1013 MessageField record
            if (this.record != null)
            {
                // Tag 18 is field 2, length-delimited. The record's own Encode writes its fields
                // inside the wrapper.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.record != null)
                {
                    this.record.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.activityId = 0;
            this.record = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: // 11 LongField activityId
                        {
                            this.activityId = reader.ReadInt64();
                            break;
                        }
                    case 18: // 1013 MessageField record
                        {
                            // The record is created before the wrapper is checked, so after this
                            // tag record is non-null even if the wrapper does not open.
                            this.record = new ServerActivityCraftingBestRecordItem();
                            if (reader.ReadMessageStart())
                            {
                                this.record.Decode(reader);
                                // ReadMessageEnd closes the nested block so reading returns to the
                                // notice's own tags.
                                reader.ReadMessageEnd();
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
        }

        public void Reset()
        {
            this.activityId = 0;
            // Reset drops the record reference instead of resetting the record in place.
            this.record = null;
        }
    }
}
