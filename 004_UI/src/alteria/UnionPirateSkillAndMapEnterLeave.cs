/*
 * Converts a set of request, response and notification messages to and from the protobuf wire
 * format by hand, with one sealed class per message. Each Encode writes a tag and then the value,
 * but only for fields that differ from their default (zero, false, null or empty string). Nested
 * messages, map entries and packed lists are framed between WriteMessageStart and WriteMessageEnd,
 * and a packed list's frame is written even when the list is empty. Each Decode first resets every
 * field, then reads tags until ReadTag returns 0, matches each one against a precomputed tag value
 * and skips any tag it does not know. Reset restores the same defaults that Decode starts from,
 * and the classes share no state, so an instance can be reset or decoded into again and reused.
 */
namespace alteria {
	
	#region 请求消息 (Request)
	/// <summary>
	/// Request carrying a single int64 in field 1. The attribute names the paired Ack class through
	/// nameof, so renaming that class keeps the attribute's string in step.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType(nameof(ReceiveUnionPirateAllRewardAck))]
	public sealed class ReceiveUnionPirateAllRewardReq: GARBEZO.Google.Protobuf.IRequest {
		/// <summary>战区id</summary>
		public long unitID { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			// Zero is the default and is not written at all, so a decoder that finds no field 1
			// leaves unitID at 0; sending 0 and sending nothing look the same on the wire.
			if (this.unitID != 0) {
				// The writer combines field number and wire type into one tag: for field 1 as
				// Varint the tag is (1 << 3) | 0 = 8, which is the value Decode switches on.
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.unitID);
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			// Resetting before the loop means fields missing from the input end up at their
			// defaults instead of keeping values from an earlier decode into the same instance.
			unitID = 0;
			uint tag = 0;
			// The loop runs until ReadTag returns 0, which ends the message. Fields may arrive in
			// any order, and a scalar field that appears twice is simply overwritten by its later
			// value.
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						this.unitID = reader.ReadInt64();
					} break;
					// Unknown tags, including field 1 sent with a different wire type, are skipped
					// rather than treated as errors, so extra fields from the sender do not stop
					// decoding.
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.unitID = 0;
		}
	}
	
	#endregion
	#region 请求响应消息 (Response)
	
	/// <summary>
	/// Response to the request above: an error code, the unit id, and a packed list of int32 level
	/// ids.
	/// </summary>
	public sealed class ReceiveUnionPirateAllRewardAck: GARBEZO.Google.Protobuf.IResponse {
		/// <summary>错误码</summary>
		public int errCode { get; set; }
		/// <summary>战区id</summary>
		public long unitID { get; set; }
		/// <summary>领取关卡id列表</summary>
		public System.Collections.Generic.List<int> levels { get; private set; } = new System.Collections.Generic.List<int>();
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			// errCode uses field 1004 and is written first. As a Varint its tag is (1004 << 3) | 0
			// = 8032, the value Decode checks for in its default branch.
			if (this.errCode != 0) {
				writer.WriteTag(1004, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.errCode);
			}
			if (this.unitID != 0) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.unitID);
			}
			// Unlike the scalar fields, the packed levels list is always written. An empty list
			// still produces tag 18, which is (2 << 3) | 2, followed by an empty length-delimited
			// body, and that body decodes back to an empty list.
			writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
			writer.WriteMessageStart();
			// Values are written back to back with no per-element tags; the enclosing Start/End
			// pair supplies the length that tells the reader where the list stops.
			foreach(var value in this.levels) {
				writer.WriteInt32(value);
			}
			writer.WriteMessageEnd();
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			errCode = 0;
			unitID = 0;
			// levels has a private setter, so Decode clears the existing list instead of replacing
			// it, and any reference to the list held elsewhere sees the decoded contents.
			levels.Clear();
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						this.unitID = reader.ReadInt64();
					} break;
					// Only the packed form of field 2 is handled. A level sent as a single
					// unpacked varint, with tag (2 << 3) | 0 = 16, falls to the default branch and
					// is skipped.
					case 18: {
						if (reader.ReadMessageStart()) {
							// Reads int32 values until the limit opened by ReadMessageStart is
							// reached. The list is cleared only before the outer loop, so several
							// field-2 frames are appended to the same list.
							while (!reader.ReachedLimit) {
								var value = reader.ReadInt32();
								this.levels.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
					} break;
					default: {
						// errCode is matched here instead of by a case label; every other
						// unrecognized tag is skipped.
						if (tag == 8032) {
							this.errCode = reader.ReadInt32();
						} else {
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.errCode = 0;
			this.unitID = 0;
			this.levels.Clear();
		}
	}
	
	#endregion
	#region 通知消息 (Ntf)
	
	/// <summary>
	/// Notification holding a map from an int64 key to a UnionShipState. Each entry travels as its
	/// own length-delimited field 1 that carries the key as field 1 and the enum value as field 2.
	/// </summary>
	public sealed class SyncUnionShipStatesNtf: GARBEZO.Google.Protobuf.IMessage {
		/// <summary>战区战舰状态</summary>
		public System.Collections.Generic.Dictionary<long, UnionShipState> states { get; private set; } = new System.Collections.Generic.Dictionary<long, UnionShipState>();
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			// One tag-1 frame is written per dictionary entry, in the dictionary's enumeration
			// order, which the decoder does not depend on. Inside the frame, a key of 0 or an enum
			// value of 0 is left out, and Decode restores it as the default.
			foreach(var value in this.states) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				if (value.Key != 0) {
					writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
					writer.WriteInt64(value.Key);
				}
				if (value.Value != 0) {
					writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
					writer.WriteEnum((int)value.Value);
				}
				writer.WriteMessageEnd();
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			// Cleared once before the loop, so the entries from every field-1 frame in the input
			// gather into one dictionary.
			states.Clear();
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 10: {
						if (reader.ReadMessageStart()) {
							// Key and value start at their defaults for each entry, so an entry
							// missing either field is stored with 0 or with the enum's zero value.
							long key = default(long);
							UnionShipState value = default(UnionShipState);
							uint tag2 = 0;
							// The inner loop reads the entry's own fields until ReadTag returns 0
							// inside the frame opened by ReadMessageStart. Tag 8 carries the key
							// and tag 16, which is (2 << 3) | 0, carries the enum value.
							while ((tag2 = reader.ReadTag()) != 0) {
								switch (tag2) {
									case 8: {
										key = reader.ReadInt64();
									} break;
									case 16: {
										value = (UnionShipState)reader.ReadEnum();
									} break;
									default: reader.SkipLastField(); break;
								}
							}
							// Dictionary.Add throws ArgumentException when the key is already
							// present. Two entries with the same key in one message therefore make
							// Decode stop partway, with the earlier entries already in states.
							this.states.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					} break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.states.Clear();
		}
	}
	#endregion
	#region 请求消息 (Request)
	/// <summary>
	/// Request whose Encode writes up to seven fields. Two of them, targetMailbox and extraInfo,
	/// are nested messages that encode themselves inside a length-delimited frame.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType(nameof(UseUnionSkillAck))]
	public sealed class UseUnionSkillReq: GARBEZO.Google.Protobuf.IRequest {
		/// <summary>发起技能的编队实体</summary>
		public EntityUnitMailBox targetMailbox { get; set; }
		/// <summary>技能配置ID</summary>
		public int skillCfgID { get; set; }
		/// <summary>玩家ID</summary>
		public long playerID { get; set; }
		/// <summary>技能额外信息</summary>
		public UnionSkillExtraInfo extraInfo { get; set; }
		/// <summary>联盟ID</summary>
		public long unionID { get; set; }
		/// <summary>玩家名字</summary>
		public string playerName { get; set; } = "";
		/// <summary>
		/// Field 7 as a varint; Decode reads it under tag (7 &lt;&lt; 3) | 0 = 56, and a value of
		/// zero is not sent.
		/// </summary>
		public int serverID { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			// A null sub-message is left out entirely. When one is present, its own Encode writes
			// its fields between WriteMessageStart and WriteMessageEnd, so the reader can bound it
			// by length.
			if (this.targetMailbox != null) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				this.targetMailbox?.Encode(writer);
				writer.WriteMessageEnd();
			}
			if (this.skillCfgID != 0) {
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.skillCfgID);
			}
			if (this.playerID != 0) {
				writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.playerID);
			}
			if (this.extraInfo != null) {
				writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				this.extraInfo?.Encode(writer);
				writer.WriteMessageEnd();
			}
			if (this.unionID != 0) {
				writer.WriteTag(5, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.unionID);
			}
			// Null and empty names are both left out, and Decode resets playerName to an empty
			// string, so a null name comes back as "" after a round trip.
			if (string.IsNullOrEmpty(this.playerName) == false) {
				writer.WriteTag(6, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteString(this.playerName);
			}
			if (this.serverID != 0) {
				writer.WriteTag(7, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.serverID);
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			// Sub-messages are reset to null here and become non-null only if their tag appears in
			// the input.
			targetMailbox = default(EntityUnitMailBox);
			skillCfgID = 0;
			playerID = 0;
			extraInfo = default(UnionSkillExtraInfo);
			unionID = 0;
			playerName = "";
			serverID = 0;
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 10: {
						// A new EntityUnitMailBox is assigned before ReadMessageStart is checked,
						// so the presence of tag 10 alone yields a non-null mailbox, even when its
						// body is not read.
						targetMailbox = new EntityUnitMailBox();
						if (reader.ReadMessageStart()) {
							this.targetMailbox?.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					} break;
					case 16: {
						this.skillCfgID = reader.ReadInt32();
					} break;
					case 24: {
						this.playerID = reader.ReadInt64();
					} break;
					// Tag 34 is (4 << 3) | 2, which is field 4 as LengthDelimited. extraInfo
					// follows the same create-then-read pattern as the mailbox.
					case 34: {
						this.extraInfo = new UnionSkillExtraInfo();
						if (reader.ReadMessageStart()) {
							this.extraInfo?.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					} break;
					case 40: {
						this.unionID = reader.ReadInt64();
					} break;
					case 50: {
						this.playerName = reader.ReadString();
					} break;
					case 56: {
						this.serverID = reader.ReadInt32();
					} break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.targetMailbox = default(EntityUnitMailBox);
			this.skillCfgID = 0;
			this.playerID = 0;
			this.extraInfo = default(UnionSkillExtraInfo);
			this.unionID = 0;
			this.playerName = "";
			this.serverID = 0;
		}
	}
	
	#endregion
	#region 请求响应消息 (Response)
	
	/// <summary>
	/// Response carrying errCode, the skill config id and the player id.
	/// </summary>
	public sealed class UseUnionSkillAck: GARBEZO.Google.Protobuf.IResponse {
		/// <summary>错误码</summary>
		public int errCode { get; set; }
		/// <summary>技能ID</summary>
		public int skillCfgID { get; set; }
		/// <summary>玩家ID</summary>
		public long playerID { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			if (this.errCode != 0) {
				writer.WriteTag(1004, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.errCode);
			}
			if (this.skillCfgID != 0) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.skillCfgID);
			}
			if (this.playerID != 0) {
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.playerID);
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			errCode = 0;
			skillCfgID = 0;
			playerID = 0;
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					// Tags follow this class's own numbering: 8 = (1 << 3) | 0 for skillCfgID and
					// 16 = (2 << 3) | 0 for playerID. The request carries these values as its
					// fields 2 and 3.
					case 8: {
						this.skillCfgID = reader.ReadInt32();
					} break;
					case 16: {
						this.playerID = reader.ReadInt64();
					} break;
					default: {
						if (tag == 8032) {
							this.errCode = reader.ReadInt32();
						} else {
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.errCode = 0;
			this.skillCfgID = 0;
			this.playerID = 0;
		}
	}
	
	#endregion
	#region 通知消息 (Ntf)
	
	/// <summary>
	/// Notification mapping an int32 config id to a nested SkillTriggerData message. Each entry is
	/// a field-1 frame whose value is itself a length-delimited message.
	/// </summary>
	public sealed class UpdateUnionSkillTriggerInfosNtf: GARBEZO.Google.Protobuf.IMessage {
		/// <summary>联盟技的解锁进度信息，每次触发联盟技后更新对应CfgID的数据</summary>
		public System.Collections.Generic.Dictionary<int, SkillTriggerData> infos { get; private set; } = new System.Collections.Generic.Dictionary<int, SkillTriggerData>();
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			foreach(var value in this.infos) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				if (value.Key != 0) {
					writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
					writer.WriteInt32(value.Key);
				}
				// An entry with a null value writes only its key, so the decoder stores that key
				// with a null value.
				if (value.Value != null) {
					writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
					writer.WriteMessageStart();
					value.Value?.Encode(writer);
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			infos.Clear();
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 10: {
						if (reader.ReadMessageStart()) {
							int key = default(int);
							SkillTriggerData value = default(SkillTriggerData);
							uint tag2 = 0;
							while ((tag2 = reader.ReadTag()) != 0) {
								switch (tag2) {
									case 8: {
										key = reader.ReadInt32();
									} break;
									// Tag 18 is field 2 as LengthDelimited. The value object is
									// created before its body is read, so any entry that carries
									// this tag decodes to a non-null SkillTriggerData.
									case 18: {
										value = new SkillTriggerData();
										if (reader.ReadMessageStart()) {
											value?.Decode(reader);
											reader.ReadMessageEnd(false);
										}
									} break;
									default: reader.SkipLastField(); break;
								}
							}
							// As with the ship-state map, a repeated key makes Add throw.
							this.infos.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					} break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.infos.Clear();
		}
	}
	#endregion
	#region 请求消息 (Request)
	/// <summary>
	/// Request carrying only an int64 in field 1; its Ack returns a list of UnionSkillLogInfo
	/// records.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType(nameof(PullUnionSkillLogsAck))]
	public sealed class PullUnionSkillLogsReq: GARBEZO.Google.Protobuf.IRequest {
		/// <summary>玩家ID</summary>
		public long playerID { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			if (this.playerID != 0) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.playerID);
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			playerID = 0;
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						this.playerID = reader.ReadInt64();
					} break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.playerID = 0;
		}
	}
	
	#endregion
	#region 请求响应消息 (Response)
	
	/// <summary>
	/// Response with errCode and a repeated UnionSkillLogInfo field. Each element is written as its
	/// own tag-10 frame instead of being packed.
	/// </summary>
	public sealed class PullUnionSkillLogsAck: GARBEZO.Google.Protobuf.IResponse {
		/// <summary>错误码</summary>
		public int errCode { get; set; }
		/// <summary>联盟技使用情况日志</summary>
		public System.Collections.Generic.
        List<UnionSkillLogInfo> logs { get; private set; } = new System.Collections.Generic.List<UnionSkillLogInfo>();
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			if (this.errCode != 0) {
				writer.WriteTag(1004, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.errCode);
			}
			// A null element still writes an empty frame, because only the Encode call is
			// null-guarded. Decode turns that frame into a new, empty UnionSkillLogInfo, so nulls
			// do not survive a round trip.
			foreach(var value in this.logs) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				value?.Encode(writer);
				writer.WriteMessageEnd();
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			errCode = 0;
			logs.Clear();
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 10: {
						// Each occurrence of tag 10 appends exactly one element in input order, so
						// the list keeps its order across encode and decode.
						UnionSkillLogInfo value = default(UnionSkillLogInfo);
						value = new UnionSkillLogInfo();
						if (reader.ReadMessageStart()) {
							value?.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						this.logs.Add(value);
					} break;
					default: {
						if (tag == 8032) {
							this.errCode = reader.ReadInt32();
						} else {
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.errCode = 0;
			this.logs.Clear();
		}
	}
	
	#endregion
	#region 请求消息 (Request)
	/// <summary>
	/// Request with the task config id as int32 field 1, left out when it is 0.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType(nameof(ReceiveUnionPirateTaskRewardAck))]
	public sealed class ReceiveUnionPirateTaskRewardReq: GARBEZO.Google.Protobuf.IRequest {
		/// <summary>任务唯一ID</summary>
		public int taskCfgID { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			if (this.taskCfgID != 0) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.taskCfgID);
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			taskCfgID = 0;
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						this.taskCfgID = reader.ReadInt32();
					} break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.taskCfgID = 0;
		}
	}
	
	#endregion
	#region 请求响应消息 (Response)
	
	/// <summary>
	/// Response with errCode and a single optional UnionPirateTaskData message in field 1.
	/// </summary>
	public sealed class ReceiveUnionPirateTaskRewardAck: GARBEZO.Google.Protobuf.IResponse {
		/// <summary>错误码</summary>
		public int errCode { get; set; }
		/// <summary>领取任务后推送至客户端的数据</summary>
		public UnionPirateTaskData taskData { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			if (this.errCode != 0) {
				writer.WriteTag(1004, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.errCode);
			}
			if (this.taskData != null) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				this.taskData?.Encode(writer);
				writer.WriteMessageEnd();
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			errCode = 0;
			taskData = default(UnionPirateTaskData);
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 10: {
						// taskData becomes non-null as soon as tag 10 is seen. If the input holds
						// tag 10 twice, the second occurrence replaces the first object instead of
						// merging into it.
						taskData = new UnionPirateTaskData();
						if (reader.ReadMessageStart()) {
							this.taskData?.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					} break;
					default: {
						if (tag == 8032) {
							this.errCode = reader.ReadInt32();
						} else {
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.errCode = 0;
			this.taskData = default(UnionPirateTaskData);
		}
	}
	
	#endregion
	#region 请求消息 (Request)
	/// <summary>
	/// Request with no fields: Encode writes nothing, and Decode only skips whatever tags it meets.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType(nameof(ReceiveUnionPirateTaskAllRewardAck))]
	public sealed class ReceiveUnionPirateTaskAllRewardReq: GARBEZO.Google.Protobuf.IRequest {
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			// The switch has only a default branch, so every field in the input is consumed and
			// discarded.
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
		}
	}
	
	#endregion
	#region 请求响应消息 (Response)
	
	/// <summary>
	/// Response listing several UnionPirateTaskData records, with each element framed on its own,
	/// like the log list in PullUnionSkillLogsAck.
	/// </summary>
	public sealed class ReceiveUnionPirateTaskAllRewardAck: GARBEZO.Google.Protobuf.IResponse {
		/// <summary>错误码</summary>
		public int errCode { get; set; }
		/// <summary>领取任务后推送至客户端的数据</summary>
		public System.Collections.Generic.
        List<UnionPirateTaskData> taskDatas { get; private set; } = new System.Collections.Generic.List<UnionPirateTaskData>();
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			if (this.errCode != 0) {
				writer.WriteTag(1004, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.errCode);
			}
			foreach(var value in this.taskDatas) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				value?.Encode(writer);
				writer.WriteMessageEnd();
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			errCode = 0;
			taskDatas.Clear();
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 10: {
						// The default assignment is replaced at once by a new object, so every
						// tag-10 occurrence adds a non-null element, even when its body is empty.
						UnionPirateTaskData value = default(UnionPirateTaskData);
						value = new UnionPirateTaskData();
						if (reader.ReadMessageStart()) {
							value?.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						this.taskDatas.Add(value);
					} break;
					default: {
						if (tag == 8032) {
							this.errCode = reader.ReadInt32();
						} else {
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.errCode = 0;
			this.taskDatas.Clear();
		}
	}
	
	#endregion
	#region 通知消息 (Ntf)
	
	/// <summary>
	/// Notification with one optional UnionPirateTaskData in field 1; if the field is absent,
	/// taskData stays null after Decode.
	/// </summary>
	public sealed class UnionPirateTaskUpdateDataNtf: GARBEZO.Google.Protobuf.IMessage {
		/// <summary>任务数据</summary>
		public UnionPirateTaskData taskData { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			if (this.taskData != null) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				this.taskData?.Encode(writer);
				writer.WriteMessageEnd();
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			// Reset to null first, so a reused notification that arrives without field 1 does not
			// keep the previous task data.
			taskData = default(UnionPirateTaskData);
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 10: {
						taskData = new UnionPirateTaskData();
						if (reader.ReadMessageStart()) {
							this.taskData?.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					} break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.taskData = default(UnionPirateTaskData);
		}
	}
	
	/// <summary>
	/// Notification with no fields at all: the message type is the only information it carries, and
	/// Decode discards any fields it receives.
	/// </summary>
	public sealed class UnionPirateTaskClearNtf: GARBEZO.Google.Protobuf.IMessage {
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
		}
	}
	#endregion
	#region 请求消息 (Request)
	/// <summary>
	/// Request mixing scalars, three nested messages (playerInfo, enterPos, crossCityInfo) and one
	/// packed int64 list.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType(nameof(PlayerEnterMapAck))]
	public sealed class PlayerEnterMapReq: GARBEZO.Google.Protobuf.IRequest {
		/// <summary>玩家ID</summary>
		public long playerID { get; set; }
		/// <summary>sessionID</summary>
		public string sessionID { get; set; } = "";
		/// <summary>大秘境ID</summary>
		public long cityID { get; set; }
		/// <summary>玩家同步数据</summary>
		public PlayerSyncCityUnitInfo playerInfo { get; set; }
		/// <summary>进入大秘境的位置信息</summary>
		public Vec3 enterPos { get; set; }
		/// <summary>进入大秘境的目标战区ID</summary>
		public long enterPosUnitID { get; set; }
		/// <summary>
		/// mapTroopIds is field 8 in packed form: it is always written, even when empty, and is
		/// decoded by reading int64 values up to the frame's limit.
		/// </summary>
		public System.Collections.Generic.List<long> mapTroopIds { get; private set; } = new System.Collections.Generic.List<long>();
		public bool needRefreshCityPos { get; set; }
		/// <summary>客户端下发的服务器ID</summary>
		public int serverId { get; set; }
		/// <summary>sessionID、玩家ID和玩家名称的集合，跨服服务器鉴权用</summary>
		public CrossCityInfo crossCityInfo { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			if (this.playerID != 0) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.playerID);
			}
			// sessionID follows the same rule as the other strings here: null or empty is left
			// out, and Decode restores it as "".
			if (string.IsNullOrEmpty(this.sessionID) == false) {
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteString(this.sessionID);
			}
			if (this.cityID != 0) {
				writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.cityID);
			}
			if (this.playerInfo != null) {
				writer.WriteTag(5, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				this.playerInfo?.Encode(writer);
				writer.WriteMessageEnd();
			}
			if (this.enterPos != null) {
				writer.WriteTag(6, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				this.enterPos?.Encode(writer);
				writer.WriteMessageEnd();
			}
			if (this.enterPosUnitID != 0) {
				writer.WriteTag(7, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.enterPosUnitID);
			}
			// The tag for this frame is (8 << 3) | 2 = 66, the case Decode uses. An empty
			// mapTroopIds list still costs the tag and a zero length.
			writer.WriteTag(8, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
			writer.WriteMessageStart();
			foreach(var value in this.mapTroopIds) {
				writer.WriteInt64(value);
			}
			writer.WriteMessageEnd();
			// needRefreshCityPos is written only when true, since false is the default; Decode
			// reads it back under tag (9 << 3) | 0 = 72.
			if (this.needRefreshCityPos != false) {
				writer.WriteTag(9, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteBool(this.needRefreshCityPos);
			}
			if (this.serverId != 0) {
				writer.WriteTag(10, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.serverId);
			}
			if (this.crossCityInfo != null) {
				writer.WriteTag(11, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				this.crossCityInfo?.Encode(writer);
				writer.WriteMessageEnd();
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			// All ten fields are reset first, and mapTroopIds is cleared in place, so a reused
			// request does not carry troop ids from an earlier decode.
			playerID = 0;
			sessionID = "";
			cityID = 0;
			playerInfo = default(PlayerSyncCityUnitInfo);
			enterPos = default(Vec3);
			enterPosUnitID = 0;
			mapTroopIds.Clear();
			needRefreshCityPos = false;
			serverId = 0;
			crossCityInfo = default(CrossCityInfo);
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						this.playerID = reader.ReadInt64();
					} break;
					case 18: {
						this.sessionID = reader.ReadString();
					} break;
					// Tag 32 is (4 << 3) | 0, which is cityID as varint field 4.
					case 32: {
						this.cityID = reader.ReadInt64();
					} break;
					case 42: {
						this.playerInfo = new PlayerSyncCityUnitInfo();
						if (reader.ReadMessageStart()) {
							this.playerInfo?.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					} break;
					case 50: {
						this.enterPos = new Vec3();
						if (reader.ReadMessageStart()) {
							this.enterPos?.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					} break;
					case 56: {
						this.enterPosUnitID = reader.ReadInt64();
					} break;
					// Packed troop ids: several field-8 frames are appended in order to one list,
					// because the list is cleared only before the loop.
					case 66: {
						if (reader.ReadMessageStart()) {
							while (!reader.ReachedLimit) {
								var value = reader.ReadInt64();
								this.mapTroopIds.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
					} break;
					case 72: {
						this.needRefreshCityPos = reader.ReadBool();
					} break;
					case 80: {
						this.serverId = reader.ReadInt32();
					} break;
					// Tag 90 is (11 << 3) | 2. crossCityInfo is created first and then filled from
					// the nested frame.
					case 90: {
						this.crossCityInfo = new CrossCityInfo();
						if (reader.ReadMessageStart()) {
							this.crossCityInfo?.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					} break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.playerID = 0;
			this.sessionID = "";
			this.cityID = 0;
			this.playerInfo = default(PlayerSyncCityUnitInfo);
			this.enterPos = default(Vec3);
			this.enterPosUnitID = 0;
			this.mapTroopIds.Clear();
			this.needRefreshCityPos = false;
			this.serverId = 0;
			this.crossCityInfo = default(CrossCityInfo);
		}
	}
	
	#endregion
	#region 请求响应消息 (Response)
	
	/// <summary>
	/// Response with errCode, an optional Coord, a packed int64 list, a map from int64 to
	/// TroopSoulData, and three scalars.
	/// </summary>
	public sealed class PlayerEnterMapAck: GARBEZO.Google.Protobuf.IResponse {
		/// <summary>错误码</summary>
		public int errCode { get; set; }
		/// <summary>大秘境在战区内的位置（用于登陆）</summary>
		public Coord cityPos { get; set; }
		/// <summary>成功移除部队ID（移除缓存）</summary>
		public System.Collections.Generic.
        List<long> removedMapTroopIds { get; private set; } = new System.Collections.Generic.List<long>();
		/// <summary>英灵的最新增量数据</summary>
		public System.Collections.Generic.Dictionary<long, TroopSoulData> updateSoulDatas { get; private set; } = new System.Collections.Generic.Dictionary<long, TroopSoulData>();
		/// <summary>true:战区正处于保护阶段（开服保护、中秋保护、国庆保护等）</summary>
		public bool inProtectStage { get; set; }
		/// <summary>副本场景配置ID</summary>
		public int sceneCfgId { get; set; }
		/// <summary>副本场景ID</summary>
		public long sceneId { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			// errCode is written before all other fields even though 1004 is the highest field
			// number; Decode does not depend on the order on the wire.
			if (this.errCode != 0) {
				writer.WriteTag(1004, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.errCode);
			}
			if (this.cityPos != null) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				this.cityPos?.Encode(writer);
				writer.WriteMessageEnd();
			}
			// Field 2 in packed form is always written; its tag (2 << 3) | 2 = 18 matches the
			// decode case.
			writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
			writer.WriteMessageStart();
			foreach(var value in this.removedMapTroopIds) {
				writer.WriteInt64(value);
			}
			writer.WriteMessageEnd();
			// Each map entry is written as a tag-3 frame, with tag (3 << 3) | 2 = 26, holding the
			// key as field 1 and the TroopSoulData as nested field 2.
			foreach(var value in this.updateSoulDatas) {
				writer.WriteTag(3, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
				writer.WriteMessageStart();
				if (value.Key != 0) {
					writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
					writer.WriteInt64(value.Key);
				}
				// A null TroopSoulData value writes only the key, and Decode reads that back as
				// the key mapped to null.
				if (value.Value != null) {
					writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.LengthDelimited);
					writer.WriteMessageStart();
					value.Value?.Encode(writer);
					writer.WriteMessageEnd();
				}
				writer.WriteMessageEnd();
			}
			if (this.inProtectStage != false) {
				writer.WriteTag(4, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteBool(this.inProtectStage);
			}
			if (this.sceneCfgId != 0) {
				writer.WriteTag(5, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.sceneCfgId);
			}
			if (this.sceneId != 0) {
				writer.WriteTag(6, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.sceneId);
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			// Every field, both collections included, is reset before reading, so a reused Ack
			// starts empty.
			errCode = 0;
			cityPos = default(Coord);
			removedMapTroopIds.Clear();
			updateSoulDatas.Clear();
			inProtectStage = false;
			sceneCfgId = 0;
			sceneId = 0;
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 10: {
						cityPos = new Coord();
						if (reader.ReadMessageStart()) {
							this.cityPos?.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					} break;
					case 18: {
						if (reader.ReadMessageStart()) {
							while (!reader.ReachedLimit) {
								var value = reader.ReadInt64();
								this.removedMapTroopIds.Add(value);
							}
							reader.ReadMessageEnd(false);
						}
					} break;
					// For each entry, key and value start as 0 and null. The inner loop fills them
					// from tags 8 and 18, and only then is the pair added.
					case 26: {
						if (reader.ReadMessageStart()) {
							long key = default(long);
							TroopSoulData value = default(TroopSoulData);
							uint tag2 = 0;
							while ((tag2 = reader.ReadTag()) != 0) {
								switch (tag2) {
									case 8: {
										key = reader.ReadInt64();
									} break;
									case 18: {
										value = new TroopSoulData();
										if (reader.ReadMessageStart()) {
											value?.Decode(reader);
											reader.ReadMessageEnd(false);
										}
									} break;
									default: reader.SkipLastField(); break;
								}
							}
							// A duplicate key in the input makes Dictionary.Add throw, which stops
							// Decode with the earlier entries already stored.
							this.updateSoulDatas.Add(key, value);
							reader.ReadMessageEnd(false);
						}
					} break;
					case 32: {
						this.inProtectStage = reader.ReadBool();
					} break;
					case 40: {
						this.sceneCfgId = reader.ReadInt32();
					} break;
					// Tag 48 is (6 << 3) | 0, which is sceneId as int64 field 6.
					case 48: {
						this.sceneId = reader.ReadInt64();
					} break;
					default: {
						// 8032 = (1004 << 3) | 0, the Varint tag of errCode; any other
						// unrecognized tag is skipped.
						if (tag == 8032) {
							this.errCode = reader.ReadInt32();
						} else {
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.errCode = 0;
			this.cityPos = default(Coord);
			this.removedMapTroopIds.Clear();
			this.updateSoulDatas.Clear();
			this.inProtectStage = false;
			this.sceneCfgId = 0;
			this.sceneId = 0;
		}
	}
	
	#endregion
	#region 请求消息 (Request)
	/// <summary>
	/// Request carrying only the player id in field 1; its Ack carries nothing but errCode.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType(nameof(PlayerLeaveMapAck))]
	public sealed class PlayerLeaveMapReq: GARBEZO.Google.Protobuf.IRequest {
		/// <summary>玩家ID</summary>
		public long playerID { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			if (this.playerID != 0) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.playerID);
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			playerID = 0;
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						this.playerID = reader.ReadInt64();
					} break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.playerID = 0;
		}
	}
	
	#endregion
	#region 请求响应消息 (Response)
	
	/// <summary>
	/// Response whose only field is errCode, so an answer with errCode 0 encodes to zero bytes.
	/// </summary>
	public sealed class PlayerLeaveMapAck: GARBEZO.Google.Protobuf.IResponse {
		/// <summary>错误码</summary>
		public int errCode { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			if (this.errCode != 0) {
				writer.WriteTag(1004, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.errCode);
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			errCode = 0;
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					default: {
						// There are no case labels, so every tag except 8032 is skipped, and
						// errCode is read only from that one tag.
						if (tag == 8032) {
							this.errCode = reader.ReadInt32();
						} else {
							reader.SkipLastField();
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.errCode = 0;
		}
	}
	
	#endregion
	#region 请求消息 (Request)
	/// <summary>
	/// Request with an int64 id in field 1 and an int32 config id in field 2, each left out when
	/// zero.
	/// </summary>
	[GARBEZO.Google.Protobuf.ResponseType(nameof(GetActivityUnitPosAck))]
	public sealed class GetActivityUnitPosReq: GARBEZO.Google.Protobuf.IRequest {
		/// <summary>活动实体Id</summary>
		public long activityId { get; set; }
		/// <summary>活动配置Id(SecretRealmUtil.ActivityGuideId是Id + 1000)</summary>
		public int activityCfgId { get; set; }
		/// <summary>
		/// 序列化
		/// </summary>
		/// <param name="writer">Writer.</param>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer) {
			if (this.activityId != 0) {
				writer.WriteTag(1, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt64(this.activityId);
			}
			if (this.activityCfgId != 0) {
				writer.WriteTag(2, GARBEZO.Google.Protobuf.WireFormat.WireType.Varint);
				writer.WriteInt32(this.activityCfgId);
			}
		}
		/// <summary>
		/// 反序列化
		/// </summary>
		/// <param name="reader">reader.</param>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader) {
			// Both fields are reset to 0 before reading. Tag 8 fills activityId and tag 16 = (2 <<
			// 3) | 0 fills activityCfgId.
			activityId = 0;
			activityCfgId = 0;
			uint tag = 0;
			while ((tag = reader.ReadTag()) != 0) {
				switch (tag) {
					case 8: {
						this.activityId = reader.ReadInt64();
					} break;
					case 16: {
						this.activityCfgId = reader.ReadInt32();
					} break;
					default: reader.SkipLastField(); break;
				}
			}
		}
		/// <summary>
		/// 重置
		/// </summary>
		public void Reset() {
			this.activityId = 0;
			this.activityCfgId = 0;
		}
	}
	#endregion
}
