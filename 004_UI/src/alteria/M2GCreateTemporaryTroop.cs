/*
 * Pairs a request for a temporary troop with a reply that holds an error code and a troop id. The
 * request carries a target, soldier counts keyed by int, a position, an inherit id and a mail box.
 * Encode writes each set field under its protobuf tag. Nested messages go through their own Encode
 * between WriteMessageStart and WriteMessageEnd, and the soldiers map goes out as one nested entry
 * per item. Decode clears every field, then reads tags until 0, builds nested objects and map
 * entries as they appear and skips unknown tags.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
namespace alteria {
	[ResponseTypeAttribute("M2GCreateTemporaryTroopAck")]
	public sealed class M2GCreateTemporaryTroopReq : IRequest, IMessage
	{
		public TargetInfoData targetInfo { get; set; }
		/// <summary>
		/// Both key and value are int here and sit at tags 8 and 16 inside each entry.
		/// </summary>
		public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();
		public Vec3 troopPos { get; set; }
		public long temporaryInheritID { get; set; }
		public EntityUnitMailBox temporaryMailBox { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (targetInfo != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (targetInfo != null)
				{
					targetInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			// Entries go out in the dictionary's enumeration order, and the decoder does not
			// depend on that order.
			foreach (var item in soldiers)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (item.Key != default)
				{
					writer.WriteTag(8);
					writer.WriteInt32(item.Key);
				}
				if (item.Value != default)
				{
					writer.WriteTag(16);
					writer.WriteInt32(item.Value);
				}
				writer.WriteMessageEnd();
			}
			if (troopPos != null)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (troopPos != null)
				{
					troopPos.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (temporaryInheritID != default)
			{
				// 32 = (4 << 3) | 0, field 4 as a varint.
				writer.WriteTag(32);
				writer.WriteInt64(temporaryInheritID);
			}
			if (temporaryMailBox != null)
			{
				writer.WriteTag(42);
				writer.WriteMessageStart();
				if (temporaryMailBox != null)
				{
					temporaryMailBox.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.targetInfo = default;
			this.soldiers.Clear();
			this.troopPos = default;
			this.temporaryInheritID = default;
			this.temporaryMailBox = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					this.targetInfo = new TargetInfoData();
					if (reader.ReadMessageStart())
					{
						this.targetInfo.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 18:
					if (reader.ReadMessageStart())
					{
						int __key = default;
						int __value = default;
						// This inner loop reuses tag and stops when ReadTag returns 0, after which
						// ReadMessageEnd closes the entry.
						while ((tag = reader.ReadTag()) != 0)
						{
							switch (tag)
							{
								case 8:
								__key = reader.ReadInt32();
								continue;
								case 16:
								__value = reader.ReadInt32();
								continue;
								default:
								reader.SkipLastField();
								continue;
							}
						}
						// If a key is repeated across entries, Add throws ArgumentException.
						soldiers.Add(__key, __value);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 26:
					this.troopPos = new Vec3();
					if (reader.ReadMessageStart())
					{
						this.troopPos.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 32:
					this.temporaryInheritID = reader.ReadInt64();
					continue;
					case 42:
					// The mail box is created before ReadMessageStart is checked, so a false
					// result leaves an empty EntityUnitMailBox, not null.
					this.temporaryMailBox = new EntityUnitMailBox();
					if (reader.ReadMessageStart())
					{
						this.temporaryMailBox.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					default:
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset()
		{
			targetInfo = default;
			soldiers.Clear();
			troopPos = default;
			temporaryInheritID = default;
			temporaryMailBox = default;
		}
	}

	/// <summary>
	/// The ack has only scalar fields and both are left out when zero, so an all-zero ack encodes
	/// to nothing.
	/// </summary>
	public sealed class M2GCreateTemporaryTroopAck : IResponse, IMessage
	{
		public int errCode { get; set; }
		public long troopId { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != default)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (troopId != default)
			{
				writer.WriteTag(8);
				writer.WriteInt64(troopId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.errCode = default;
			this.troopId = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032:
					this.errCode = reader.ReadInt32();
					continue;
					case 8:
					this.troopId = reader.ReadInt64();
					continue;
					default:
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset()
		{
			errCode = default;
			troopId = default;
		}
	}
}
