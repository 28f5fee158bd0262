/*
 * Describes one sticker placed on a board, with a sticker id, a nested Vec3 position and integer
 * rotation and scale, and converts it to and from the tagged protobuf-style stream. Encode omits
 * zero or null fields, Decode resets all four before reading tags until ReadTag returns 0, and
 * Reset restores the same defaults.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class StickerBoardInfo : IMessage
	{
		public int heroStickerId { get; set; }
		public Vec3 position { get; set; }
		public int rotation { get; set; }
		public int scale { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (this.heroStickerId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(this.heroStickerId);
			}
			if (this.position != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (this.position != null)
				{
					this.position.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			// Rotation and scale are plain integers, so a zero value cannot be told apart from
			// unset and is simply not written.
			if (this.rotation != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(this.rotation);
			}
			if (this.scale != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(this.scale);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.heroStickerId = 0;
			this.position = null;
			this.rotation = 0;
			this.scale = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
			{
				switch (num)
				{
					case 8:
						this.heroStickerId = reader.ReadInt32();
						break;
					case 18:
						this.position = new Vec3();
						if (reader.ReadMessageStart())
						{
							this.position.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 24:
						this.rotation = reader.ReadInt32();
						break;
					case 32:
						this.scale = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset()
		{
			this.heroStickerId = 0;
			this.position = null;
			this.rotation = 0;
			this.scale = 0;
		}
	}
}
