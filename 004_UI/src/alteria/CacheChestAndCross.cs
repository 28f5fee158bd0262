/*
 * Defines request, acknowledgement and notify messages that serialize themselves by hand to and
 * from a GARBEZO protobuf stream. They cover player, union and server cache lookups, chest
 * opening, starting and recalling a cross map, and starting and ending an invade activity. Every
 * type follows one pattern. Encode writes each field that is not at its default as a tag followed
 * by the value. Decode first resets every field, then loops until ReadTag returns 0, dispatching
 * on the tag and skipping unknown tags with SkipLastField. Reset restores the same defaults Decode
 * starts from, and each request's ResponseType attribute names the Ack class that answers it.
 */
namespace alteria
{
	/// <summary>
	/// 向GameServer请求Cache数据
	/// </summary>
	 [GARBEZO.Google.Protobuf.ResponseType("GetPlayerCacheAck")]
	public sealed class GetPlayerCacheReq : GARBEZO.Google.Protobuf.IRequest
	{
		
	 	/// <summary>
	 	/// Filled by the caller. The list instance is created once and is only cleared by Decode
	 	/// and Reset, never replaced, so references held elsewhere keep seeing the message's
	 	/// contents.
	 	/// </summary>
	 	public System.Collections.Generic.List<long> playerIDs { get; private set; } = new System.Collections.Generic.List<long>();
		/// <summary>
		/// 本版本获取数据一定是拉全量，废弃
		/// </summary>
	 	public System.Collections.Generic.List<string> cacheKeys { get; private set; } = new System.Collections.Generic.List<string>();
		/// <summary>
		/// 为了求速度所以增加请求ID
		/// </summary>
		public long reqID { get; set; }
		/// <summary>
		/// 测试渲染地图，查看其他玩家主城用
		/// </summary>
		public bool skipCheckSeaArea { get; set; }

		#region Methods

		/// <summary>
		/// Tags follow the standard protobuf rule of field number times 8 plus wire type. For
		/// example, 24 is field 3 as a varint and 18 is field 2 length-delimited. The order written
		/// is playerIDs, cacheKeys, reqID, then skipCheckSeaArea.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// Tag 10 and its block are written even when playerIDs is empty, so an empty list
			// still produces a tag and an empty block, which Decode reads back as zero IDs.
			writer.WriteTag(10);
			writer.WriteMessageStart();
		 	// IDs go inside the block with no per-item tag, so Decode uses the block's limit, not
		 	// tags, to know where the list stops.
		 	foreach (var item in playerIDs)
		 	{
				writer.WriteInt64(item);
		 	}
			writer.WriteMessageEnd();
		 	// Unlike playerIDs, each key carries its own tag 18, so an empty cacheKeys writes
		 	// nothing at all.
		 	foreach (var item in cacheKeys)
		 	{
				writer.WriteTag(18);
				writer.WriteString(item);
		 	}
			// Zero is the default and is left off the wire. Decode resets reqID to 0 before
			// reading, so an omitted field round-trips to the same value.
			if (reqID != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(reqID);
			}
			if (skipCheckSeaArea != false)
			{
				writer.WriteTag(32);
				writer.WriteBool(skipCheckSeaArea);
			}
		}

		/// <summary>
		/// Clears both lists and resets the scalars before reading, so a reused instance keeps
		/// nothing from an earlier message. Then it reads tags until ReadTag returns 0.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			playerIDs.Clear();
			cacheKeys.Clear();
			reqID = 0;
			skipCheckSeaArea = false;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 10:
					{
						// Reads IDs until the block's limit is reached. If ReadMessageStart
						// returns false, nothing is read and ReadMessageEnd is not called. Several
						// tag 10 blocks in one stream append to the same list, since it is cleared
						// only once at the top.
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								long a = reader.ReadInt64();
								playerIDs.Add(a);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					// Each string arrives under its own tag and is appended in wire order, and
					// duplicates are kept.
					case 18:
					{
						string a = reader.ReadString();
						cacheKeys.Add(a);
						break;
					}
					case 24:
					{
						reqID = reader.ReadInt64();
						break;
					}
					case 32:
					{
						skipCheckSeaArea = reader.ReadBool();
						break;
					}
					// Tags this class does not handle are consumed with SkipLastField, so extra
					// fields in the stream are ignored rather than misread as a known field.
					default:
					{
						reader.SkipLastField();
						break;
					}
				}
			}
		}

		 /// <summary>
		 /// Restores exactly the defaults Decode starts from while keeping the same list instances.
		 /// </summary>
		 public void Reset()
		 {
		 	playerIDs.Clear();
		 	cacheKeys.Clear();
			reqID = 0;
			skipCheckSeaArea = false;
		 }
		#endregion
	}
	/// <summary>
	/// Answer type named by GetPlayerCacheReq's ResponseType attribute. It carries an error code, a
	/// map from player ID to cache info, and a request ID.
	/// </summary>
	public sealed class GetPlayerCacheAck : GARBEZO.Google.Protobuf.IResponse
	{
		/// <summary>
		/// 没有errCode字段时启用会和传不上去的proto冲突
		/// </summary>
		public int errCode { get; set; }
		/// <summary>
		/// 请求玩家缓存信息
		/// </summary>
	 	public System.Collections.Generic.Dictionary<long, PlayerCacheInfoNew> cacheInfos { get; private set; } = new System.Collections.Generic.Dictionary<long, PlayerCacheInfoNew>();
		/// <summary>
		/// 请求ID
		/// </summary>
		public long reqID { get; set; }

		#region Methods

		/// <summary>
		/// errCode goes first under tag 8032, which is field 1004 as a varint, and only when
		/// non-zero. Each dictionary entry is then written as its own tag 10 block, with the key
		/// under tag 8 and the value nested under tag 18, the usual protobuf layout for a map
		/// field.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
		 	foreach (var item in cacheInfos)
		 	{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				{
					// A key of 0 or a null value is left out of the entry. Decode fills missing
					// parts with 0 and null, so an entry 0 to null still travels as an empty tag
					// 10 block.
					if (item.Key != 0L)
					{
						writer.WriteTag(8);
						writer.WriteInt64(item.Key);
					}
					if (item.Value != null)
					{
						writer.WriteTag(18);
						writer.WriteMessageStart();
						{
							if (item.Value != null)
							{
								item.Value.Encode(writer);
							}
						}
						writer.WriteMessageEnd();
					}
				}
				writer.WriteMessageEnd();
		 	}
			if (reqID != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(reqID);
			}
		}

		/// <summary>
		/// Each tag 10 block is one map entry read with its own nested tag loop. The pair is added
		/// only after that loop ends, when both key and value are settled.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			cacheInfos.Clear();
			reqID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 10:
					{
						if (!reader.ReadMessageStart())
						{
							break;
						}
						{
							// Defaults used when the entry block lacks a key or a value field. A
							// block with neither adds key 0 mapped to null.
							long key = 0;
							PlayerCacheInfoNew value = null;
							uint num2;
							while ((num2 = reader.ReadTag()) != 0)
							{
								switch (num2)
								{
									case 8:
									{
										key = reader.ReadInt64();
										break;
									}
									case 18:
									{
										// The value object is created before ReadMessageStart, so
										// even when the start fails the entry maps to an empty
										// PlayerCacheInfoNew rather than null.
										value = new PlayerCacheInfoNew();
										if (reader.ReadMessageStart())
										{
											value.Decode(reader);
											reader.ReadMessageEnd(false);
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
							// Dictionary.Add throws ArgumentException when a key arrives that is
							// already present, for example two entries both lacking tag 8 and so
							// both keyed 0. Decode stops at that point.
							cacheInfos.Add(key, value);
						}
						// Reached only when ReadMessageStart succeeded, because the false branch
						// above leaves with break before this call.
						reader.ReadMessageEnd(false);
						break;
					}
					case 16:
					{
						reqID = reader.ReadInt64();
						break;
					}
					default:
					{
						// errCode's tag 8032 is matched inside default here rather than as its own
						// case. The result is the same, and every other unhandled tag is skipped.
						if (num == 8032)
						{
							errCode = reader.ReadInt32();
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
			errCode = 0;
		 	cacheInfos.Clear();
			reqID = 0;
		 }
		#endregion
	}
	/// <summary>
	/// 向联盟服发起查询联盟信息
	/// </summary>
	 [GARBEZO.Google.Protobuf.ResponseType("GetUnionCacheAck")]
	public sealed class GetUnionCacheReq : GARBEZO.Google.Protobuf.IRequest
	{
		
	 	public System.Collections.Generic.List<long> unionIDs { get; private set; } = new System.Collections.Generic.List<long>();
		/// <summary>
		/// 测试渲染地图，查看其他玩家主城用
		/// </summary>
		public bool skipCheckSeaArea { get; set; }

		#region Methods

		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			// unionIDs uses the same block layout as playerIDs: one tag 10, then bare values. It
			// is therefore emitted even when the list is empty.
			writer.WriteTag(10);
			writer.WriteMessageStart();
		 	foreach (var item in unionIDs)
		 	{
				writer.WriteInt64(item);
		 	}
			writer.WriteMessageEnd();
			// skipCheckSeaArea is field 2 here (tag 16), not field 4 as in GetPlayerCacheReq, so
			// the two requests do not share tag numbers for the same-named flag.
			if (skipCheckSeaArea != false)
			{
				writer.WriteTag(16);
				writer.WriteBool(skipCheckSeaArea);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			unionIDs.Clear();
			skipCheckSeaArea = false;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 10:
					{
						// Same limit-bounded read as in GetPlayerCacheReq. A second tag 10 block
						// appends to unionIDs instead of replacing it.
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								long a = reader.ReadInt64();
								unionIDs.Add(a);
							}
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 16:
					{
						skipCheckSeaArea = reader.ReadBool();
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
		 	unionIDs.Clear();
			skipCheckSeaArea = false;
		 }
		#endregion
	}
	/// <summary>
	/// Results come back as a plain list rather than a map keyed by ID, and this answer has no
	/// reqID field.
	/// </summary>
	public sealed class GetUnionCacheAck : GARBEZO.Google.Protobuf.IResponse
	{
		public int errCode { get; set; }
		/// <summary>
		/// 联盟缓存信息
		/// </summary>
	 	public System.Collections.Generic.List<UnionCacheInfo> cacheInfos { get; private set; } = new System.Collections.Generic.List<UnionCacheInfo>();

		#region Methods

		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
		 	// Each element gets its own tag 10 block. A null element still writes an empty block,
		 	// which Decode turns into a default UnionCacheInfo.
		 	foreach (var item in cacheInfos)
		 	{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (item != null)
				{
					item.Encode(writer);
				}
				writer.WriteMessageEnd();
		 	}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			cacheInfos.Clear();
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 10:
					{
						// The element is created and added even when ReadMessageStart fails, so
						// the list gains exactly one entry per tag 10 field read.
						var a = new UnionCacheInfo();
						if (reader.ReadMessageStart())
						{
							a.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						cacheInfos.Add(a);
						break;
					}
					default:
					{
						if (num == 8032)
						{
							errCode = reader.ReadInt32();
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
			errCode = 0;
		 	cacheInfos.Clear();
		 }
		#endregion
	}
	/// <summary>
	/// 向服务器信息拉取缓存
	/// </summary>
	 [GARBEZO.Google.Protobuf.ResponseType("GetServerRecordCacheAck")]
	public sealed class GetServerRecordCacheReq : GARBEZO.Google.Protobuf.IRequest
	{
		public int serverId { get; set; }
	 	public System.Collections.Generic.List<string> cacheKeys { get; private set; } = new System.Collections.Generic.List<string>();
		/// <summary>
		/// 请求ID
		/// </summary>
		public long reqID { get; set; }

		#region Methods

		/// <summary>
		/// Unlike the player and union requests, every field here is a plain tagged value with no
		/// block, so a request with serverId 0, no keys and reqID 0 encodes to nothing.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (serverId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(serverId);
			}
		 	foreach (var item in cacheKeys)
		 	{
				writer.WriteTag(18);
				writer.WriteString(item);
		 	}
			if (reqID != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(reqID);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			serverId = 0;
			cacheKeys.Clear();
			reqID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						serverId = reader.ReadInt32();
						break;
					}
					case 18:
					{
						string a = reader.ReadString();
						cacheKeys.Add(a);
						break;
					}
					case 24:
					{
						reqID = reader.ReadInt64();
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
			serverId = 0;
		 	cacheKeys.Clear();
			reqID = 0;
		 }
		#endregion
	}
	public sealed class GetServerRecordCacheAck : GARBEZO.Google.Protobuf.IResponse
	{
		/// <summary>
		/// 没有errCode字段时启用会和传不上去的proto冲突
		/// </summary>
		public int errCode { get; set; }
		public int serverId { get; set; }
		/// <summary>
		/// 服务器缓存信息
		/// </summary>
		public ServerRecordCacheInfo serverRecordInfo { get; set; }
		/// <summary>
		/// 请求ID
		/// </summary>
		public long reqID { get; set; }

		#region Methods

		/// <summary>
		/// The nested ServerRecordCacheInfo is written inside a tag 18 block only when it is
		/// non-null. A null record is absent from the wire and decodes back to null.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (serverId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(serverId);
			}
			if (serverRecordInfo != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				{
					if (serverRecordInfo != null)
					{
						serverRecordInfo.Encode(writer);
					}
				}
				writer.WriteMessageEnd();
			}
			if (reqID != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(reqID);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			serverId = 0;
			serverRecordInfo = null;
			reqID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					// Tag 8032 has its own case here, while the other Ack types test it inside
					// default. Both routes read errCode the same way.
					case 8032:
					{
						errCode = reader.ReadInt32();
						break;
					}
					case 8:
					{
						serverId = reader.ReadInt32();
						break;
					}
					case 18:
					{
						// A new record is assigned on every tag 18, so if the field appears twice
						// the last block wins and the two are not merged.
						serverRecordInfo = new ServerRecordCacheInfo();
						if (reader.ReadMessageStart())
						{
							serverRecordInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					case 24:
					{
						reqID = reader.ReadInt64();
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
			errCode = 0;
			serverId = 0;
			serverRecordInfo = null;
			reqID = 0;
		 }
		#endregion
	}
	/// <summary>
	/// 公共proto
	/// 游戏服发起开启随机宝箱  不管开启成功失败都会收到 OpenChestAck
	/// </summary>
	 [GARBEZO.Google.Protobuf.ResponseType("OpenChestAck")]
	public sealed class OpenChestReq : GARBEZO.Google.Protobuf.IRequest
	{
		public int chestID { get; set; }
		public bool useGem { get; set; }

		#region Methods

		/// <summary>
		/// With chestID 0 and useGem false the message encodes to nothing, and Decode of an empty
		/// stream gives back the same defaults.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (chestID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(chestID);
			}
			if (useGem != false)
			{
				writer.WriteTag(16);
				writer.WriteBool(useGem);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			chestID = 0;
			useGem = false;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						chestID = reader.ReadInt32();
						break;
					}
					case 16:
					{
						useGem = reader.ReadBool();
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
			chestID = 0;
			useGem = false;
		 }
		#endregion
	}
	public sealed class OpenChestAck : GARBEZO.Google.Protobuf.IResponse
	{
		public int errCode { get; set; }
		public int chestID { get; set; }

		#region Methods

		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (chestID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(chestID);
			}
		}

		/// <summary>
		/// A message carrying only tag 8032 decodes to that errCode with chestID 0.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			chestID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						chestID = reader.ReadInt32();
						break;
					}
					default:
					{
						if (num == 8032)
						{
							errCode = reader.ReadInt32();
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
			errCode = 0;
			chestID = 0;
		 }
		#endregion
	}
	/// <summary>
	/// 游戏服发起开跨服标准活动地图(是否发起取决于游戏服活动是否属于跨服活动)
	/// </summary>
	 [GARBEZO.Google.Protobuf.ResponseType("StartCrossAck")]
	public sealed class StartCrossReq : GARBEZO.Google.Protobuf.IRequest
	{
		/// <summary>
		/// 服务器ID
		/// </summary>
		public int serverID { get; set; }
		/// <summary>
		/// 活动结束时间
		/// </summary>
		public long endTime { get; set; }
		public long activityID { get; set; }

		#region Methods

		/// <summary>
		/// Fields go out in tag order 8, 16, 24, and each one is skipped when it is zero.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (serverID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(serverID);
			}
			if (endTime != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(endTime);
			}
			if (activityID != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(activityID);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			serverID = 0;
			endTime = 0;
			activityID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						serverID = reader.ReadInt32();
						break;
					}
					case 16:
					{
						endTime = reader.ReadInt64();
						break;
					}
					case 24:
					{
						activityID = reader.ReadInt64();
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
			serverID = 0;
			endTime = 0;
			activityID = 0;
		 }
		#endregion
	}
	public sealed class StartCrossAck : GARBEZO.Google.Protobuf.IResponse
	{
		public int errCode { get; set; }
		/// <summary>
		/// 标准活动的跨服服务器ID
		/// </summary>
		public int serverID { get; set; }
		/// <summary>
		/// 同步信息
		/// </summary>
		public CrossMapSyncInfo syncInfo { get; set; }

		#region Methods

		/// <summary>
		/// syncInfo sits under tag 18 here but under tag 10 in StartRecallCrossAck and
		/// CrossMapSyncInfoNtf, so the nested CrossMapSyncInfo has no single field number across
		/// messages.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (serverID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(serverID);
			}
			if (syncInfo != null)
			{
				writer.WriteTag(18);
				writer.WriteMessageStart();
				{
					if (syncInfo != null)
					{
						syncInfo.Encode(writer);
					}
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			serverID = 0;
			syncInfo = null;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						serverID = reader.ReadInt32();
						break;
					}
					case 18:
					{
						// A new CrossMapSyncInfo is assigned before ReadMessageStart, so syncInfo
						// becomes non-null whenever tag 18 is seen, even if its block cannot be
						// opened.
						syncInfo = new CrossMapSyncInfo();
						if (reader.ReadMessageStart())
						{
							syncInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					default:
					{
						if (num == 8032)
						{
							errCode = reader.ReadInt32();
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
			errCode = 0;
			serverID = 0;
			syncInfo = null;
		 }
		#endregion
	}
	/// <summary>
	/// 游戏服不主动请求同步数据，由外服把户口数据准备好的时候，推送通知
	/// </summary>
	public sealed class StartCrossNtf : GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// Implements IMessage rather than IRequest or IResponse, and names no response type.
		/// </summary>
		public long crossMapID { get; set; }
		/// <summary>
		/// 配置表ID
		/// </summary>
		public long sceneID { get; set; }

		#region Methods

		/// <summary>
		/// Both IDs are 64-bit varints under tags 8 and 16, and each is omitted at zero.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (crossMapID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(crossMapID);
			}
			if (sceneID != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(sceneID);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			crossMapID = 0;
			sceneID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						crossMapID = reader.ReadInt64();
						break;
					}
					case 16:
					{
						sceneID = reader.ReadInt64();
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
			crossMapID = 0;
			sceneID = 0;
		 }
		#endregion
	}
	/// <summary>
	/// 游戏服发起回跨服请求 目前约定为只有开权限的人能开
	/// </summary>
	 [GARBEZO.Google.Protobuf.ResponseType("StartRecallCrossAck")]
	public sealed class StartRecallCrossReq : GARBEZO.Google.Protobuf.IRequest
	{

		#region Methods

		/// <summary>
		/// The request has no fields, so nothing is written and it travels as an empty message.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			// Any tags present are consumed and discarded, so the reader still reaches the end of
			// the message.
			while (reader.ReadTag() != 0)
			{
				reader.SkipLastField();
			}
		}

		 public void Reset()
		 {
		 }
		#endregion
	}
	public sealed class StartRecallCrossAck : GARBEZO.Google.Protobuf.IResponse
	{
		public int errCode { get; set; }
		public CrossMapSyncInfo syncInfo { get; set; }

		#region Methods

		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (syncInfo != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				{
					if (syncInfo != null)
					{
						syncInfo.Encode(writer);
					}
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			syncInfo = null;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					// syncInfo is read from tag 10 here. A second tag 10 replaces the first object
					// instead of merging into it.
					case 10:
					{
						syncInfo = new CrossMapSyncInfo();
						if (reader.ReadMessageStart())
						{
							syncInfo.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						break;
					}
					default:
					{
						if (num == 8032)
						{
							errCode = reader.ReadInt32();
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
			errCode = 0;
			syncInfo = null;
		 }
		#endregion
	}
	/// <summary>
	/// 推送数据刷新的Notify
	/// </summary>
	public sealed class CrossMapSyncInfoNtf : GARBEZO.Google.Protobuf.IMessage
	{
		public CrossMapSyncInfo syncInfo { get; set; }

		#region Methods

		/// <summary>
		/// A null syncInfo encodes to an empty message, and an empty message decodes back to null.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (syncInfo != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				{
					if (syncInfo != null)
					{
						syncInfo.Encode(writer);
					}
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			syncInfo = null;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 10:
					{
						syncInfo = new CrossMapSyncInfo();
						if (reader.ReadMessageStart())
						{
							syncInfo.Decode(reader);
							reader.ReadMessageEnd(false);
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
			syncInfo = null;
		 }
		#endregion
	}
	/// <summary>
	/// 外服发起返回内服的Notify
	/// </summary>
	public sealed class StartRecallCrossNtf : GARBEZO.Google.Protobuf.IMessage
	{
		/// <summary>
		/// 是否进入内服地图
		/// </summary>
		public bool enterMap { get; set; }
		/// <summary>
		/// 跳过去目标地图ID
		/// </summary>
		public long ownMapID { get; set; }
		/// <summary>
		/// 跳回退出时间
		/// </summary>
		public long exitTime { get; set; }
		/// <summary>
		/// 配置表ID
		/// </summary>
		public long sceneID { get; set; }

		#region Methods

		/// <summary>
		/// Field numbers run 1, 2 and 3, then jump to 5 (tag 40 for sceneID). No field 4 is read or
		/// written here, so a tag 32 arriving in the stream is skipped by Decode.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (enterMap != false)
			{
				writer.WriteTag(8);
				writer.WriteBool(enterMap);
			}
			if (ownMapID != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(ownMapID);
			}
			if (exitTime != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(exitTime);
			}
			if (sceneID != 0L)
			{
				writer.WriteTag(40);
				writer.WriteInt64(sceneID);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			enterMap = false;
			ownMapID = 0;
			exitTime = 0;
			sceneID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						enterMap = reader.ReadBool();
						break;
					}
					case 16:
					{
						ownMapID = reader.ReadInt64();
						break;
					}
					case 24:
					{
						exitTime = reader.ReadInt64();
						break;
					}
					case 40:
					{
						sceneID = reader.ReadInt64();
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
			enterMap = false;
			ownMapID = 0;
			exitTime = 0;
			sceneID = 0;
		 }
		#endregion
	}
	/// <summary>
	/// 更新当前地图和活动信息
	/// </summary>
	public sealed class UpdateCrossInfoNtf : GARBEZO.Google.Protobuf.IMessage
	{
		public int serverID { get; set; }
		public long crossActivityID { get; set; }
		public long crossSceneID { get; set; }
		/// <summary>
		/// 跨服宝石战Buff影响阵营ID
		/// </summary>
		public int crossKvkWonderID { get; set; }
		/// <summary>
		/// 当前地图结束时间
		/// </summary>
		public long crossEndTime { get; set; }

		#region Methods

		/// <summary>
		/// Five scalar fields are written under tags 8 through 40 in declaration order, each
		/// omitted at its zero default.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (serverID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(serverID);
			}
			if (crossActivityID != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(crossActivityID);
			}
			if (crossSceneID != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(crossSceneID);
			}
			if (crossKvkWonderID != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(crossKvkWonderID);
			}
			if (crossEndTime != 0L)
			{
				writer.WriteTag(40);
				writer.WriteInt64(crossEndTime);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			serverID = 0;
			crossActivityID = 0;
			crossSceneID = 0;
			crossKvkWonderID = 0;
			crossEndTime = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						serverID = reader.ReadInt32();
						break;
					}
					case 16:
					{
						crossActivityID = reader.ReadInt64();
						break;
					}
					case 24:
					{
						crossSceneID = reader.ReadInt64();
						break;
					}
					case 32:
					{
						crossKvkWonderID = reader.ReadInt32();
						break;
					}
					case 40:
					{
						crossEndTime = reader.ReadInt64();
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
			serverID = 0;
			crossActivityID = 0;
			crossSceneID = 0;
			crossKvkWonderID = 0;
			crossEndTime = 0;
		 }
		#endregion
	}
	/// <summary>
	/// 内服通知中转那边，不关心具体的活动信息，只会开活动
	/// </summary>
	 [GARBEZO.Google.Protobuf.ResponseType("M2GStartActivityInvadeAck")]
	public sealed class M2GStartActivityInvadeReq : GARBEZO.Google.Protobuf.IRequest
	{
		public long activityId { get; set; }
		public long invadeStartTime { get; set; }
		public long invadeEndTime { get; set; }
		public long startTime { get; set; }
		public long endTime { get; set; }
		public int activityCfgId { get; set; }

		#region Methods

		/// <summary>
		/// Wire order follows field numbers, not declaration order. activityCfgId is field 2 (tag
		/// 16) and is written right after activityId, while the four time values take fields 3 to
		/// 6.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (activityCfgId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(activityCfgId);
			}
			if (invadeStartTime != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(invadeStartTime);
			}
			if (invadeEndTime != 0L)
			{
				writer.WriteTag(32);
				writer.WriteInt64(invadeEndTime);
			}
			if (startTime != 0L)
			{
				writer.WriteTag(40);
				writer.WriteInt64(startTime);
			}
			if (endTime != 0L)
			{
				writer.WriteTag(48);
				writer.WriteInt64(endTime);
			}
		}

		/// <summary>
		/// The order of tags on the wire does not matter here. Each case assigns its own property,
		/// and a tag that appears twice keeps its last value.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			activityId = 0L;
			activityCfgId = 0;
			invadeStartTime = 0L;
			invadeEndTime = 0L;
			startTime = 0L;
			endTime = 0L;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
						break;
					}
					case 16:
					{
						activityCfgId = reader.ReadInt32();
						break;
					}
					case 24:
					{
						invadeStartTime = reader.ReadInt64();
						break;
					}
					case 32:
					{
						invadeEndTime = reader.ReadInt64();
						break;
					}
					case 40:
					{
						startTime = reader.ReadInt64();
						break;
					}
					case 48:
					{
						endTime = reader.ReadInt64();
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
			activityId = 0L;
			activityCfgId = 0;
			invadeStartTime = 0L;
			invadeEndTime = 0L;
			startTime = 0L;
			endTime = 0L;
		 }
		#endregion
	}
	public sealed class M2GStartActivityInvadeAck : GARBEZO.Google.Protobuf.IResponse
	{
		public int errCode { get; set; }
		public long activityId { get; set; }

		#region Methods

		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
		}

		/// <summary>
		/// Only activityId and errCode come back. An activityId of 0 is left off the wire and
		/// decodes to 0.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0L;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
						break;
					}
					default:
					{
						if (num == 8032)
						{
							errCode = reader.ReadInt32();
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
			errCode = 0;
			activityId = 0L;
		 }
		#endregion
	}
	/// <summary>
	/// 内服发起通知跨服结束活动
	/// </summary>
	 [GARBEZO.Google.Protobuf.ResponseType("M2GEndActivityInvadeAck")]
	public sealed class M2GEndActivityInvadeReq : GARBEZO.Google.Protobuf.IRequest
	{
		public long activityId { get; set; }
		public int activityCfgId { get; set; }

		#region Methods

		/// <summary>
		/// Uses the same tags for activityId and activityCfgId as M2GStartActivityInvadeReq, 8 and
		/// 16, and carries none of its time fields.
		/// </summary>
		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
			if (activityCfgId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(activityCfgId);
			}
		}

		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			activityId = 0L;
			activityCfgId = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
						break;
					}
					case 16:
					{
						activityCfgId = reader.ReadInt32();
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
			activityId = 0L;
			activityCfgId = 0;
		 }
		#endregion
	}
	public sealed class M2GEndActivityInvadeAck : GARBEZO.Google.Protobuf.IResponse
	{
		public int errCode { get; set; }
		public long activityId { get; set; }

		#region Methods

		public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (activityId != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}
		}

		/// <summary>
		/// Matches M2GStartActivityInvadeAck field for field: activityId at tag 8, and errCode at
		/// 8032 matched inside default.
		/// </summary>
		public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
		{
			errCode = 0;
			activityId = 0L;
			uint num;
			while ((num = reader.ReadTag()) != 0)
			{
				switch (num)
				{
					case 8:
					{
						activityId = reader.ReadInt64();
						break;
					}
					default:
					{
						if (num == 8032)
						{
							errCode = reader.ReadInt32();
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
			errCode = 0;
			activityId = 0L;
		 }
		#endregion
	}
}
