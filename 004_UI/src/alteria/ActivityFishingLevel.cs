/*
 * Defines the fishing activity's wire messages: a score notice, a pull of level completion and its
 * reply, and a request to finish a level and its reply. Every class follows one pattern. Encode
 * writes each non-default field as a tag followed by its value. Decode first zeroes all fields,
 * then reads tags until ReadTag returns 0. Reset restores the same defaults. Zero values are never
 * written, so the zeroing in Decode is what gives absent fields their value. Unknown tags are
 * skipped, so fields these classes don't declare don't stop decoding.
 */
using System;
using System.Collections.Generic;
namespace alteria
{
    /// <summary>
    /// 实时更新损失
    /// 139_005
    /// </summary>
    public sealed class UpdateActivityFishingScoreNtf : GARBEZO.Google.Protobuf.IMessage
    {

        public long playerId { get; set; }
        public string playerName { get; set; } = "";
        public long score { get; set; }




        /// <summary>
        /// Tags follow the protobuf rule tag = field &lt;&lt; 3 | wire type. Here 8 is field 1 as a
        /// varint, 18 is field 2 length-delimited, and 24 is field 3 as a varint.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.playerId != (long)0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerId);
            }
            // A null or empty name is left out entirely, so the receiver decodes it as an empty
            // string.
            if (this.playerName != "" && this.playerName != null)
            {
                writer.WriteTag(18);
                writer.WriteString(this.playerName);
            }
            if (this.score != (long)0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.score);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Defaults are set before reading because Encode omits zero and empty values. Without
            // this, a reused instance would keep the previous message's values for fields missing
            // from this one.
            this.playerId = 0;
            this.playerName = "";
            this.score = 0;
            uint tag;
            // The loop stops when ReadTag returns 0. Each tag selects the field it fills, so
            // arrival order does not matter, and a repeated tag leaves the last value read.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: // 11 LongField playerId
                        {
                            this.playerId = reader.ReadInt64();
                            break;
                        }
                    case 18: // 9 StringField
                        {
                            this.playerName = reader.ReadString();
                            break;
                        }
                    case 24: // 11 LongField score
                        {
                            this.score = reader.ReadInt64();
                            break;
                        }
                    default:
                        {
                            // Skipping unmatched tags lets this class read messages that carry
                            // fields it does not declare.
                            reader.SkipLastField();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Sets the same defaults Decode starts from, so the instance looks freshly built.
        /// </summary>
        public void Reset()
        {
            this.playerId = 0;
            this.playerName = "";
            this.score = 0;
        }
    }


	/// <summary>
	/// 拉取关卡通关情况
	/// 102_159
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType("PullActivityFishingFinishLevelPlayersAck")]
	public sealed class PullActivityFishingFinishLevelPlayersReq : GARBEZO.Google.Protobuf.IRequest
	{

		public long activityId { get; set; }


		/// <summary>
		/// A zero activityId writes nothing, which gives an empty body.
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

	/// <summary>
	/// 拉取关卡通关情况结果
	/// 102_160
	/// </summary>
	public sealed class PullActivityFishingFinishLevelPlayersAck : GARBEZO.Google.Protobuf.IResponse
	{


		/// <summary>
		/// Carried under tag 8032, which is field 1004 as a varint (1004 &lt;&lt; 3 = 8032). A
		/// value of 0 is not written.
		/// </summary>
		public int errCode { get; set; }
		public long activityId { get; set; }
		/// <summary>
		/// 玩家当前的关卡情况
		/// </summary>
		public long finishLevel { get; set; }
		/// <summary>
		/// 各个关卡通关情况
		/// </summary>
		public System.Collections.Generic.Dictionary<System.Int32, System.Int64> finishLevelPlayers { get; private set; } = new System.Collections.Generic.Dictionary<System.Int32, System.Int64>();


		/// <summary>
		/// errCode is written first even though its tag is the largest. Decode matches by tag, so
		/// write order is free.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 7 EnumField errCode
			if (this.errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			// 11 LongField activityId
			if (this.activityId != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			// 11 LongField finishLevel
			if (this.finishLevel != (long)0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(this.finishLevel);
			}
			// 21 MapField
			foreach (var kv in this.finishLevelPlayers)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				// A zero key or value is dropped inside the entry and comes back as 0, because
				// Decode starts key and value at 0.
				if (kv.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(kv.Key);
				}
				if (kv.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt64(kv.Value);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.errCode = 0;
			this.activityId = 0;
			this.finishLevel = 0;
			// Clearing matters because Decode adds entries rather than replacing the dictionary,
			// whose setter is private. A reused instance would otherwise mix old and new entries.
			this.finishLevelPlayers.Clear();
			uint tag;
			while ((tag = reader.ReadTag()) != 0)
			{
				switch (tag)
				{
					case 8032: // 7 EnumField errCode
					{
						this.errCode = reader.ReadInt32();
						break;
					}
					case 8: // 11 LongField activityId
					{
						this.activityId = reader.ReadInt64();
						break;
					}
					case 16: // 11 LongField finishLevel
					{
						this.finishLevel = reader.ReadInt64();
						break;
					}
					case 26: // 21 MapField
					{
						// Only an entry whose wrapper opens is read; otherwise nothing is added
						// for this tag.
						if (reader.ReadMessageStart())
						{
							System.Int32 key_21 = 0;
							System.Int64 value_21 = 0;
							uint subTag;
							// The inner loop relies on ReadTag returning 0 at the end of the
							// entry. For example, an entry holding only tag 16 with 7 yields key 0
							// and value 7.
							while ((subTag = reader.ReadTag()) != 0)
							{
								switch (subTag)
								{
									case 8:
									{
										key_21 = reader.ReadInt32();
										break;
									}
									case 16:
									{
										value_21 = reader.ReadInt64();
										break;
									}
									default:
									{
										reader.SkipLastField();
										break;
									}
								}
							}
							// Dictionary.Add throws if the same key arrives twice in one message,
							// so each key may appear only once on the wire.
							this.finishLevelPlayers.Add(key_21, value_21);
							// Closes the entry so the outer loop resumes with the tags after it.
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
			this.errCode = 0;
			this.activityId = 0;
			this.finishLevel = 0;
			this.finishLevelPlayers.Clear();
		}
	}



	/// <summary>
	/// 玩家快速通关一个关卡,重置进度
	/// 102_161_c->102_162_s
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType("CompleteActivityFishingLevelAck")]
	public sealed class CompleteActivityFishingLevelReq : GARBEZO.Google.Protobuf.IRequest
	{

		public long activityId { get; set; }
		public int level { get; set; }


		/// <summary>
		/// Both fields are varints: activityId under tag 8 (field 1) and level under tag 16 (field
		/// 2). Either is left out when 0.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 11 LongField activityId
			if (this.activityId != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			// IntField level
			if (this.level != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.level);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.activityId = 0;
			this.level = 0;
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
					case 16: // IntField level
					{
						this.level = reader.ReadInt32();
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
			this.level = 0;
		}
	}

	/// <summary>
	/// The reply that CompleteActivityFishingLevelReq names in its attribute. It echoes activityId
	/// and level alongside errCode, using the same tags as the request plus 8032.
	/// </summary>
	public sealed class CompleteActivityFishingLevelAck : GARBEZO.Google.Protobuf.IResponse
	{


		public int errCode { get; set; }
		public long activityId { get; set; }
		public int level { get; set; }


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 7 EnumField errCode
			if (this.errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(this.errCode);
			}
			// 11 LongField activityId
			if (this.activityId != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			// IntField level
			if (this.level != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.level);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.errCode = 0;
			this.activityId = 0;
			this.level = 0;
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
					case 16: // IntField level
					{
						this.level = reader.ReadInt32();
						break;
					}
					default:
					{
						// errCode is matched in the default branch instead of its own case. The
						// result is the same, since every other unmatched tag still reaches
						// SkipLastField.
						if (tag == 8032) // 7 EnumField: errCode
						{
							this.errCode = reader.ReadInt32();
						}
						else
						{
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}

		public void Reset()
		{
			this.errCode = 0;
			this.activityId = 0;
			this.level = 0;
		}
	}
}
