/*
 * Holds one intelligence task record and converts it to and from the protobuf-style tagged stream
 * of the shared message library. Encode writes each field as a tag followed by its value, and
 * skips any field still at its default (zero, NotStarted or null). Decode first resets every field
 * and then fills whichever tags arrive, so omitted fields read back as defaults. Reset restores
 * the same defaults without reading, so one instance can be reused.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
	public sealed class IntelligenceTaskData : IMessage
	{
		public long id { get; set; }
		public int cfgID { get; set; }
		public IntelligenceTaskStatus status { get; set; }
		public Coord pos { get; set; }
		public long monsterPower { get; set; }
		public long destroyTime { get; set; }
		public long actvID { get; set; }
		public int sourceCfgID { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (this.id != 0L)
			{
				// Each tag is the field number shifted left three bits plus the wire type: 8 is
				// field 1 as a varint, and 34 further down is field 4 as a length-delimited nested
				// message.
				writer.WriteTag(8);
				writer.WriteInt64(this.id);
			}
			if (this.cfgID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.cfgID);
			}
			if (this.status != IntelligenceTaskStatus.NotStarted)
			{
				writer.WriteTag(24);
				writer.WriteEnum((int)this.status);
			}
			if (this.pos != null)
			{
				writer.WriteTag(34);
				writer.WriteMessageStart();
				if (this.pos != null)
				{
					this.pos.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (this.monsterPower != 0L)
			{
				writer.WriteTag(40);
				writer.WriteInt64(this.monsterPower);
			}
			if (this.destroyTime != 0L)
			{
				writer.WriteTag(48);
				writer.WriteInt64(this.destroyTime);
			}
			if (this.actvID != 0L)
			{
				writer.WriteTag(56);
				writer.WriteInt64(this.actvID);
			}
			if (this.sourceCfgID != 0)
			{
				writer.WriteTag(64);
				writer.WriteInt32(this.sourceCfgID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.id = 0L;
			this.cfgID = 0;
			this.status = IntelligenceTaskStatus.NotStarted;
			this.pos = null;
			this.monsterPower = 0L;
			this.destroyTime = 0L;
			this.actvID = 0L;
			this.sourceCfgID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0u)
			{
				switch (num)
				{
					case 8:
						this.id = reader.ReadInt64();
						break;
					case 16:
						this.cfgID = reader.ReadInt32();
						break;
					case 24:
						this.status = (IntelligenceTaskStatus)reader.ReadEnum();
						break;
					case 34:
						this.pos = new Coord();
						// A present tag always replaces pos with a new Coord. If ReadMessageStart
						// returns false, that Coord is left undecoded and ReadMessageEnd is not
						// called.
						if (reader.ReadMessageStart())
						{
							this.pos.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 40:
						this.monsterPower = reader.ReadInt64();
						break;
					case 48:
						this.destroyTime = reader.ReadInt64();
						break;
					case 56:
						this.actvID = reader.ReadInt64();
						break;
					case 64:
						this.sourceCfgID = reader.ReadInt32();
						break;
					default:
						// Unknown tags are skipped rather than rejected, and a repeated known tag
						// simply overwrites the earlier value.
						reader.SkipLastField();
						break;
				}
			}
		}

		public void Reset()
		{
			this.id = 0L;
			this.cfgID = 0;
			this.status = IntelligenceTaskStatus.NotStarted;
			this.pos = null;
			this.monsterPower = 0L;
			this.destroyTime = 0L;
			this.actvID = 0L;
			this.sourceCfgID = 0;
		}
	}
}
