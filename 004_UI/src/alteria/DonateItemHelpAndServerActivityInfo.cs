/*
 * Defines the wire messages for an item donation activity: donation scores, union help and
 * support-help records, and a GvG activity sign-up. Each request class carries a ResponseType
 * attribute naming its acknowledgement class, while the two notification classes implement only
 * IMessage. Encode writes a protobuf tag and value for each field not at its default. Decode first
 * resets every field, then reads tags until the reader returns 0 and skips tags it does not know.
 * Reset restores the same defaults, and nested ActivityDonateUnionHelpInfo and TroopInfoData
 * values encode and decode through their own methods.
 */
namespace alteria
{
	/// <summary>
	/// The response name is a string literal, not a type reference, so renaming DonateItemScoreAck
	/// does not update it and the two must be kept equal by hand.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType("DonateItemScoreAck")]
	public sealed class DonateItemScoreReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
	{
		public long activityId { get; set; }
		public int itemId { get; set; }
		public long num { get; set; }
		/// <summary>
		/// Fields are written in ascending field-number order, but Decode below matches tags in any
		/// order, so the order here is not required by the reader.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// A zero value is never written, so the receiver cannot tell an explicit zero from a
			// missing field; Decode turns both into 0.
			if (activityId != default(long))
			{
				// Tags follow the protobuf rule (field number << 3) | wire type: 8 is field 1 as a
				// varint, 16 is field 2 and 24 is field 3. Changing a tag moves the value to
				// another field, and the peer's schema must change with it.
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (itemId != default(int))
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.itemId);
			}
			if (num != default(long))
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.num);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			// Clearing every field first stops values from an earlier Decode on the same instance
			// from surviving when the new payload omits them. This is also how zeros arrive, since
			// Encode skips them.
			activityId = default(long);
			itemId = default(int);
			num = default(long);
			uint tag;
			// ReadTag returns 0 at the end of the input or the current frame, which ends the loop.
			// An empty payload leaves every property at its default.
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 16:
						this.itemId = reader.ReadInt32();
						break;
					case 24:
						this.num = reader.ReadInt64();
						break;
					default:
						// An unrecognised tag, such as one for a field the peer has and this class
						// lacks, is skipped so the remaining fields still decode.
						reader.SkipLastField();
						break;
				}
			}
		}
		/// <summary>
		/// Puts the instance back in the state Decode starts from, so one object can be filled
		/// again for another message.
		/// </summary>
		public void Reset()
		{
			this.activityId = default(long);
			this.itemId = default(int);
			this.num = default(long);
		}
	}
	/// <summary>
	/// Acknowledgement for DonateItemScoreReq. It echoes activityId, itemId and num, and adds three
	/// score values, each read as an independent varint.
	/// </summary>
	public sealed class DonateItemScoreAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
	{
		public int errCode { get; set; }
		public long activityId { get; set; }
		public long score { get; set; }
		public long totalScore { get; set; }
		public int itemId { get; set; }
		public long num { get; set; }
		public long serverTotalScore { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != default(int))
			{
				// Tag 8032 is field 1004 as a varint (1004 << 3 = 8032), far above the payload's
				// field numbers. It is written first even though its number is the highest, which
				// Decode's switch accepts.
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (score != default(long))
			{
				// In this ack, score and totalScore take fields 2 and 3, while itemId and num move
				// to fields 4 and 5. The request's field numbers therefore cannot be used to read
				// the ack.
				writer.WriteTag(16);
				writer.WriteInt64(this.score);
			}
			if (totalScore != default(long))
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.totalScore);
			}
			if (itemId != default(int))
			{
				writer.WriteTag(32);
				writer.WriteInt32(this.itemId);
			}
			if (num != default(long))
			{
				writer.WriteTag(40);
				writer.WriteInt64(this.num);
			}
			if (serverTotalScore != default(long))
			{
				writer.WriteTag(48);
				// serverTotalScore is field 6 (6 << 3 = 48).
				writer.WriteInt64(this.serverTotalScore);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = default(int);
			activityId = default(long);
			score = default(long);
			totalScore = default(long);
			itemId = default(int);
			num = default(long);
			serverTotalScore = default(long);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032:
						this.errCode = reader.ReadInt32();
						break;
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 16:
						this.score = reader.ReadInt64();
						break;
					case 24:
						this.totalScore = reader.ReadInt64();
						break;
					case 32:
						this.itemId = reader.ReadInt32();
						break;
					case 40:
						this.num = reader.ReadInt64();
						break;
					case 48:
						this.serverTotalScore = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.errCode = default(int);
			this.activityId = default(long);
			this.score = default(long);
			this.totalScore = default(long);
			this.itemId = default(int);
			this.num = default(long);
			this.serverTotalScore = default(long);
		}
	}

	[GARBEZO.Google.Protobuf.ResponseType("DonateItemHelpAck")]
	public sealed class DonateItemHelpReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
	{
		public long activityId { get; set; }
		public int itemId { get; set; }
		/// <summary>
		/// Unlike DonateItemScoreReq, num is an int here. It still travels as a varint in field 3
		/// and is read back with ReadInt32.
		/// </summary>
		public int num { get; set; }
		public long unionId { get; set; }
		public long playerId { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (itemId != default(int))
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.itemId);
			}
			if (num != default(int))
			{
				writer.WriteTag(24);
				writer.WriteInt32(this.num);
			}
			if (unionId != default(long))
			{
				// unionId and playerId follow as fields 4 and 5, so this request shares fields 1
				// to 3 with DonateItemScoreReq.
				writer.WriteTag(32);
				writer.WriteInt64(this.unionId);
			}
			if (playerId != default(long))
			{
				writer.WriteTag(40);
				writer.WriteInt64(this.playerId);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			activityId = default(long);
			itemId = default(int);
			num = default(int);
			unionId = default(long);
			playerId = default(long);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 16:
						this.itemId = reader.ReadInt32();
						break;
					case 24:
						this.num = reader.ReadInt32();
						break;
					case 32:
						this.unionId = reader.ReadInt64();
						break;
					case 40:
						this.playerId = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.activityId = default(long);
			this.itemId = default(int);
			this.num = default(int);
			this.unionId = default(long);
			this.playerId = default(long);
		}
	}
	public sealed class DonateItemHelpAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
	{
		public int errCode { get; set; }
		public long activityId { get; set; }
		public int itemId { get; set; }
		public int num { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// Like every ack here, errCode sits in field 1004, so this ack's fields 1 to 3 keep
			// the same numbers as the request's activityId, itemId and num.
			if (errCode != default(int))
			{
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (itemId != default(int))
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.itemId);
			}
			if (num != default(int))
			{
				writer.WriteTag(24);
				writer.WriteInt32(this.num);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = default(int);
			activityId = default(long);
			itemId = default(int);
			num = default(int);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032:
						this.errCode = reader.ReadInt32();
						break;
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 16:
						this.itemId = reader.ReadInt32();
						break;
					case 24:
						this.num = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.errCode = default(int);
			this.activityId = default(long);
			this.itemId = default(int);
			this.num = default(int);
		}
	}

	[GARBEZO.Google.Protobuf.ResponseType("DonateItemSupportHelpAck")]
	public sealed class DonateItemSupportHelpReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
	{
		public long activityId { get; set; }
		public int itemId { get; set; }
		public int num { get; set; }
		public long unionId { get; set; }
		public long playerId { get; set; }
		/// <summary>
		/// Same layout as DonateItemHelpReq, plus targetPlayerId.
		/// </summary>
		public long targetPlayerId { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (itemId != default(int))
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.itemId);
			}
			if (num != default(int))
			{
				writer.WriteTag(24);
				writer.WriteInt32(this.num);
			}
			if (unionId != default(long))
			{
				writer.WriteTag(32);
				writer.WriteInt64(this.unionId);
			}
			if (playerId != default(long))
			{
				writer.WriteTag(40);
				writer.WriteInt64(this.playerId);
			}
			if (targetPlayerId != default(long))
			{
				// targetPlayerId is the one field this request adds, as field 6 (tag 48).
				writer.WriteTag(48);
				writer.WriteInt64(this.targetPlayerId);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			activityId = default(long);
			itemId = default(int);
			num = default(int);
			unionId = default(long);
			playerId = default(long);
			targetPlayerId = default(long);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 16:
						this.itemId = reader.ReadInt32();
						break;
					case 24:
						this.num = reader.ReadInt32();
						break;
					case 32:
						this.unionId = reader.ReadInt64();
						break;
					case 40:
						this.playerId = reader.ReadInt64();
						break;
					case 48:
						this.targetPlayerId = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.activityId = default(long);
			this.itemId = default(int);
			this.num = default(int);
			this.unionId = default(long);
			this.playerId = default(long);
			this.targetPlayerId = default(long);
		}
	}
	public sealed class DonateItemSupportHelpAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
	{
		public int errCode { get; set; }
		public long activityId { get; set; }
		public int num { get; set; }
		public long totalScore { get; set; }
		public long score { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != default(int))
			{
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (num != default(int))
			{
				// Here num is field 2, totalScore field 3 and score field 4, which differs from
				// DonateItemScoreAck, where score is field 2 and totalScore field 3.
				writer.WriteTag(16);
				writer.WriteInt32(this.num);
			}
			if (totalScore != default(long))
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.totalScore);
			}
			if (score != default(long))
			{
				writer.WriteTag(32);
				writer.WriteInt64(this.score);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = default(int);
			activityId = default(long);
			num = default(int);
			totalScore = default(long);
			score = default(long);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032:
						this.errCode = reader.ReadInt32();
						break;
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 16:
						this.num = reader.ReadInt32();
						break;
					case 24:
						this.totalScore = reader.ReadInt64();
						break;
					case 32:
						this.score = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.errCode = default(int);
			this.activityId = default(long);
			this.num = default(int);
			this.totalScore = default(long);
			this.score = default(long);
		}
	}

	[GARBEZO.Google.Protobuf.ResponseType("PullServerActivityInfoAck")]
	public sealed class PullServerActivityInfoReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
	{
		public long activityId { get; set; }
		public long unionId { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (activityId != default(long))
			{
				// Tag 8 carries activityId and tag 16 carries unionId; a zero id is left out and
				// decodes back as 0.
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (unionId != default(long))
			{
				writer.WriteTag(16);
				writer.WriteInt64(this.unionId);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			activityId = default(long);
			unionId = default(long);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 16:
						this.unionId = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.activityId = default(long);
			this.unionId = default(long);
		}
	}
	public sealed class PullServerActivityInfoAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
	{
		public int errCode { get; set; }
		public long activityId { get; set; }
		public alteria.ActivityDonateUnionHelpInfo unionHelpInfo { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != default(int))
			{
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (unionHelpInfo != null)
			{
				// Tag 18 is field 2 with wire type 2 (length-delimited). The nested message is
				// framed between WriteMessageStart and WriteMessageEnd, and a null unionHelpInfo
				// leaves the field out entirely.
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (unionHelpInfo != null)
				{
					unionHelpInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = default(int);
			activityId = default(long);
			unionHelpInfo = default(alteria.ActivityDonateUnionHelpInfo);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032:
						this.errCode = reader.ReadInt32();
						break;
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 18:
						// The new instance is assigned before ReadMessageStart, so once tag 18 is
						// seen the property is not null, even when ReadMessageStart returns false
						// and nothing is decoded into it. It is null only when tag 18 never
						// appears.
						this.unionHelpInfo = new alteria.ActivityDonateUnionHelpInfo();
						if (reader.ReadMessageStart())
						{
							unionHelpInfo.Decode(reader);
							// Runs only after ReadMessageStart succeeded, to close the nested
							// frame before the outer loop reads the next tag.
							reader.ReadMessageEnd(false);
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.errCode = default(int);
			this.activityId = default(long);
			this.unionHelpInfo = default(alteria.ActivityDonateUnionHelpInfo);
		}
	}

	[GARBEZO.Google.Protobuf.ResponseType("GetSupportHelpItemAck")]
	public sealed class GetSupportHelpItemReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
	{
		public long activityId { get; set; }
		public long unionId { get; set; }
		public long playerId { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (unionId != default(long))
			{
				// Field order here is activityId, unionId, playerId, the same as the first three
				// fields of the ack below after its errCode.
				writer.WriteTag(16);
				writer.WriteInt64(this.unionId);
			}
			if (playerId != default(long))
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.playerId);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			activityId = default(long);
			unionId = default(long);
			playerId = default(long);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 16:
						this.unionId = reader.ReadInt64();
						break;
					case 24:
						this.playerId = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.activityId = default(long);
			this.unionId = default(long);
			this.playerId = default(long);
		}
	}
	public sealed class GetSupportHelpItemAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
	{
		public int errCode { get; set; }
		public long activityId { get; set; }
		public long unionId { get; set; }
		public long playerId { get; set; }
		public int itemId { get; set; }
		public int num { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != default(int))
			{
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (unionId != default(long))
			{
				writer.WriteTag(16);
				writer.WriteInt64(this.unionId);
			}
			if (playerId != default(long))
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.playerId);
			}
			if (itemId != default(int))
			{
				// itemId and num are fields 4 and 5, after the three ids echoed from the request.
				writer.WriteTag(32);
				writer.WriteInt32(this.itemId);
			}
			if (num != default(int))
			{
				writer.WriteTag(40);
				writer.WriteInt32(this.num);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = default(int);
			activityId = default(long);
			unionId = default(long);
			playerId = default(long);
			itemId = default(int);
			num = default(int);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032:
						this.errCode = reader.ReadInt32();
						break;
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 16:
						this.unionId = reader.ReadInt64();
						break;
					case 24:
						this.playerId = reader.ReadInt64();
						break;
					case 32:
						this.itemId = reader.ReadInt32();
						break;
					case 40:
						this.num = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.errCode = default(int);
			this.activityId = default(long);
			this.unionId = default(long);
			this.playerId = default(long);
			this.itemId = default(int);
			this.num = default(int);
		}
	}

	[GARBEZO.Google.Protobuf.ResponseType("ClearPlayerHelpInfoAck")]
	public sealed class ClearPlayerHelpInfoReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
	{
		public long activityId { get; set; }
		public long playerId { get; set; }
		public long unionId { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (playerId != default(long))
			{
				// In this request playerId is field 2 and unionId field 3. That is the reverse of
				// PullServerActivityInfoReq and GetSupportHelpItemReq, where unionId is field 2.
				writer.WriteTag(16);
				writer.WriteInt64(this.playerId);
			}
			if (unionId != default(long))
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.unionId);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			activityId = default(long);
			playerId = default(long);
			unionId = default(long);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 16:
						this.playerId = reader.ReadInt64();
						break;
					case 24:
						this.unionId = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.activityId = default(long);
			this.playerId = default(long);
			this.unionId = default(long);
		}
	}
	public sealed class ClearPlayerHelpInfoAck : GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
	{
		public int errCode { get; set; }
		public long activityId { get; set; }
		public long playerId { get; set; }
		public long unionId { get; set; }
		public int num { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != default(int))
			{
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (playerId != default(long))
			{
				writer.WriteTag(16);
				writer.WriteInt64(this.playerId);
			}
			if (unionId != default(long))
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.unionId);
			}
			if (num != default(int))
			{
				// num is field 4 (tag 32), after the ids, which keep the request's numbering.
				writer.WriteTag(32);
				writer.WriteInt32(this.num);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = default(int);
			activityId = default(long);
			playerId = default(long);
			unionId = default(long);
			num = default(int);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032:
						this.errCode = reader.ReadInt32();
						break;
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 16:
						this.playerId = reader.ReadInt64();
						break;
					case 24:
						this.unionId = reader.ReadInt64();
						break;
					case 32:
						this.num = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.errCode = default(int);
			this.activityId = default(long);
			this.playerId = default(long);
			this.unionId = default(long);
			this.num = default(int);
		}
	}

	/// <summary>
	/// A notification: it implements only IMessage and has no ResponseType pairing.
	/// </summary>
	public sealed class ClearUnionHelpInfoNtf : GARBEZO.Google.Protobuf.IMessage
	{
		public long activityId { get; set; }
		public long unionId { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (unionId != default(long))
			{
				// unionId is sent as field 3 (tag 24), not field 2. Field 2 is not used in this
				// message, and both ends must agree on field 3.
				writer.WriteTag(24);
				writer.WriteInt64(this.unionId);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			activityId = default(long);
			unionId = default(long);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 24:
						this.unionId = reader.ReadInt64();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.activityId = default(long);
			this.unionId = default(long);
		}
	}
	public sealed class UpdateItemSupportHelpNtf : GARBEZO.Google.Protobuf.IMessage
	{
		public long activityId { get; set; }
		public alteria.ActivityDonateUnionHelpInfo unionHelpInfo { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (activityId != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			if (unionHelpInfo != null)
			{
				// Same framing as unionHelpInfo in PullServerActivityInfoAck: field 2,
				// length-delimited, omitted when null.
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (unionHelpInfo != null)
				{
					unionHelpInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			activityId = default(long);
			unionHelpInfo = default(alteria.ActivityDonateUnionHelpInfo);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.activityId = reader.ReadInt64();
						break;
					case 18:
						// As in PullServerActivityInfoAck, the property becomes a fresh empty
						// instance once tag 18 is seen, even if ReadMessageStart fails.
						this.unionHelpInfo = new alteria.ActivityDonateUnionHelpInfo();
						if (reader.ReadMessageStart())
						{
							unionHelpInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		public void Reset()
		{
			this.activityId = default(long);
			this.unionHelpInfo = default(alteria.ActivityDonateUnionHelpInfo);
		}
	}

	[GARBEZO.Google.Protobuf.ResponseType("GvGActivityPlayerSignAck")]
	public sealed class GvGActivityPlayerSignReq : GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
	{
		public long activityID { get; set; }
		public long playerID { get; set; }
		public long unionID { get; set; }
		/// <summary>
		/// dir is an enum and travels as its integer value.
		/// </summary>
		public alteria.GvGDir dir { get; set; }
		public long combatPower { get; set; }
		public int shipId { get; set; }
		/// <summary>
		/// heroIDs and soldiers have private setters and start as empty collections, so they are
		/// never null. Decode and Reset clear them in place, and any caller holding a reference
		/// sees the new contents.
		/// </summary>
		public System.Collections.Generic.List<long> heroIDs { get; private set; } = new System.Collections.Generic.List<long>();
		public System.Collections.Generic.Dictionary<int, int> soldiers { get; private set; } = new System.Collections.Generic.Dictionary<int, int>();
		public alteria.TroopInfoData troopInfoData { get; set; }
		public int slot { get; set; }
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (activityID != default(long))
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityID);
			}
			if (playerID != default(long))
			{
				writer.WriteTag(16);
				writer.WriteInt64(this.playerID);
			}
			if (unionID != default(long))
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.unionID);
			}
			// The enum is compared through its int value, so the member numbered 0 counts as the
			// default and is omitted. Decode casts any incoming integer back to GvGDir, including
			// numbers with no named member.
			if ((int)dir != default(int))
			{
				writer.WriteTag(32);
				writer.WriteEnum((int)this.dir);
			}
			if (combatPower != default(long))
			{
				writer.WriteTag(40);
				writer.WriteInt64(this.combatPower);
			}
			if (shipId != default(int))
			{
				writer.WriteTag(48);
				writer.WriteInt32(this.shipId);
			}
			{
				// Tag 58 is field 7, length-delimited, and holds the ids packed back to back as
				// varints. Unlike the other fields, this block is written even when the list is
				// empty, as an empty frame.
				writer.WriteTag(58);
				writer.WriteMessageStart();
				foreach (var value in heroIDs) {
					writer.WriteInt64(value);
				}
				writer.WriteMessageEnd();
			}
			// Each soldiers entry becomes its own field 8 (tag 66) nested message, with the key as
			// field 1 and the value as field 2. A zero key or value is omitted inside the entry
			// and decodes back as 0, and entries appear in the dictionary's enumeration order.
			foreach (var item in soldiers) {
				writer.WriteTag(66);
				writer.WriteMessageStart();
				if (item.Key != default(int))
				{
					writer.WriteTag(8);
					writer.WriteInt32(item.Key);
				}
				if (item.Value != default(int))
				{
					writer.WriteTag(16);
					writer.WriteInt32(item.Value);
				}
				writer.WriteMessageEnd();
			}
			if (troopInfoData != null)
			{
				// troopInfoData is field 9 (9 << 3 | 2 = 74) and is omitted when null.
				writer.WriteTag(74);
				writer.WriteMessageStart();
				if (troopInfoData != null)
				{
					troopInfoData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
			if (slot != default(int))
			{
				// slot is field 10; 10 << 3 = 80 with wire type 0.
				writer.WriteTag(80);
				writer.WriteInt32(this.slot);
			}
		}
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			activityID = default(long);
			playerID = default(long);
			unionID = default(long);
			dir = default(alteria.GvGDir);
			combatPower = default(long);
			shipId = default(int);
			// Without these clears, a reused instance would append to the previous hero list, and
			// Add would throw on soldier keys left from the last payload.
			heroIDs.Clear();
			soldiers.Clear();
			troopInfoData = default(alteria.TroopInfoData);
			slot = default(int);
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8:
						this.activityID = reader.ReadInt64();
						break;
					case 16:
						this.playerID = reader.ReadInt64();
						break;
					case 24:
						this.unionID = reader.ReadInt64();
						break;
					case 32:
						this.dir = (alteria.GvGDir)reader.ReadEnum();
						break;
					case 40:
						this.combatPower = reader.ReadInt64();
						break;
					case 48:
						this.shipId = reader.ReadInt32();
						break;
					case 58:
						if (reader.ReadMessageStart())
						{
							// Reads varints until the frame's limit, so the number of ids comes
							// from the frame length rather than a stored count. Several tag 58
							// blocks in one message all append to the same list.
							while(!reader.ReachedLimit)
							{
								heroIDs.Add(reader.ReadInt64());
							}
							reader.ReadMessageEnd(false);
						}
						break;
					case 66:
						if (reader.ReadMessageStart())
						{
							// key and value start at 0 for each entry, so an entry missing either
							// field stores 0 for it. For example, an entry holding only field 2
							// with value 5 adds key 0 with value 5.
							var key = default(int);
							var value = default(int);
							// This inner loop reuses the outer tag variable and leaves it at 0
							// when the entry's frame ends. The outer while assigns tag again
							// before testing it, so the outer loop continues.
							while ((tag = reader.ReadTag()) != 0)
							{
								switch (tag)
								{
									case 8:
										key = reader.ReadInt32();
										break;
									case 16:
										value = reader.ReadInt32();
										break;
									default:
										reader.SkipLastField();
										break;
								}
							}
							// Dictionary.Add throws ArgumentException when the key is already
							// present. A payload repeating a soldier key, or two entries that both
							// omit the key, therefore stops Decode with that exception instead of
							// keeping the later value.
							soldiers.Add(key, value);
							reader.ReadMessageEnd(false);
						}
						break;
					case 74:
						// As with unionHelpInfo elsewhere, troopInfoData is a non-null empty
						// instance after tag 74 even if the frame cannot be opened.
						this.troopInfoData = new alteria.TroopInfoData();
						if (reader.ReadMessageStart())
						{
							troopInfoData.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					case 80:
						this.slot = reader.ReadInt32();
						break;
					default:
						reader.SkipLastField();
						break;
				}
			}
		}
		/// <summary>
		/// Mirrors the start of Decode, clearing the two collections in place, since their setters
		/// are private.
		/// </summary>
		public void Reset()
		{
			this.activityID = default(long);
			this.playerID = default(long);
			this.unionID = default(long);
			this.dir = default(alteria.GvGDir);
			this.combatPower = default(long);
			this.shipId = default(int);
			this.heroIDs.Clear();
			this.soldiers.Clear();
			this.troopInfoData = default(alteria.TroopInfoData);
			this.slot = default(int);
		}
	}
}
