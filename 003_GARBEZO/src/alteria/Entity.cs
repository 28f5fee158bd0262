/*
 * Protobuf wire encoding for two mailbox messages holding an entity id and a server id, the second
 * also holding a scene id. Both follow one pattern. Encode writes only non-zero fields. Decode
 * zeroes all fields, reads tags until ReadTag returns 0 and skips unknown tags. Reset zeroes the
 * fields without decoding.
 */
namespace alteria
{
    using GARBEZO.Google.Protobuf;

    public sealed class EntityMailBox: IMessage
	{
		public long id
		{
			get; set;
		}
		public int serverId
		{
			get; set;
		}

		public void Encode(CodedOutputStream writer)
        {
            if (this.id != default(long))
            {
                // Tag 8 is field 1 as a varint for id, and 16 is field 2 as a varint for serverId.
                // WriteInt64 and WriteInt32 write plain varints, so a negative value takes 10
                // bytes.
                writer.WriteTag(8);
                writer.WriteInt64(this.id);
            }
            if (this.serverId != default(int))
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.serverId);
            }
        }

		public void Decode(CodedInputStream reader)
        {
            this.id = 0L;
            this.serverId = 0;
            uint tag;
            #pragma warning disable CS0675
            while ((tag = reader.ReadTag()) != default(uint))
            {
                switch (tag)
                {
                    case 8:
                        this.id = reader.ReadInt64();
                        break;
                    case 16:
                        this.serverId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            #pragma warning restore CS0675
        }
		public void Reset()
        {
            this.id = 0L;
            this.serverId = 0;
        }
	}

	public sealed class EntityUnitMailBox: IMessage
	{
		public long sceneId
		{
			get; set;
		}
		public long id
		{
			get; set;
		}
		public int serverId
		{
			get; set;
		}

		public void Encode(CodedOutputStream writer)
        {
            // Field numbers start at 2 here: sceneId is field 2 (tag 16), id is field 3 (tag 24)
            // and serverId is field 4 (tag 32). As a result, the same bytes mean something else to
            // EntityMailBox, where tag 16 is serverId.
            if (this.sceneId != default(long))
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.sceneId);
            }
            if (this.id != default(long))
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.id);
            }
            if (this.serverId != default(int))
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.serverId);
            }
        }

		public void Decode(CodedInputStream reader)
        {
            this.sceneId = 0L;
            this.id = 0L;
            this.serverId = 0;
            uint tag;
            #pragma warning disable CS0675
            // A tag 8 written by EntityMailBox matches no case here, so SkipLastField drops it and
            // id stays 0.
            while ((tag = reader.ReadTag()) != default(uint))
            {
                switch (tag)
                {
                    case 16:
                        this.sceneId = reader.ReadInt64();
                        break;
                    case 24:
                        this.id = reader.ReadInt64();
                        break;
                    case 32:
                        this.serverId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            #pragma warning restore CS0675
        }
		/// <summary>
		/// Zeroes the same three fields Decode starts from, so a reset instance encodes to no
		/// bytes.
		/// </summary>
		public void Reset()
        {
            this.sceneId = 0L;
            this.id = 0L;
            this.serverId = 0;
        }
	}

}
