/*
 * Holds the request and reply for creating a map troop, and each one writes itself to and reads
 * itself from a protobuf-style coded stream, one field at a time. Encode writes a tag and then a
 * value for each field that is non-null or non-default. A nested message is bracketed by
 * WriteMessageStart and WriteMessageEnd and encodes itself. Decode first clears every field, then
 * reads tags until ReadTag returns 0, matches each exact tag value and skips any tag it does not
 * know. Reset clears the same fields so an instance can be reused.
 */
using GARBEZO.Google.Protobuf;
namespace alteria {
	/// <summary>
	/// The attribute's string matches the name of the Ack class declared further down in this file.
	/// </summary>
	[ResponseTypeAttribute("G2MCreateMapTroopAck")]
	public sealed class G2MCreateMapTroopReq : IRequest, IMessage
	{
		public TroopInfoData troopInfo { get; set; }
		public bool bAuto { get; set; }
		public TroopRallyInfo rallyInfo { get; set; }
		public Vec3 troopPos { get; set; }
		public CreateIntelligenceMonsterInfo intelligenceMonsterInfo { get; set; }
		public EntityUnitMailBox expdTemporaryMailBox { get; set; }

		/// <summary>
		/// Each tag packs the field number and wire type as (number &lt;&lt; 3) | type. So 10 is
		/// field 1 as a length-delimited value and 16 is field 2 as a varint. A field equal to its
		/// default is not written, and Decode's reset brings it back.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (troopInfo != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (troopInfo != null)
				{
					troopInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (bAuto != default)
			{
				writer.WriteTag(16);
				writer.WriteBool(bAuto);
			}
			if (rallyInfo != null)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (rallyInfo != null)
				{
					rallyInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (troopPos != null)
			{
				writer.WriteTag(34);
				writer.WriteMessageStart();
				if (troopPos != null)
				{
					troopPos.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (intelligenceMonsterInfo != null)
			{
				writer.WriteTag(42);
				writer.WriteMessageStart();
				if (intelligenceMonsterInfo != null)
				{
					intelligenceMonsterInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (expdTemporaryMailBox != null)
			{
				// 50 = (6 << 3) | 2, the sixth field, length-delimited like the other nested
				// messages.
				writer.WriteTag(50);
				writer.WriteMessageStart();
				if (expdTemporaryMailBox != null)
				{
					expdTemporaryMailBox.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			// Clearing each field before reading means a field that is missing from the input ends
			// up null or false. It does not keep a value from an earlier Decode on the same
			// instance.
			this.troopInfo = default;
			this.bAuto = default;
			this.rallyInfo = default;
			this.troopPos = default;
			this.intelligenceMonsterInfo = default;
			this.expdTemporaryMailBox = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 10:
					// The object is created before ReadMessageStart is checked. If that call
					// returns false, the field holds an empty TroopInfoData rather than null.
					this.troopInfo = new TroopInfoData();
					if (reader.ReadMessageStart())
					{
						this.troopInfo.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 16:
					this.bAuto = reader.ReadBool();
					continue;
					case 26:
					this.rallyInfo = new TroopRallyInfo();
					if (reader.ReadMessageStart())
					{
						this.rallyInfo.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 34:
					this.troopPos = new Vec3();
					if (reader.ReadMessageStart())
					{
						this.troopPos.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 42:
					this.intelligenceMonsterInfo = new CreateIntelligenceMonsterInfo();
					if (reader.ReadMessageStart())
					{
						this.intelligenceMonsterInfo.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 50:
					this.expdTemporaryMailBox = new EntityUnitMailBox();
					if (reader.ReadMessageStart())
					{
						this.expdTemporaryMailBox.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					default:
					// Unknown tags are skipped, so input that carries extra fields still decodes.
					reader.SkipLastField();
					continue;
				}
			}
		}

		public void Reset()
		{
			troopInfo = default;
			bAuto = default;
			rallyInfo = default;
			troopPos = default;
			intelligenceMonsterInfo = default;
			expdTemporaryMailBox = default;
		}
	}

	/// <summary>
	/// Carries the result of the create request. errCode sits at field 1004 (tag 8032 = 1004
	/// &lt;&lt; 3, varint), apart from the data fields numbered 1 to 5.
	/// </summary>
	public sealed class G2MCreateMapTroopAck : IResponse, IMessage
	{
		public int errCode { get; set; }
		public long troopID { get; set; }
		public TargetInfoData start { get; set; }
		public TargetInfoData target { get; set; }
		public TroopSoulData soulData { get; set; }
		public bool needChangeProtectStage { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			// A zero errCode is never written. So a decoded ack with errCode 0 cannot be told
			// apart from one where the field was absent.
			if (errCode != default)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (troopID != default)
			{
				writer.WriteTag(8);
				writer.WriteInt64(troopID);
			}
			if (start != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (start != null)
				{
					start.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (target != null)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				if (target != null)
				{
					target.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (soulData != null)
			{
				writer.WriteTag(34);
				writer.WriteMessageStart();
				if (soulData != null)
				{
					soulData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (needChangeProtectStage != default)
			{
				writer.WriteTag(40);
				writer.WriteBool(needChangeProtectStage);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			this.errCode = default;
			this.troopID = default;
			this.start = default;
			this.target = default;
			this.soulData = default;
			this.needChangeProtectStage = default;
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					// Cases match exact tag values, so fields may arrive in any order. If a tag
					// repeats, the later value overwrites the earlier one.
					case 8032:
					this.errCode = reader.ReadInt32();
					continue;
					case 8:
					this.troopID = reader.ReadInt64();
					continue;
					case 18:
					this.start = new TargetInfoData();
					if (reader.ReadMessageStart())
					{
						this.start.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 26:
					this.target = new TargetInfoData();
					if (reader.ReadMessageStart())
					{
						this.target.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 34:
					this.soulData = new TroopSoulData();
					if (reader.ReadMessageStart())
					{
						this.soulData.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
					case 40:
					this.needChangeProtectStage = reader.ReadBool();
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
			troopID = default;
			start = default;
			target = default;
			soulData = default;
			needChangeProtectStage = default;
		}
	}
}
