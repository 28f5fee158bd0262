/*
 * Defines protobuf-style message classes for cross-server activities and their update
 * notifications, each encoding itself field by field through a CodedOutputStream and decoding from
 * a CodedInputStream. Encode writes fields in ascending field-number order. It leaves out zero or
 * null values, writes repeated numbers as one packed length-delimited block, and wraps each nested
 * message or map entry in WriteMessageStart/WriteMessageEnd. Decode first clears every field and
 * then reads tags until ReadTag returns 0, so one instance can be reused for many messages. Nested
 * objects such as GlobalActivityData delegate to their child types' own Encode and Decode while
 * the parent manages the length framing. Reset performs the same clearing that Decode does before
 * reading.
 */
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;


namespace alteria
{
	/// <summary>
	/// Top-level record for one cross-server activity, with scalar ids and times, a packed list of
	/// server ids, and optional nested payloads of which only the non-null ones are written. The
	/// wire tag for each property is (field number &lt;&lt; 3) | wire type; for example cfgId uses
	/// tag 16, which is field 2 with wire type 0 (varint).
	/// </summary>
	public sealed class GlobalActivityData : IMessage
	{
		public long id { get; set; }
		public int cfgId { get; set; }
		public long startTime { get; set; }
		public long endTime { get; set; }
		public long actvEndShowTime { get; set; }
		public long arkActivityId { get; set; }
		/// <summary>
		/// The setter is private, so the same list instance lives for the object's whole life.
		/// Decode and Reset empty it rather than replacing it, so a caller holding this reference
		/// sees it emptied.
		/// </summary>
		public List<int> serverIds { get; private set; } = new List<int>();
		/// <summary>
		/// Each nested payload is optional: null means absent on the wire. After Decode, a property
		/// is non-null only if its tag appeared in the stream.
		/// </summary>
		public GlobalActivityKvkData kvkData { get; set; }
		public GlobalActivityCrossPrepareData prepareData { get; set; }
		public GlobalActivityRelationData relationData { get; set; }
		public GlobalActivityInvadeData invadeData { get; set; }
		public GlobalActivityKvkSeasonData kvkSeasonData { get; set; }
		public GlobalActivityDonateData donateData { get; set; }
		public GlobalActivityTransportData transportData { get; set; }
		public GlobalActivityWishingPoolData wishingPoolData { get; set; }
		public GlobalActivityGvGData gvgData { get; set; }
		public int groupID { get; set; }
		public ServerActivityWonderScoreData wonderScoreData { get; set; }

		/// <summary>
		/// Writes each property under a fixed tag. Scalars are written as a tag plus a varint, and
		/// nested messages as a tag plus a length-framed body filled by the child's own Encode. The
		/// reader does not depend on field order, but keeping ascending order keeps output stable.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			// Zero is the default, so it is skipped entirely; a decoded instance then shows 0
			// because Decode clears fields first. For example, id = 0 produces no bytes, and id =
			// 5 produces tag 8 then varint 5.
			if (id != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(id);
			}

			if (cfgId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(cfgId);
			}

			if (startTime != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt64(startTime);
			}

			if (endTime != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt64(endTime);
			}

			if (actvEndShowTime != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt64(actvEndShowTime);
			}

			if (arkActivityId != 0)
			{
				writer.WriteTag(48);
				writer.WriteInt64(arkActivityId);
			}

			// Tag 58 is field 7 with wire type 2 (length-delimited). Unlike the scalars, this
			// block is written even when serverIds is empty, so an empty list still emits the tag
			// and a zero-length body.
			writer.WriteTag(58);
			writer.WriteMessageStart();
			foreach (var item in serverIds)
			{
				writer.WriteInt32(item);
			}
			writer.WriteMessageEnd();

			// A nested message is framed by WriteMessageStart/WriteMessageEnd so the reader can
			// bound the child's Decode with a length limit.
			if (kvkData != null)
			{
				writer.WriteTag(66);
				writer.WriteMessageStart();
				if (kvkData != null)
				{
					kvkData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}

			if (prepareData != null)
			{
				writer.WriteTag(74);
				writer.WriteMessageStart();
				if (prepareData != null)
				{
					prepareData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}

			if (relationData != null)
			{
				writer.WriteTag(82);
				writer.WriteMessageStart();
				if (relationData != null)
				{
					relationData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}

			if (invadeData != null)
			{
				writer.WriteTag(90);
				writer.WriteMessageStart();
				if (invadeData != null)
				{
					invadeData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}

			if (kvkSeasonData != null)
			{
				writer.WriteTag(98);
				writer.WriteMessageStart();
				if (kvkSeasonData != null)
				{
					kvkSeasonData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}

			if (donateData != null)
			{
				writer.WriteTag(106);
				writer.WriteMessageStart();
				if (donateData != null)
				{
					donateData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}

			if (transportData != null)
			{
				writer.WriteTag(114);
				writer.WriteMessageStart();
				if (transportData != null)
				{
					transportData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}

			if (wishingPoolData != null)
			{
				writer.WriteTag(122);
				writer.WriteMessageStart();
				if (wishingPoolData != null)
				{
					wishingPoolData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}

			if (gvgData != null)
			{
				// 130 is field 16 with wire type 2 (16 << 3 = 128, plus 2). It is above 127, so as
				// a varint the tag takes two bytes.
				writer.WriteTag(130);
				writer.WriteMessageStart();
				if (gvgData != null)
				{
					gvgData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}

			// groupID is field 17 as a varint (17 << 3 = 136). It is written after gvgData so the
			// output stays in field-number order.
			if (groupID != 0)
			{
				writer.WriteTag(136);
				writer.WriteInt32(groupID);
			}

			if (wonderScoreData != null)
			{
				writer.WriteTag(146);
				writer.WriteMessageStart();
				if (wonderScoreData != null)
				{
					wonderScoreData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		/// <summary>
		/// Clears all state, then dispatches on each tag until the stream or the current length
		/// limit ends. A tag seen twice overwrites scalars and nested objects with the later value,
		/// while packed-list tags append to the existing list.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			id = 0;
			cfgId = 0;
			startTime = 0;
			endTime = 0;
			actvEndShowTime = 0;
			arkActivityId = 0;
			serverIds.Clear();
			kvkData = null;
			prepareData = null;
			relationData = null;
			invadeData = null;
			kvkSeasonData = null;
			donateData = null;
			transportData = null;
			wishingPoolData = null;
			gvgData = null;
			groupID = 0;
			wonderScoreData = null;
			uint num;
			// ReadTag returns 0 at the end of the input or at the end of an enclosing message's
			// limit, which ends the loop for nested decodes.
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						{
							id = (long)reader.ReadInt64();
							break;
						}
					case 16:
						{
							cfgId = (int)reader.ReadInt32();
							break;
						}
					case 24:
						{
							startTime = (long)reader.ReadInt64();
							break;
						}
					case 32:
						{
							endTime = (long)reader.ReadInt64();
							break;
						}
					case 40:
						{
							actvEndShowTime = (long)reader.ReadInt64();
							break;
						}
					case 48:
						{
							arkActivityId = (long)reader.ReadInt64();
							break;
						}
					case 58:
						{
							// The packed body is read as consecutive varints until ReachedLimit
							// reports the block's end. ReadMessageEnd is called only when
							// ReadMessageStart succeeded, keeping the start and end calls paired.
							bool b = reader.ReadMessageStart();
							if (b)
							{
								while (!reader.ReachedLimit)
								{
									int value = (int)reader.ReadInt32();
									serverIds.Add(value);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 66:
						{
							// The new object is assigned before its body is read. If
							// ReadMessageStart returns false, kvkData stays as an empty non-null
							// instance with nothing read into it.
							GlobalActivityKvkData value = new GlobalActivityKvkData();
							kvkData = value;
							bool b = reader.ReadMessageStart();
							if (b)
							{
								kvkData.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 74:
						{
							GlobalActivityCrossPrepareData value = new GlobalActivityCrossPrepareData();
							prepareData = value;
							bool b = reader.ReadMessageStart();
							if (b)
							{
								prepareData.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 82:
						{
							GlobalActivityRelationData value = new GlobalActivityRelationData();
							relationData = value;
							bool b = reader.ReadMessageStart();
							if (b)
							{
								relationData.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 90:
						{
							GlobalActivityInvadeData value = new GlobalActivityInvadeData();
							invadeData = value;
							bool b = reader.ReadMessageStart();
							if (b)
							{
								invadeData.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 98:
						{
							GlobalActivityKvkSeasonData value = new GlobalActivityKvkSeasonData();
							kvkSeasonData = value;
							bool b = reader.ReadMessageStart();
							if (b)
							{
								kvkSeasonData.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 106:
						{
							GlobalActivityDonateData value = new GlobalActivityDonateData();
							donateData = value;
							bool b = reader.ReadMessageStart();
							if (b)
							{
								donateData.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 114:
						{
							GlobalActivityTransportData value = new GlobalActivityTransportData();
							transportData = value;
							bool b = reader.ReadMessageStart();
							if (b)
							{
								transportData.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 122:
						{
							GlobalActivityWishingPoolData value = new GlobalActivityWishingPoolData();
							wishingPoolData = value;
							bool b = reader.ReadMessageStart();
							if (b)
							{
								wishingPoolData.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 130:
						{
							GlobalActivityGvGData value = new GlobalActivityGvGData();
							gvgData = value;
							bool b = reader.ReadMessageStart();
							if (b)
							{
								gvgData.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 136:
						{
							groupID = (int)reader.ReadInt32();
							break;
						}
					case 146:
						{
							ServerActivityWonderScoreData value = new ServerActivityWonderScoreData();
							wonderScoreData = value;
							bool b = reader.ReadMessageStart();
							if (b)
							{
								wonderScoreData.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					// Unknown tags are skipped instead of failing, so streams carrying fields this
					// class does not know still decode.
					default:
						reader.SkipLastField();
						break;
				}

			}
		}

		/// <summary>
		/// Restores the same empty state Decode sets up before reading, leaving serverIds as the
		/// same list object but empty.
		/// </summary>
		public void Reset()
		{
			id = 0;
			cfgId = 0;
			startTime = 0;
			endTime = 0;
			actvEndShowTime = 0;
			arkActivityId = 0;
			serverIds.Clear();
			kvkData = null;
			prepareData = null;
			relationData = null;
			invadeData = null;
			kvkSeasonData = null;
			donateData = null;
			transportData = null;
			wishingPoolData = null;
			gvgData = null;
			groupID = 0;
			wonderScoreData = null;
		}
	}

	/// <summary>
	/// Wrapper carrying a repeated GlobalActivityData under field 2, tag 18 (2 &lt;&lt; 3 | 2).
	/// Each list element is framed as its own length-delimited entry.
	/// </summary>
	public sealed class GlobalActivities : IMessage
	{
		public List<GlobalActivityData> activities { get; private set; } = new List<GlobalActivityData>();

		public void Encode(CodedOutputStream writer)
		{
			foreach (var item in activities)
			{
				// A null element still produces tag 18 with an empty body. On decode that entry
				// becomes a default GlobalActivityData rather than null, so the element count
				// survives a round trip.
				writer.WriteTag(18);
				writer.WriteMessageStart();
				if (item != null)
				{
					item.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			// The list is cleared first, so decoding into a reused instance does not mix in old
			// entries.
			activities.Clear();
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				if (num == 18U)
				{
					GlobalActivityData value = null;
					{
						value = new GlobalActivityData();
						bool b = reader.ReadMessageStart();
						if (b)
						{
							value.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					}
					// The entry is added even when ReadMessageStart returned false, in which case
					// it is a freshly constructed empty GlobalActivityData.
					activities.Add(value);
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			activities.Clear();
		}
	}

	/// <summary>
	/// Basic data for one KvK activity: winners, scene, map server, matched servers, battle status
	/// and optional nested battle info. The layout is the same as GlobalActivityData, with
	/// matchServerIds packed under field 7.
	/// </summary>
	public sealed class KvkActivityBasicData : IMessage
	{
		public long winnerPlayerID { get; set; }
		public long winnerUnionID { get; set; }
		public long sceneID { get; set; }
		public int mapServerId { get; set; }
		public List<int> matchServerIds { get; private set; } = new List<int>();
		public long reviveActivityId { get; set; }
		public KvkBattleState status { get; set; }
		public int voteOpenHour { get; set; }
		public long kvkSeasonActivityID { get; set; }
		public WonderBattleInfo battleInfo { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (winnerPlayerID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(winnerPlayerID);
			}

			if (winnerUnionID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(winnerUnionID);
			}

			if (sceneID != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt64(sceneID);
			}

			if (mapServerId != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(mapServerId);
			}

			if (reviveActivityId != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt64(reviveActivityId);
			}

			// Status is left out when it equals KvkBattleState.Preview. Decode and Reset instead
			// set status to the enum value 0, so a stream without tag 48 decodes as that value.
			if (status != KvkBattleState.Preview)
			{
				writer.WriteTag(48);
				writer.WriteEnum((int)status);
			}

			// Tag 58 is field 7, packed. Like serverIds, this block is written even when
			// matchServerIds is empty.
			writer.WriteTag(58);
			writer.WriteMessageStart();
			foreach (var item in matchServerIds)
			{
				writer.WriteInt32(item);
			}
			writer.WriteMessageEnd();

			if (voteOpenHour != 0)
			{
				writer.WriteTag(64);
				writer.WriteInt32(voteOpenHour);
			}

			if (kvkSeasonActivityID != 0)
			{
				writer.WriteTag(72);
				writer.WriteInt64(kvkSeasonActivityID);
			}

			if (battleInfo != null)
			{
				writer.WriteTag(82);
				writer.WriteMessageStart();
				if (battleInfo != null)
				{
					battleInfo.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		/// <summary>
		/// Same clear-then-read scheme as GlobalActivityData.Decode. The enum is read through
		/// ReadEnum and cast back to KvkBattleState without checking that the number is a defined
		/// member.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			winnerPlayerID = 0;
			winnerUnionID = 0;
			sceneID = 0;
			mapServerId = 0;
			reviveActivityId = 0;
			status = 0;
			matchServerIds.Clear();
			voteOpenHour = 0;
			kvkSeasonActivityID = 0;
			battleInfo = null;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						{
							winnerPlayerID = (long)reader.ReadInt64();
							break;
						}
					case 16:
						{
							winnerUnionID = (long)reader.ReadInt64();
							break;
						}
					case 24:
						{
							sceneID = (long)reader.ReadInt64();
							break;
						}
					case 32:
						{
							mapServerId = (int)reader.ReadInt32();
							break;
						}
					case 40:
						{
							reviveActivityId = (long)reader.ReadInt64();
							break;
						}
					case 48:
						{
							status = (KvkBattleState)reader.ReadEnum();
							break;
						}
					case 58:
						{
							bool b = reader.ReadMessageStart();
							if (b)
							{
								while (!reader.ReachedLimit)
								{
									int value = (int)reader.ReadInt32();
									matchServerIds.Add(value);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 64:
						{
							voteOpenHour = (int)reader.ReadInt32();
							break;
						}
					case 72:
						{
							kvkSeasonActivityID = (long)reader.ReadInt64();
							break;
						}
					case 82:
						{
							// battleInfo is replaced by a new instance each time tag 82 appears,
							// so only the last occurrence's contents remain.
							WonderBattleInfo value = new WonderBattleInfo();
							battleInfo = value;
							bool b = reader.ReadMessageStart();
							if (b)
							{
								battleInfo.Decode(reader);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}

			}
		}

		public void Reset()
		{
			winnerPlayerID = 0;
			winnerUnionID = 0;
			sceneID = 0;
			mapServerId = 0;
			reviveActivityId = 0;
			status = 0;
			matchServerIds.Clear();
			voteOpenHour = 0;
			kvkSeasonActivityID = 0;
			battleInfo = null;
		}
	}

	/// <summary>
	/// Notification carrying a list of GlobalActivityData like GlobalActivities, but under field 1,
	/// tag 10 (1 &lt;&lt; 3 | 2). Bytes from one class therefore do not decode as entries of the
	/// other, because the other's Decode skips the unfamiliar tag.
	/// </summary>
	public sealed class NewGlobalActivityNtf : IMessage
	{
		public List<GlobalActivityData> activities { get; private set; } = new List<GlobalActivityData>();

		public void Encode(CodedOutputStream writer)
		{
			foreach (var item in activities)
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

		public void Decode(CodedInputStream reader)
		{
			activities.Clear();
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				// Only tag 10 yields entries; everything else is skipped. A null element written
				// by Encode comes back as an empty GlobalActivityData.
				if (num == 10U)
				{
					GlobalActivityData value = null;
					{
						value = new GlobalActivityData();
						bool b = reader.ReadMessageStart();
						if (b)
						{
							value.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					}
					activities.Add(value);
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			activities.Clear();
		}
	}

	/// <summary>
	/// Notification listing activity ids as one packed int64 block under field 2, tag 18.
	/// </summary>
	public sealed class DeleteGlobalActivitiesNtf : IMessage
	{
		public List<long> activityIds { get; private set; } = new List<long>();

		public void Encode(CodedOutputStream writer)
		{
			// The block is always written, so an empty activityIds still emits tag 18 with a
			// zero-length body.
			writer.WriteTag(18);
			writer.WriteMessageStart();
			foreach (var item in activityIds)
			{
				writer.WriteInt64(item);
			}
			writer.WriteMessageEnd();
		}

		public void Decode(CodedInputStream reader)
		{
			activityIds.Clear();
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				if (num == 18U)
				{
					bool b = reader.ReadMessageStart();
					if (b)
					{
						// Each id is read as a varint int64 until the block's limit. Several
						// tag-18 blocks in one stream append to the same list.
						while (!reader.ReachedLimit)
						{
							long value = (long)reader.ReadInt64();
							activityIds.Add(value);
						}
						reader.ReadMessageEnd(false);
					}
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			activityIds.Clear();
		}
	}

	/// <summary>
	/// Notification of an invade activity's end, carrying a player score, per-server scores keyed
	/// by server id, and the winning server. serverScores is written as repeated map entries under
	/// tag 34 (field 4).
	/// </summary>
	public sealed class UpdateActivityInvadeEndNtf : IMessage
	{
		public long activityId { get; set; }
		public long playerId { get; set; }
		public long score { get; set; }
		/// <summary>
		/// Keyed by int and kept in a Dictionary, so each server id may appear only once.
		/// </summary>
		public Dictionary<int, long> serverScores { get; private set; } = new Dictionary<int, long>();
		public int winnerServerId { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}

			if (playerId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt64(playerId);
			}

			if (score != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt64(score);
			}

			// Each dictionary pair becomes one length-delimited entry whose body has the key as
			// field 1 (tag 8) and the value as field 2 (tag 16). Entry order follows the
			// dictionary's enumeration order.
			foreach (var item in serverScores)
			{
				writer.WriteTag(34);
				writer.WriteMessageStart();
				// Zero keys and zero values are omitted inside the entry. For example, key 0 with
				// value 7 writes only tag 16 and 7, and Decode restores the key as 0 because of
				// its default.
				if (item.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(item.Key);
				}
				if (item.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt64(item.Value);
				}
				writer.WriteMessageEnd();
			}

			if (winnerServerId != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(winnerServerId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			playerId = 0;
			score = 0;
			serverScores.Clear();
			winnerServerId = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						{
							activityId = (long)reader.ReadInt64();
							break;
						}
					case 16:
						{
							playerId = (long)reader.ReadInt64();
							break;
						}
					case 24:
						{
							score = (long)reader.ReadInt64();
							break;
						}
					case 34:
						{
							bool b1 = reader.ReadMessageStart();
							if (b1)
							{
								// Key and value start at 0 for each entry, so an omitted key or
								// value decodes as 0.
								int key = 0;
								long value = 0;
								uint num1;
								while ((num1 = reader.ReadTag()) != 0U)
								{
									switch (num1)
									{
										case 8:
											{
												key = (int)reader.ReadInt32();
												break;
											}
										case 16:
											{
												value = (long)reader.ReadInt64();
												break;
											}
										default:
											reader.SkipLastField();
											break;
									}

								}
								// Dictionary.Add throws ArgumentException if the same key already
								// exists. Two entries with one server id in a single stream
								// therefore stop decoding instead of overwriting.
								serverScores.Add(key, value);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 40:
						{
							winnerServerId = (int)reader.ReadInt32();
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}

			}
		}

		public void Reset()
		{
			activityId = 0;
			playerId = 0;
			score = 0;
			serverScores.Clear();
			winnerServerId = 0;
		}
	}

	/// <summary>
	/// Notification of a KvK activity's winners, with per-server ranks as a map of int to int under
	/// tag 42 (field 5, wire type 2).
	/// </summary>
	public sealed class UpdateKvkActivityWinnerNtf : IMessage
	{
		public long activityID { get; set; }
		public int cfgID { get; set; }
		public long winnerPlayerID { get; set; }
		public long winnerUnionID { get; set; }
		public Dictionary<int, int> serverRanks { get; private set; } = new Dictionary<int, int>();

		public void Encode(CodedOutputStream writer)
		{
			if (activityID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityID);
			}

			if (cfgID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(cfgID);
			}

			if (winnerPlayerID != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt64(winnerPlayerID);
			}

			if (winnerUnionID != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt64(winnerUnionID);
			}

			// Uses the same map-entry scheme as UpdateActivityInvadeEndNtf.serverScores, but the
			// value is written with WriteInt32.
			foreach (var item in serverRanks)
			{
				writer.WriteTag(42);
				writer.WriteMessageStart();
				if (item.Key != 0)
				{
					writer.WriteTag(8);
					writer.WriteInt32(item.Key);
				}
				if (item.Value != 0)
				{
					writer.WriteTag(16);
					writer.WriteInt32(item.Value);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityID = 0;
			cfgID = 0;
			winnerPlayerID = 0;
			winnerUnionID = 0;
			serverRanks.Clear();
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						{
							activityID = (long)reader.ReadInt64();
							break;
						}
					case 16:
						{
							cfgID = (int)reader.ReadInt32();
							break;
						}
					case 24:
						{
							winnerPlayerID = (long)reader.ReadInt64();
							break;
						}
					case 32:
						{
							winnerUnionID = (long)reader.ReadInt64();
							break;
						}
					case 42:
						{
							bool b1 = reader.ReadMessageStart();
							if (b1)
							{
								int key = 0;
								int value = 0;
								uint num1;
								while ((num1 = reader.ReadTag()) != 0U)
								{
									switch (num1)
									{
										case 8:
											{
												key = (int)reader.ReadInt32();
												break;
											}
										case 16:
											{
												value = (int)reader.ReadInt32();
												break;
											}
										default:
											reader.SkipLastField();
											break;
									}

								}
								// A repeated key in one stream makes Dictionary.Add throw, ending
								// the decode with an exception.
								serverRanks.Add(key, value);
								reader.ReadMessageEnd(false);
							}
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}

			}
		}

		public void Reset()
		{
			activityID = 0;
			cfgID = 0;
			winnerPlayerID = 0;
			winnerUnionID = 0;
			serverRanks.Clear();
		}
	}

	/// <summary>
	/// Two-field notification pairing an activity id (tag 8) with a map server id (tag 16). Either
	/// field is omitted when zero.
	/// </summary>
	public sealed class UpdateKvkMapServerIdNtf : IMessage
	{
		public long activityId { get; set; }
		public int mapServerId { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}

			if (mapServerId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(mapServerId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			mapServerId = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						{
							activityId = (long)reader.ReadInt64();
							break;
						}
					case 16:
						{
							mapServerId = (int)reader.ReadInt32();
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}

			}
		}

		public void Reset()
		{
			activityId = 0;
			mapServerId = 0;
		}
	}

	/// <summary>
	/// Notification of a battle status change. The status is omitted when it is Preview, and it
	/// comes back as enum value 0 if absent.
	/// </summary>
	public sealed class UpdateKvkBattleStateNtf : IMessage
	{
		public long activityId { get; set; }
		public KvkBattleState status { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}

			if (status != KvkBattleState.Preview)
			{
				writer.WriteTag(16);
				writer.WriteEnum((int)status);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			status = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						{
							activityId = (long)reader.ReadInt64();
							break;
						}
					case 16:
						{
							status = (KvkBattleState)reader.ReadEnum();
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}

			}
		}

		public void Reset()
		{
			activityId = 0;
			status = 0;
		}
	}

	/// <summary>
	/// Notification carrying an activity's voteOpenHour, omitted when zero. No range check is
	/// applied to the hour on either side.
	/// </summary>
	public sealed class UpdateKvkVoteOpenHourNtf : IMessage
	{
		public long activityID { get; set; }
		public int voteOpenHour { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (activityID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityID);
			}

			if (voteOpenHour != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(voteOpenHour);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityID = 0;
			voteOpenHour = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						{
							activityID = (long)reader.ReadInt64();
							break;
						}
					case 16:
						{
							voteOpenHour = (int)reader.ReadInt32();
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}

			}
		}

		public void Reset()
		{
			activityID = 0;
			voteOpenHour = 0;
		}
	}

	/// <summary>
	/// Basic data for a KvK season activity. matchServerIds is packed under field 3, tag 26 (3
	/// &lt;&lt; 3 | 2).
	/// </summary>
	public sealed class KvkSeasonActivityBasicData : IMessage
	{
		public long sceneID { get; set; }
		public int mapServerId { get; set; }
		public List<int> matchServerIds { get; private set; } = new List<int>();
		public long kvkActivityID { get; set; }
		public int kvkActivityCfgID { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (sceneID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(sceneID);
			}

			if (mapServerId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(mapServerId);
			}

			// Written even when the list is empty, like the other packed lists here.
			writer.WriteTag(26);
			writer.WriteMessageStart();
			foreach (var item in matchServerIds)
			{
				writer.WriteInt32(item);
			}
			writer.WriteMessageEnd();

			if (kvkActivityID != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt64(kvkActivityID);
			}

			if (kvkActivityCfgID != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(kvkActivityCfgID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			sceneID = 0;
			mapServerId = 0;
			matchServerIds.Clear();
			kvkActivityID = 0;
			kvkActivityCfgID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						{
							sceneID = (long)reader.ReadInt64();
							break;
						}
					case 16:
						{
							mapServerId = (int)reader.ReadInt32();
							break;
						}
					case 26:
						{
							bool b = reader.ReadMessageStart();
							if (b)
							{
								while (!reader.ReachedLimit)
								{
									int value = (int)reader.ReadInt32();
									matchServerIds.Add(value);
								}
								reader.ReadMessageEnd(false);
							}
							break;
						}
					case 32:
						{
							kvkActivityID = (long)reader.ReadInt64();
							break;
						}
					case 40:
						{
							kvkActivityCfgID = (int)reader.ReadInt32();
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}

			}
		}

		public void Reset()
		{
			sceneID = 0;
			mapServerId = 0;
			matchServerIds.Clear();
			kvkActivityID = 0;
			kvkActivityCfgID = 0;
		}
	}

	/// <summary>
	/// Wrapper holding an optional KvkSeasonActivityBasicData under field 1, tag 10. It is null
	/// unless that tag was read.
	/// </summary>
	public sealed class GlobalActivityKvkSeasonData : IMessage
	{
		public KvkSeasonActivityBasicData basicData { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (basicData != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				if (basicData != null)
				{
					basicData.Encode(writer);
				}
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			basicData = null;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				if (num == 10U)
				{
					// A new object is created per occurrence of tag 10, so a later occurrence
					// replaces an earlier one. If ReadMessageStart fails, it stays empty and
					// non-null.
					KvkSeasonActivityBasicData value = new KvkSeasonActivityBasicData();
					basicData = value;
					bool b = reader.ReadMessageStart();
					if (b)
					{
						basicData.Decode(reader);
						reader.ReadMessageEnd(false);
					}
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			basicData = null;
		}
	}

	/// <summary>
	/// A union's access record: union id, an int influence and a long access time. Each field is
	/// omitted when zero.
	/// </summary>
	public sealed class KvkSeasonActivityUnionAccessData : IMessage
	{
		public long unionID { get; set; }
		public int influence { get; set; }
		public long getAccessTime { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (unionID != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(unionID);
			}

			if (influence != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(influence);
			}

			if (getAccessTime != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt64(getAccessTime);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			unionID = 0;
			influence = 0;
			getAccessTime = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						{
							unionID = (long)reader.ReadInt64();
							break;
						}
					case 16:
						{
							influence = (int)reader.ReadInt32();
							break;
						}
					case 24:
						{
							getAccessTime = (long)reader.ReadInt64();
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}

			}
		}

		public void Reset()
		{
			unionID = 0;
			influence = 0;
			getAccessTime = 0;
		}
	}

	/// <summary>
	/// Same two-field layout as UpdateKvkMapServerIdNtf (activity id tag 8, map server id tag 16).
	/// The two classes are separate types with the same wire format.
	/// </summary>
	public sealed class UpdateKvkSeasonMapServerIdNtf : IMessage
	{
		public long activityId { get; set; }
		public int mapServerId { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (activityId != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt64(activityId);
			}

			if (mapServerId != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(mapServerId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			activityId = 0;
			mapServerId = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						{
							activityId = (long)reader.ReadInt64();
							break;
						}
					case 16:
						{
							mapServerId = (int)reader.ReadInt32();
							break;
						}
					default:
						reader.SkipLastField();
						break;
				}

			}
		}

		public void Reset()
		{
			activityId = 0;
			mapServerId = 0;
		}
	}
}
