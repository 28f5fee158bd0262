/*
 * Defines a recall request with a troop id and two flags, and its reply with an error code, a
 * troop id and a needWait flag. Both classes encode non-default fields as varints under fixed
 * tags. Both decode by clearing their fields and then matching tags until ReadTag returns 0.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	[ResponseTypeAttribute("RecallTroopAck")]
	public sealed class RecallTroopReq : IRequest, IMessage
	{
		public long troopId { get; set; }
		public bool bFree { get; set; }
		public bool immediately { get; set; }

		/// <summary>
		/// False flags and a zero id are not written, and Decode's reset restores them on the other
		/// side.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (troopId != default)
			{
				writer.WriteTag(8);
				writer.WriteInt64(troopId);
			}
			if (bFree != default)
			{
				writer.WriteTag(16);
				writer.WriteBool(bFree);
			}
			if (immediately != default)
			{
				// 24 = (3 << 3) | 0, field 3 as a varint.
				writer.WriteTag(24);
				writer.WriteBool(immediately);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.troopId = default;
			this.bFree = default;
			this.immediately = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
					this.troopId = reader.ReadInt64();
					continue;
					case 16:
					this.bFree = reader.ReadBool();
					continue;
					case 24:
					this.immediately = reader.ReadBool();
					continue;
					default:
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset()
		{
			troopId = default;
			bFree = default;
			immediately = default;
		}
	}

	public sealed class RecallTroopAck : IResponse, IMessage
	{
		public int errCode { get; set; }
		public long troopId { get; set; }
		public bool needWait { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (errCode != default)
			{
				// Tag 8032 places errCode at field 1004 as a varint, apart from data fields 1 and
				// 2.
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (troopId != default)
			{
				writer.WriteTag(8);
				writer.WriteInt64(troopId);
			}
			if (needWait != default)
			{
				writer.WriteTag(16);
				writer.WriteBool(needWait);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.errCode = default;
			this.troopId = default;
			this.needWait = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					// errCode is matched last here, but the cases compare exact tag values, so
					// their order has no effect.
					case 8:
					this.troopId = reader.ReadInt64();
					continue;
					case 16:
					this.needWait = reader.ReadBool();
					continue;
					case 8032:
					this.errCode = reader.ReadInt32();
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
			needWait = default;
		}
	}
}
