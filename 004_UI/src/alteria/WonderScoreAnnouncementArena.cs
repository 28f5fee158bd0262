/*
 * Defines serializable data messages for the wonder score activity, announcements and the arena,
 * each implementing Encode, Decode and Reset over a protobuf-style coded stream. Encode writes
 * each field as a tag followed by its value, where a tag is the field number shifted left three
 * bits ORed with the wire type, and most scalar fields are written only when they differ from
 * their default. Decode first resets every field, then loops over tags, assigns known ones and
 * skips the rest, so an instance can be reused. Container messages nest children by calling the
 * child's Encode or Decode inside WriteMessageStart/WriteMessageEnd or
 * ReadMessageStart/ReadMessageEnd framing. Reset restores the same defaults that Decode sets
 * before reading.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using alteria;
using MongoDB.Bson.Serialization.Attributes;

//消息内容定义
namespace alteria
{
	/*(serialization_v2) 玩家/联盟排行信息*/
	[Bson.BsonModel]
	public sealed class ServerActivityWonderScoreData : IMessage
	{
		/// <summary>
		/// Backing set exposed only through a getter, so callers mutate it in place; Decode and
		/// Reset clear this same instance rather than replacing it, and any duplicate ids collapse
		/// to one entry.
		/// </summary>
		private HashSet<long> _signUpUnionIds = new HashSet<long>();
		/*(field_serialization_v2) 奇观单位id*/
		public long wonderUnitID { get; set; }
		/*(field_serialization_v2) 奇观id*/
		public int wonderTypeID { get; set; }
		/*(field_serialization_v2) 赛季num*/
		public int seasonNum { get; set; }
		/*(field_serialization_v2) 报名名单*/
		public HashSet<long> signUpUnionIds => _signUpUnionIds;
		/*(field_serialization_v2) 关联活动id*/
		public long relationActivityID { get; set; }
		/*(field_serialization_v2) 玩家排行类型*/
		public int playerRankType { get; set; }
		/*(field_serialization_v2) 联盟排行类型*/
		public int unionRankType { get; set; }

		/// <summary>
		/// Tags follow the protobuf layout: 8 is field 1 varint ((1 &lt;&lt; 3) | 0), 16 is field
		/// 2, and so on; a zero value is simply omitted and reads back as zero because Decode
		/// resets first.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (wonderUnitID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(wonderUnitID);
			}
			if (wonderTypeID != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(wonderTypeID);
			}
			if (seasonNum != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(seasonNum);
			}
			// Unlike the scalars, the sign-up list is always written: tag 34 is field 4 with wire
			// type 2 ((4 << 3) | 2), followed by one length-delimited block of raw varints with no
			// per-item tags. An empty set still produces the tag with a zero-length block. HashSet
			// iteration order is not defined, so two equal sets may encode to different bytes.
			writer.WriteTag(34);
			writer.WriteMessageStart();
			foreach (var item1 in signUpUnionIds)
			{
				writer.WriteInt64((long)item1);
			}
			writer.WriteMessageEnd();
			if (relationActivityID != 0L)
			{
				writer.WriteTag(40);
				writer.WriteInt64(relationActivityID);
			}
			if (playerRankType != 0)
			{
				writer.WriteTag(48);
				writer.WriteInt32(playerRankType);
			}
			if (unionRankType != 0)
			{
				writer.WriteTag(56);
				writer.WriteInt32(unionRankType);
			}
		}

		/// <summary>
		/// Clearing first means a field absent from the stream ends at its default instead of
		/// keeping a value from an earlier use; the loop ends when ReadTag returns 0.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			wonderUnitID = 0L;
			wonderTypeID = 0;
			seasonNum = 0;
			signUpUnionIds.Clear();
			relationActivityID = 0L;
			playerRankType = 0;
			unionRankType = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						wonderUnitID = reader.ReadInt64();
					continue;
					case 16:
						wonderTypeID = reader.ReadInt32();
					continue;
					case 24:
						seasonNum = reader.ReadInt32();
					continue;
					case 34:
						// Reads varints until the block's limit is reached. If ReadMessageStart
						// returns false nothing is added. The set is cleared only at the top of
						// Decode, so several tag-34 blocks in one stream accumulate into the same
						// set.
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								long item1 = (long)reader.ReadInt64();
								// Duplicates in the stream collapse: the values 5, 5, 7 decode to
								// a set of two ids.
								signUpUnionIds.Add(item1);
							}
							reader.ReadMessageEnd(false);
						}
					continue;
					case 40:
						relationActivityID = reader.ReadInt64();
					continue;
					case 48:
						playerRankType = reader.ReadInt32();
					continue;
					case 56:
						unionRankType = reader.ReadInt32();
					continue;
				}
				// Reached by any tag not matched above, including a known field number with an
				// unexpected wire type; for example, tag 32 (field 4 as a varint) is skipped here
				// rather than read into the set.
				reader.SkipLastField();
			}
		}

		/// <summary>
		/// Mirrors the reset at the start of Decode, keeping the same set instance.
		/// </summary>
		public void Reset()
		{
			wonderUnitID = 0L;
			wonderTypeID = 0;
			seasonNum = 0;
			signUpUnionIds.Clear();
			relationActivityID = 0L;
			playerRankType = 0;
			unionRankType = 0;
		}
	}// ServerActivityWonderScoreData

	/*(serialization_v2) 活动奇观战争排行*/
	public sealed class ActivityWonderScoreData : IMessage
	{
		/// <summary>
		/// Unlike the sign-up set, this list keeps the stream order and keeps duplicate task ids.
		/// </summary>
		private List<int> _taskIds = new List<int>();
		/*(field_serialization_v2) 领取排行奖励任务ids*/
		public List<int> taskIds => _taskIds;
		/*(field_serialization_v2) 玩家排行奖励刷新时间*/
		public long playerRewardRefreshTime { get; set; }
		/*(field_serialization_v2) 基础数据*/
		[BsonSerializationTargets(SerializationTargets.Redis)]
		public ServerActivityWonderScoreData basicData { get; set; }
		/*(field_serialization_v2) 分数倍数系数，100代表1，10000*/
		public int scoreMulti { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			// Tag 10 is field 1, length-delimited; like the sign-up set, the packed block is
			// written even when the list is empty.
			writer.WriteTag(10);
			writer.WriteMessageStart();
			foreach (var item1 in taskIds)
			{
				writer.WriteInt32((int)item1);
			}
			writer.WriteMessageEnd();
			if (playerRewardRefreshTime != 0L)
			{
				writer.WriteTag(16);
				writer.WriteInt64(playerRewardRefreshTime);
			}
			// The child is written only when present, as tag 26 (field 3, length-delimited)
			// followed by the child's own Encode output inside the message framing.
			if (basicData != null)
			{
				writer.WriteTag(26);
				writer.WriteMessageStart();
				basicData?.Encode(writer);
				writer.WriteMessageEnd();
			}
			if (scoreMulti != 0)
			{
				writer.WriteTag(32);
				writer.WriteInt32(scoreMulti);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			taskIds.Clear();
			playerRewardRefreshTime = 0L;
			// basicData stays null after Decode unless tag 26 appears in the stream.
			basicData = null;
			scoreMulti = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 10:
						if (reader.ReadMessageStart())
						{
							while (!reader.ReachedLimit)
							{
								int item1 = (int)reader.ReadInt32();
								taskIds.Add(item1);
							}
							reader.ReadMessageEnd(false);
						}
					continue;
					case 16:
						playerRewardRefreshTime = reader.ReadInt64();
					continue;
					case 26:
						// A fresh instance is assigned before the framing is read, so basicData is
						// a default object even when ReadMessageStart fails. A second tag 26
						// replaces the earlier child rather than merging into it.
						basicData = new ServerActivityWonderScoreData();
						if (reader.ReadMessageStart())
						{
							basicData.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					continue;
					case 32:
						scoreMulti = reader.ReadInt32();
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			taskIds.Clear();
			playerRewardRefreshTime = 0L;
			basicData = null;
			scoreMulti = 0;
		}
	}// ActivityWonderScoreData

	/*(serialization_v2) 聊天消息 枢密院公告内容背景配置*/
	public sealed class AnnouncementItemContentBgData : IMessage
	{
		/*(field_serialization_v2) 序号*/
		public int sequence { get; set; }
		/*(field_serialization_v2) url*/
		public string picUrl { get; set; } = "";
		/*(field_serialization_v2) 图片名字*/
		public string picName { get; set; } = "";
		/*(field_serialization_v2) 图片参数*/
		public string picParam { get; set; } = "";

		/// <summary>
		/// IsNullOrEmpty skips both null and empty strings, and Decode then sets them to "", so a
		/// null string comes back as "" after a round trip.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (sequence != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(sequence);
			}
			if (!string.IsNullOrEmpty(picUrl))
			{
				writer.WriteTag(18);
				writer.WriteString(picUrl);
			}
			if (!string.IsNullOrEmpty(picName))
			{
				writer.WriteTag(26);
				writer.WriteString(picName);
			}
			if (!string.IsNullOrEmpty(picParam))
			{
				writer.WriteTag(34);
				writer.WriteString(picParam);
			}
		}

		/// <summary>
		/// Same reset-then-read loop; each string tag overwrites the field, so the last occurrence
		/// in the stream wins.
		/// </summary>
		public void Decode(CodedInputStream reader)
		{
			sequence = 0;
			picUrl = "";
			picName = "";
			picParam = "";
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						sequence = reader.ReadInt32();
					continue;
					case 18:
						picUrl = reader.ReadString();
					continue;
					case 26:
						picName = reader.ReadString();
					continue;
					case 34:
						picParam = reader.ReadString();
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			sequence = 0;
			picUrl = "";
			picName = "";
			picParam = "";
		}
	}// AnnouncementItemContentBgData

	/*(serialization_v2) 聊天消息 枢密院公告内容数据*/
	public sealed class AnnouncementItemContentData : IMessage
	{
		/// <summary>
		/// Getter-only list of nested background messages; callers add to it in place, and Decode
		/// clears and refills this same list.
		/// </summary>
		private List<AnnouncementItemContentBgData> _backgrounds = new List<AnnouncementItemContentBgData>();
		/*(field_serialization_v2) 语言*/
		public string lang { get; set; } = "";
		/*(field_serialization_v2) 标题*/
		public string title { get; set; } = "";
		/*(field_serialization_v2) 正文*/
		public string body { get; set; } = "";
		/*(field_serialization_v2) banner地址*/
		public string bannerUrl { get; set; } = "";
		/*(field_serialization_v2) 链接按钮文本*/
		public string linkText { get; set; } = "";
		/*(field_serialization_v2) 外链URL*/
		public string link { get; set; } = "";
		/*(field_serialization_v2) 背景列表*/
		public List<AnnouncementItemContentBgData> backgrounds => _backgrounds;

		public void Encode(CodedOutputStream writer)
		{
			if (!string.IsNullOrEmpty(lang))
			{
				writer.WriteTag(10);
				writer.WriteString(lang);
			}
			if (!string.IsNullOrEmpty(title))
			{
				writer.WriteTag(18);
				writer.WriteString(title);
			}
			if (!string.IsNullOrEmpty(body))
			{
				writer.WriteTag(26);
				writer.WriteString(body);
			}
			if (!string.IsNullOrEmpty(bannerUrl))
			{
				writer.WriteTag(34);
				writer.WriteString(bannerUrl);
			}
			if (!string.IsNullOrEmpty(linkText))
			{
				writer.WriteTag(42);
				writer.WriteString(linkText);
			}
			if (!string.IsNullOrEmpty(link))
			{
				writer.WriteTag(50);
				writer.WriteString(link);
			}
			// Each background gets its own tag 58 (field 7, length-delimited) instead of a packed
			// block. A null entry is written as an empty message through the null-conditional
			// call, so it decodes as a default instance and the element count is kept.
			foreach (var item1 in backgrounds)
			{
				writer.WriteTag(58);
				writer.WriteMessageStart();
				item1?.Encode(writer);
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			lang = "";
			title = "";
			body = "";
			bannerUrl = "";
			linkText = "";
			link = "";
			backgrounds.Clear();
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 10:
						lang = reader.ReadString();
					continue;
					case 18:
						title = reader.ReadString();
					continue;
					case 26:
						body = reader.ReadString();
					continue;
					case 34:
						bannerUrl = reader.ReadString();
					continue;
					case 42:
						linkText = reader.ReadString();
					continue;
					case 50:
						link = reader.ReadString();
					continue;
					case 58:
						// A new element is created for each tag-58 occurrence and added even when
						// ReadMessageStart returns false, so list order and length follow the
						// stream.
						AnnouncementItemContentBgData item1 = null;
						item1 = new AnnouncementItemContentBgData();
						if (reader.ReadMessageStart())
						{
							item1.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						backgrounds.Add(item1);
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			lang = "";
			title = "";
			body = "";
			bannerUrl = "";
			linkText = "";
			link = "";
			backgrounds.Clear();
		}
	}// AnnouncementItemContentData

	/*(serialization_v2) 公告数据*/
	public sealed class AnnouncementItemData : IMessage
	{
		/// <summary>
		/// Both lists are exposed only through getters; Decode and Reset clear them in place.
		/// </summary>
		private List<string> _visibleServers = new List<string>();
		private List<AnnouncementItemContentData> _content = new List<AnnouncementItemContentData>();
		/*(field_serialization_v2) 公告id*/
		public long id { get; set; }
		/*(field_serialization_v2) 公告可见服逻辑ID (0代表全服)*/
		public List<string> visibleServers => _visibleServers;
		/*(field_serialization_v2) 公告类型 1,2*/
		public int type { get; set; }
		/*(field_serialization_v2) 公告内容*/
		public List<AnnouncementItemContentData> content => _content;
		/*(field_serialization_v2) 生效时间*/
		public long effectStartTime { get; set; }
		/*(field_serialization_v2) 失效时间*/
		public long effectEndTime { get; set; }
		/*(field_serialization_v2) 展示开始时间*/
		public long startTime { get; set; }
		/*(field_serialization_v2) 展示结束时间*/
		public long endTime { get; set; }
		/*(field_serialization_v2) 优先级(越大越在前面显示)*/
		public long priority { get; set; }
		/*(field_serialization_v2) 公告string格式body*/
		public string bodyStr { get; set; } = "";
		/*(field_serialization_v2) mongoDBID*/
		[BsonId]
		public long uniqueId { get; set; }

		/// <summary>
		/// Fields are written in field-number order from 1 to 11; the repeated fields emit one
		/// tagged entry per element.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (id != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(id);
			}
			// Each server string is written with its own tag 18. There is no emptiness check here,
			// unlike bodyStr, so an empty string element is still written and survives a round
			// trip.
			foreach (var item1 in visibleServers)
			{
				writer.WriteTag(18);
				writer.WriteString(item1);
			}
			if (type != 0)
			{
				writer.WriteTag(24);
				writer.WriteInt32(type);
			}
			// Nested content entries use tag 34; a null entry is encoded as an empty message and
			// comes back as a default AnnouncementItemContentData.
			foreach (var item1 in content)
			{
				writer.WriteTag(34);
				writer.WriteMessageStart();
				item1?.Encode(writer);
				writer.WriteMessageEnd();
			}
			if (effectStartTime != 0L)
			{
				writer.WriteTag(40);
				writer.WriteInt64(effectStartTime);
			}
			if (effectEndTime != 0L)
			{
				writer.WriteTag(48);
				writer.WriteInt64(effectEndTime);
			}
			if (startTime != 0L)
			{
				writer.WriteTag(56);
				writer.WriteInt64(startTime);
			}
			if (endTime != 0L)
			{
				writer.WriteTag(64);
				writer.WriteInt64(endTime);
			}
			if (priority != 0L)
			{
				writer.WriteTag(72);
				writer.WriteInt64(priority);
			}
			if (!string.IsNullOrEmpty(bodyStr))
			{
				writer.WriteTag(82);
				writer.WriteString(bodyStr);
			}
			// uniqueId is also the document key for MongoDB through BsonId, but on the wire it is
			// an ordinary varint field 11, omitted when zero.
			if (uniqueId != 0L)
			{
				writer.WriteTag(88);
				writer.WriteInt64(uniqueId);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			id = 0L;
			visibleServers.Clear();
			type = 0;
			content.Clear();
			effectStartTime = 0L;
			effectEndTime = 0L;
			startTime = 0L;
			endTime = 0L;
			priority = 0L;
			bodyStr = "";
			uniqueId = 0L;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						id = reader.ReadInt64();
					continue;
					case 18:
						// Strings are appended in stream order; duplicates are kept.
						string item1 = reader.ReadString();
						visibleServers.Add(item1);
					continue;
					case 24:
						type = reader.ReadInt32();
					continue;
					case 34:
						AnnouncementItemContentData item2 = null;
						item2 = new AnnouncementItemContentData();
						if (reader.ReadMessageStart())
						{
							item2.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						// The element is appended whether or not ReadMessageStart succeeded.
						content.Add(item2);
					continue;
					case 40:
						effectStartTime = reader.ReadInt64();
					continue;
					case 48:
						effectEndTime = reader.ReadInt64();
					continue;
					case 56:
						startTime = reader.ReadInt64();
					continue;
					case 64:
						endTime = reader.ReadInt64();
					continue;
					case 72:
						priority = reader.ReadInt64();
					continue;
					case 82:
						bodyStr = reader.ReadString();
					continue;
					case 88:
						uniqueId = reader.ReadInt64();
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			id = 0L;
			visibleServers.Clear();
			type = 0;
			content.Clear();
			effectStartTime = 0L;
			effectEndTime = 0L;
			startTime = 0L;
			endTime = 0L;
			priority = 0L;
			bodyStr = "";
			uniqueId = 0L;
		}
	}// AnnouncementItemData

	/*(serialization_v2) 竞技场玩家基础数据*/
	public sealed class ArenaPlayer : IMessage
	{
		/*(field_serialization_v2) 玩家id(成就轮数+机器人id)*/
		public long playerID { get; set; }
		/*(field_serialization_v2) 是否为机器人*/
		public bool isRobot { get; set; }
		/*(field_serialization_v2) 分数*/
		public long score { get; set; }
		/*(field_serialization_v2) 成就*/
		public long combatPower { get; set; }
		/*(field_serialization_v2) 排名*/
		public int rank { get; set; }
		/*(field_serialization_v2) 服务器id*/
		public int serverID { get; set; }

		/// <summary>
		/// The flag is written only when true, so false and absent read back the same after Decode.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (playerID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(playerID);
			}
			if (isRobot)
			{
				writer.WriteTag(16);
				writer.WriteBool(isRobot);
			}
			if (score != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(score);
			}
			if (combatPower != 0L)
			{
				writer.WriteTag(32);
				writer.WriteInt64(combatPower);
			}
			if (rank != 0)
			{
				writer.WriteTag(40);
				writer.WriteInt32(rank);
			}
			if (serverID != 0)
			{
				writer.WriteTag(48);
				writer.WriteInt32(serverID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			playerID = 0L;
			isRobot = false;
			score = 0L;
			combatPower = 0L;
			rank = 0;
			serverID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						playerID = reader.ReadInt64();
					continue;
					case 16:
						isRobot = reader.ReadBool();
					continue;
					case 24:
						score = reader.ReadInt64();
					continue;
					case 32:
						combatPower = reader.ReadInt64();
					continue;
					case 40:
						rank = reader.ReadInt32();
					continue;
					case 48:
						serverID = reader.ReadInt32();
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			playerID = 0L;
			isRobot = false;
			score = 0L;
			combatPower = 0L;
			rank = 0;
			serverID = 0;
		}
	}// ArenaPlayer

	/*(serialization_v2) 活动执行器数据*/
	public sealed class GlobalArenaData : IMessage
	{
		/*(field_serialization_v2) 竞技场活动ID*/
		public long arenaID { get; set; }
		/*(field_serialization_v2) 赛季号*/
		public int seasonNum { get; set; }
		/*(field_serialization_v2) 赛季结束时间*/
		public long seasonEndTime { get; set; }
		/*(field_serialization_v2) 赛季分组ID*/
		public long groupID { get; set; }

		/// <summary>
		/// GlobalArenaData uses the same field numbers and types for arenaID, seasonNum,
		/// seasonEndTime and groupID as GetArenaSeasonNumAck, so those four fields decode
		/// identically from either message's bytes.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (arenaID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(arenaID);
			}
			if (seasonNum != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(seasonNum);
			}
			if (seasonEndTime != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(seasonEndTime);
			}
			if (groupID != 0L)
			{
				writer.WriteTag(32);
				writer.WriteInt64(groupID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			arenaID = 0L;
			seasonNum = 0;
			seasonEndTime = 0L;
			groupID = 0L;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						arenaID = reader.ReadInt64();
					continue;
					case 16:
						seasonNum = reader.ReadInt32();
					continue;
					case 24:
						seasonEndTime = reader.ReadInt64();
					continue;
					case 32:
						groupID = reader.ReadInt64();
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			arenaID = 0L;
			seasonNum = 0;
			seasonEndTime = 0L;
			groupID = 0L;
		}
	}// GlobalArenaData

	/*(serialization_v2) 玩家竞技场数据*/
	public sealed class UpdateGlobalArenaDataNtf : IMessage
	{
		/*(field_serialization_v2) globalArena数据*/
		public GlobalArenaData arenaData { get; set; }

		public void Encode(CodedOutputStream writer)
		{
			if (arenaData != null)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				// Same nesting pattern as basicData: tag 10, child bytes inside the message
				// framing, nothing written when null.
				arenaData?.Encode(writer);
				writer.WriteMessageEnd();
			}
		}

		public void Decode(CodedInputStream reader)
		{
			arenaData = null;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 10:
						// A new GlobalArenaData is assigned before the framing is read, so
						// arenaData is non-null even if ReadMessageStart fails; a repeated tag 10
						// replaces rather than merges.
						arenaData = new GlobalArenaData();
						if (reader.ReadMessageStart())
						{
							arenaData.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			arenaData = null;
		}
	}// UpdateGlobalArenaDataNtf

	/*(serialization_v2) 挑战列表拉取请求*/
	[ResponseType("ArenaChallengeListAck")]
	public sealed class ArenaChallengeListReq : IRequest
	{
		/*(field_serialization_v2) 是否刷新*/
		public bool isRefresh { get; set; }
		/*(field_serialization_v2) 所在海区标记*/
		public SeaAreaFlag originSeaArea { get; set; }
		/*(field_serialization_v2) 请求玩家id*/
		public long playerId { get; set; }
		/*(field_serialization_v2) 请求玩家的积分*/
		public long playerScore { get; set; }
		/*(field_serialization_v2) 请求玩家的成就*/
		public long playerCombatPower { get; set; }
		/*(field_serialization_v2) 请求玩家的服务器ID*/
		public int serverID { get; set; }
		/*(field_serialization_v2) 奇观分组ID*/
		public long groupID { get; set; }

		/// <summary>
		/// Field numbering starts at 2 (tag 16). The enum is compared with 0 and written as its int
		/// value through WriteEnum.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (isRefresh)
			{
				writer.WriteTag(16);
				writer.WriteBool(isRefresh);
			}
			if (originSeaArea != 0)
			{
				writer.WriteTag(24);
				writer.WriteEnum((int)originSeaArea);
			}
			if (playerId != 0L)
			{
				writer.WriteTag(32);
				writer.WriteInt64(playerId);
			}
			if (playerScore != 0L)
			{
				writer.WriteTag(40);
				writer.WriteInt64(playerScore);
			}
			if (playerCombatPower != 0L)
			{
				writer.WriteTag(48);
				writer.WriteInt64(playerCombatPower);
			}
			if (serverID != 0)
			{
				writer.WriteTag(56);
				writer.WriteInt32(serverID);
			}
			if (groupID != 0L)
			{
				writer.WriteTag(64);
				writer.WriteInt64(groupID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			isRefresh = false;
			originSeaArea = SeaAreaFlag.None;
			playerId = 0L;
			playerScore = 0L;
			playerCombatPower = 0L;
			serverID = 0;
			groupID = 0L;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 16:
						isRefresh = reader.ReadBool();
					continue;
					case 24:
						// Any int read from the stream is cast to SeaAreaFlag, including values
						// that match no named member.
						originSeaArea = (SeaAreaFlag)reader.ReadEnum();
					continue;
					case 32:
						playerId = reader.ReadInt64();
					continue;
					case 40:
						playerScore = reader.ReadInt64();
					continue;
					case 48:
						playerCombatPower = reader.ReadInt64();
					continue;
					case 56:
						serverID = reader.ReadInt32();
					continue;
					case 64:
						groupID = reader.ReadInt64();
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			isRefresh = false;
			originSeaArea = SeaAreaFlag.None;
			playerId = 0L;
			playerScore = 0L;
			playerCombatPower = 0L;
			serverID = 0;
			groupID = 0L;
		}
	}// ArenaChallengeListReq

	/*(serialization_v2) 竞技场挑战列表拉取回包*/
	public sealed class ArenaChallengeListAck : IResponse
	{
		private List<ArenaPlayer> _challengeList = new List<ArenaPlayer>();
		/*(field_serialization_v2) 错误码*/
		public int errCode { get; set; }
		/*(field_serialization_v2) 挑战列表*/
		public List<ArenaPlayer> challengeList => _challengeList;
		/*(field_serialization_v2) 每日匹配刷新次数*/
		public int dailyMatchRefreshCount { get; set; }

		/// <summary>
		/// The error code uses tag 8032, which is field 1004 as a varint (1004 &lt;&lt; 3 = 8032).
		/// It is written first even though its number is highest; Decode accepts fields in any
		/// order.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			foreach (var item1 in challengeList)
			{
				writer.WriteTag(10);
				writer.WriteMessageStart();
				item1?.Encode(writer);
				writer.WriteMessageEnd();
			}
			if (dailyMatchRefreshCount != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(dailyMatchRefreshCount);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			challengeList.Clear();
			dailyMatchRefreshCount = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 10:
						// Each list entry has its own tag 10; a new ArenaPlayer is added per
						// occurrence, even if ReadMessageStart fails, so order and count follow
						// the stream.
						ArenaPlayer item1 = null;
						item1 = new ArenaPlayer();
						if (reader.ReadMessageStart())
						{
							item1.Decode(reader);
							reader.ReadMessageEnd(false);
						}
						challengeList.Add(item1);
					continue;
					case 16:
						dailyMatchRefreshCount = reader.ReadInt32();
					continue;
				}
				// The error code is handled after the switch: any tag the switch did not consume
				// reaches here, 8032 is read into errCode, and everything else is skipped. The
				// result matches the in-switch case used by GetArenaSeasonNumAck.
				if (num == 8032)
				{
					errCode = reader.ReadInt32();
				}
				else
				{
					reader.SkipLastField();
				}
			}
		}

		public void Reset()
		{
			errCode = 0;
			challengeList.Clear();
			dailyMatchRefreshCount = 0;
		}
	}// ArenaChallengeListAck

	/*(serialization_v2) 获得arenaID和赛季号req*/
	[ResponseType("GetArenaSeasonNumAck")]
	public sealed class GetArenaSeasonNumReq : IRequest
	{
		/*(field_serialization_v2) 所在海区标记*/
		public SeaAreaFlag originSeaArea { get; set; }

		/// <summary>
		/// The enum is written only when nonzero; Decode resets it to SeaAreaFlag.None before
		/// reading.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (originSeaArea != 0)
			{
				writer.WriteTag(8);
				writer.WriteEnum((int)originSeaArea);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			originSeaArea = SeaAreaFlag.None;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				// With only one known tag, a single comparison replaces the switch; tag 8 is field
				// 1 as a varint, and all other tags are skipped.
				if (num == 8U)
				{
					originSeaArea = (SeaAreaFlag)reader.ReadEnum();
				}
				else
				{
					reader.SkipLastField();
				}
			}
		}

		public void Reset()
		{
			originSeaArea = SeaAreaFlag.None;
		}
	}// GetArenaSeasonNumReq

	/*(serialization_v2) 获得arenaID和赛季号ack*/
	public sealed class GetArenaSeasonNumAck : IResponse
	{
		/*(field_serialization_v2) 错误码*/
		public int errCode { get; set; }
		/*(field_serialization_v2) 竞技场活动ID*/
		public long arenaID { get; set; }
		/*(field_serialization_v2) 赛季号*/
		public int seasonNum { get; set; }
		/*(field_serialization_v2) 赛季结束时间*/
		public long seasonEndTime { get; set; }
		/*(field_serialization_v2) 赛季分组ID*/
		public long groupID { get; set; }

		/// <summary>
		/// Same error-code field 1004 as ArenaChallengeListAck, followed by the four season fields
		/// in numeric order.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (errCode != 0)
			{
				writer.WriteTag(8032);
				writer.WriteInt32(errCode);
			}
			if (arenaID != 0L)
			{
				writer.WriteTag(8);
				writer.WriteInt64(arenaID);
			}
			if (seasonNum != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(seasonNum);
			}
			if (seasonEndTime != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(seasonEndTime);
			}
			if (groupID != 0L)
			{
				writer.WriteTag(32);
				writer.WriteInt64(groupID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			errCode = 0;
			arenaID = 0L;
			seasonNum = 0;
			seasonEndTime = 0L;
			groupID = 0L;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					// Here the error code is matched inside the switch, so only tags outside all
					// five cases reach SkipLastField.
					case 8032:
						errCode = reader.ReadInt32();
					continue;
					case 8:
						arenaID = reader.ReadInt64();
					continue;
					case 16:
						seasonNum = reader.ReadInt32();
					continue;
					case 24:
						seasonEndTime = reader.ReadInt64();
					continue;
					case 32:
						groupID = reader.ReadInt64();
					continue;
				}
				reader.SkipLastField();
			}
		}

		public void Reset()
		{
			errCode = 0;
			arenaID = 0L;
			seasonNum = 0;
			seasonEndTime = 0L;
			groupID = 0L;
		}
	}// GetArenaSeasonNumAck


	/*(serialization_v2) 排行列表请求*/
	[ResponseType("PullArenaRankListAck")]
	public sealed class PullArenaRankListReq : IRequest
	{
		/*(field_serialization_v2) 排行列表开始位置(包含)*/
		public int begin { get; set; }
		/*(field_serialization_v2) 排行列表结束位置(包含)*/
		public int end { get; set; }
		/*(field_serialization_v2) 请求者自己id*/
		public long selfID { get; set; }
		/*(field_serialization_v2) 请求者自己score*/
		public long selfScore { get; set; }
		/*(field_serialization_v2) 源服海区路由标记*/
		public SeaAreaFlag originSeaArea { get; set; }
		/*(field_serialization_v2) 请求排行列表的某个玩家的额外数据*/
		public RankSlotItemExtraData selfExtraData { get; set; }
		/*(field_serialization_v2) 赛季号*/
		public int seasonNum { get; set; }
		/*(field_serialization_v2) 赛季分组ID*/
		public long groupID { get; set; }
		/*(field_serialization_v2) 服务器id*/
		public int serverID { get; set; }

		/// <summary>
		/// begin and end are omitted when 0 and Decode resets them to 0, so a range starting at
		/// position 0 reads the same as one with no begin field.
		/// </summary>
		public void Encode(CodedOutputStream writer)
		{
			if (begin != 0)
			{
				writer.WriteTag(8);
				writer.WriteInt32(begin);
			}
			if (end != 0)
			{
				writer.WriteTag(16);
				writer.WriteInt32(end);
			}
			if (selfID != 0L)
			{
				writer.WriteTag(24);
				writer.WriteInt64(selfID);
			}
			if (selfScore != 0L)
			{
				writer.WriteTag(32);
				writer.WriteInt64(selfScore);
			}
			if (originSeaArea != 0)
			{
				writer.WriteTag(40);
				writer.WriteEnum((int)originSeaArea);
			}
			// selfExtraData is nested as tag 50 (field 6, length-delimited) only when non-null;
			// its bytes come from RankSlotItemExtraData.Encode.
			if (selfExtraData != null)
			{
				writer.WriteTag(50);
				writer.WriteMessageStart();
				selfExtraData?.Encode(writer);
				writer.WriteMessageEnd();
			}
			if (seasonNum != 0)
			{
				writer.WriteTag(56);
				writer.WriteInt32(seasonNum);
			}
			if (groupID != 0L)
			{
				writer.WriteTag(64);
				writer.WriteInt64(groupID);
			}
			if (serverID != 0)
			{
				writer.WriteTag(72);
				writer.WriteInt32(serverID);
			}
		}

		public void Decode(CodedInputStream reader)
		{
			begin = 0;
			end = 0;
			selfID = 0L;
			selfScore = 0L;
			originSeaArea = SeaAreaFlag.None;
			selfExtraData = null;
			seasonNum = 0;
			groupID = 0L;
			serverID = 0;
			uint num;
			while ((num = reader.ReadTag()) != 0U)
			{
				switch (num)
				{
					case 8:
						begin = reader.ReadInt32();
					continue;
					case 16:
						end = reader.ReadInt32();
					continue;
					case 24:
						selfID = reader.ReadInt64();
					continue;
					case 32:
						selfScore = reader.ReadInt64();
					continue;
					case 40:
						originSeaArea = (SeaAreaFlag)reader.ReadEnum();
					continue;
					case 50:
						// A new RankSlotItemExtraData is assigned before reading the framing, so
						// the field is non-null whenever tag 50 appears, and the last occurrence
						// wins.
						selfExtraData = new RankSlotItemExtraData();
						if (reader.ReadMessageStart())
						{
							selfExtraData.Decode(reader);
							reader.ReadMessageEnd(false);
						}
					continue;
					case 56:
						seasonNum = reader.ReadInt32();
					continue;
					case 64:
						groupID = reader.ReadInt64();
					continue;
					case 72:
						serverID = reader.ReadInt32();
					continue;
				}
				reader.SkipLastField();
			}
		}

		/// <summary>
		/// Restores the same defaults as the start of Decode, including dropping selfExtraData to
		/// null.
		/// </summary>
		public void Reset()
		{
			begin = 0;
			end = 0;
			selfID = 0L;
			selfScore = 0L;
			originSeaArea = SeaAreaFlag.None;
			selfExtraData = null;
			seasonNum = 0;
			groupID = 0L;
			serverID = 0;
		}
	}// PullArenaRankListReq
}
