/*
 * Defines the wire messages for the ship equip exercise activity. They are an exchange request
 * carrying an int-to-long map and its reply with challengeCount and score, a troop setup request
 * with a packed list of long hero IDs, an int-to-int soldiers map and a shipID, its reply with a
 * hasTroop flag, and a result request. Each class writes non-default fields by tag in Encode,
 * clears its state at the start of Decode before reading tags until ReadTag returns 0, and
 * restores the same state in Reset. List and map fields have private setters, so they are filled
 * in place and must be cleared before reuse.
 */
using System;
using System.Collections.Generic;

namespace alteria
{
	/// <summary>
	/// The attribute ties this request to its reply by the reply's class name as a string.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType("ExchangeActivityShipEquipExerciseAck")]
	public sealed class ExchangeActivityShipEquipExerciseReq : GARBEZO.Google.Protobuf.IRequest
	{

		public long activityId { get; set; }
		/// <summary>
		/// Keys are int and values are long. Each pair travels as its own entry under tag 18.
		/// </summary>
		public System.Collections.Generic.Dictionary<System.Int32, System.Int64> exchangeNum { get; private set; } = new System.Collections.Generic.Dictionary<System.Int32, System.Int64>();


		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 11 LongField activityId
			if (this.activityId != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			// 21 MapField
			foreach (var kv in this.exchangeNum)
			{
				// Tag 18 is field 2, length-delimited. For example, {3: 40} writes tag 18, a
				// wrapper, tag 8, 3, tag 16, 40. An empty map writes nothing after activityId.
				writer.WriteTag(18);
				writer.WriteMessageStart();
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
			this.activityId = 0;
			// Cleared because Decode appends entries rather than replacing the dictionary.
			this.exchangeNum.Clear();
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
					case 18: // 21 MapField
					{
						// An entry is read and added only if its wrapper opens.
						if (reader.ReadMessageStart())
						{
							System.Int32 key_21 = 0;
							System.Int64 value_21 = 0;
							uint subTag;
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
							// Add throws if a key repeats within one message.
							this.exchangeNum.Add(key_21, value_21);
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
			this.exchangeNum.Clear();
		}
	}


	/// <summary>
	/// The exchange reply. It echoes activityId and returns challengeCount and score as longs, with
	/// errCode under tag 8032.
	/// </summary>
	public sealed class ExchangeActivityShipEquipExerciseAck : GARBEZO.Google.Protobuf.IResponse
	{


		public int errCode { get; set; }
		public long activityId { get; set; }
		public long challengeCount { get; set; }
		public long score { get; set; }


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
			// 11 LongField challengeCount
			if (this.challengeCount != (long)0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(this.challengeCount);
			}
			// 11 LongField score
			if (this.score != (long)0)
			{
				writer.WriteTag(24);
				writer.WriteInt64(this.score);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.errCode = 0;
			this.activityId = 0;
			this.challengeCount = 0;
			this.score = 0;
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
					case 16: // 11 LongField challengeCount
					{
						this.challengeCount = reader.ReadInt64();
						break;
					}
					case 24: // 11 LongField score
					{
						this.score = reader.ReadInt64();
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
			this.challengeCount = 0;
			this.score = 0;
		}
	}

	/// <summary>
	/// 设置演习船配置
	/// 102_163
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType("SetActivityShipEquipExerciseTroopAck")]
	public sealed class SetActivityShipEquipExerciseTroopReq : GARBEZO.Google.Protobuf.IRequest
	{

		public long activityId { get; set; }
		/// <summary>
		/// 将领1-5
		/// </summary>
		public System.Collections.Generic.List<System.Int64> heroIDs { get; private set; } = new System.Collections.Generic.List<System.Int64>();
		/// <summary>
		/// 士兵
		/// </summary>
		public System.Collections.Generic.Dictionary<System.Int32, System.Int32> soldiers { get; private set; } = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();
		/// <summary>
		/// 船
		/// </summary>
		public int shipID { get; set; }

		/// <summary>
		/// 编码
		/// </summary>
		/// <param name="writer"></param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 11 LongField activityId
			if (this.activityId != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			// 12 IntField
			writer.WriteTag(18);
			// The hero list is always written as one packed block under tag 18, even when empty.
			// Values go back to back with no per-value tags; for example, [11, 12] writes tag 18,
			// a wrapper, 11, 12.
			writer.WriteMessageStart();
			foreach (var v in heroIDs)
			{
				writer.WriteInt64(v);
			}
			writer.WriteMessageEnd();
			// 21 MapField
			foreach (var kv in this.soldiers)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				// Inside each soldiers entry, a zero key or value is omitted and decodes back to
				// 0.
				if (kv.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(kv.Key);
				}
				if (kv.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt32(kv.Value);
				}
				writer.WriteMessageEnd();
			}
			// 7 EnumField shipID
			if (this.shipID != 0)
			{
				// shipID is field 4 as a varint (tag 32) and is omitted when 0.
				writer.WriteTag(32);
				writer.WriteInt32(this.shipID);
			}
		}

		/// <summary>
		/// 数据解码
		/// </summary>
		/// <param name="reader"></param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.activityId = 0;
			// Both collections are cleared since Decode only appends to them.
			this.heroIDs.Clear();
			this.soldiers.Clear();
			this.shipID = 0;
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
					case 18: // 12 IntField
						{
							if (reader.ReadMessageStart())
							{
								// Values are read until the wrapper's limit is reached, so the
								// count comes from the block length rather than a stored count. An
								// empty block adds no IDs.
								while (!reader.ReachedLimit)
								{
									System.Int64 value_12 = reader.ReadInt64();
									this.heroIDs.Add(value_12);
								}
								reader.ReadMessageEnd();
							}
							break;
						}
					case 26: // 21 MapField
						{
							if (reader.ReadMessageStart())
							{
								System.Int32 key_21 = 0;
								System.Int32 value_21 = 0;
								uint subTag;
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
												value_21 = reader.ReadInt32();
												break;
											}
										default:
											{
												reader.SkipLastField();
												break;
											}
									}
								}
								// Add throws if a soldier key repeats within one message.
								this.soldiers.Add(key_21, value_21);
								reader.ReadMessageEnd();
							}
							break;
						}
					case 32: // 7 EnumField shipID
						{
							this.shipID = reader.ReadInt32();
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

		/// <summary>
		/// 数据重置
		/// </summary>
		public void Reset()
		{
			this.activityId = 0;
			this.heroIDs.Clear();
			this.soldiers.Clear();
			this.shipID = 0;
		}
	}

	/// <summary>
	/// 设置演习船回应
	/// 102_164
	/// </summary>
	public sealed class SetActivityShipEquipExerciseTroopAck : GARBEZO.Google.Protobuf.IResponse
	{

		public int errCode { get; set; }
		public long activityId { get; set; }
		/// <summary>
		/// Written under tag 16 (field 2) only when true, so false is the absent value.
		/// </summary>
		public bool hasTroop { get; set; }

		/// <summary>
		/// 编码
		/// </summary>
		/// <param name="writer"></param>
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
			// 1 BoolField hasTroop
			if (this.hasTroop)
			{
				writer.WriteTag(16);
				writer.WriteBool(this.hasTroop);
			}
		}
		/// <summary>
		/// 数据解码
		/// </summary>
		/// <param name="reader"></param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.errCode = 0;
			this.activityId = 0;
			this.hasTroop = false;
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
					case 16: // 1 BoolField hasTroop
						{
							this.hasTroop = reader.ReadBool();
							break;
						}
					default:
						{
							// errCode is matched here rather than in its own case. Any other
							// unmatched tag is still skipped.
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

		/// <summary>
		/// 数据重置
		/// </summary>
		public void Reset()
		{
			this.errCode = 0;
			this.activityId = 0;
			this.hasTroop = false;
		}
	}



	/// <summary>
	/// 演习船演习结果
	/// 102_165->102_166
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType("CalcActivityShipEquipExerciseResultAck")]
	public sealed class CalcActivityShipEquipExerciseResultReq : GARBEZO.Google.Protobuf.IRequest
	{

		public long activityId { get; set; }
		public int challengeCount { get; set; }
		public int sellMonsterCfgId { get; set; }


		/// <summary>
		/// All three fields are varints under tags 8, 16 and 24. challengeCount is an int here,
		/// while the exchange reply carries it as a long.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// 11 LongField activityId
			if (this.activityId != (long)0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(this.activityId);
			}
			// IntField challengeCount
			if (this.challengeCount != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(this.challengeCount);
			}
			// IntField sellMonsterCfgId
			if (this.sellMonsterCfgId != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(this.sellMonsterCfgId);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			this.activityId = 0;
			this.challengeCount = 0;
			this.sellMonsterCfgId = 0;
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
					case 16: // IntField challengeCount
					{
						this.challengeCount = reader.ReadInt32();
						break;
					}
					case 24: // IntField sellMonsterCfgId
					{
						this.sellMonsterCfgId = reader.ReadInt32();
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
			this.challengeCount = 0;
			this.sellMonsterCfgId = 0;
		}
	}
}
