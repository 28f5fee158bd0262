/*
 * Defines message classes that turn game and telemetry data into a protobuf-style tag stream and
 * back. Each class keeps its data in auto-properties. Encode writes the data, Decode reads it, and
 * Reset restores the defaults. Decode resets every field before reading, so a field missing from
 * the stream comes back at its reset value. Encode leaves out scalars and strings that hold their
 * default, which matches what Decode restores for an absent field. Nested classes call one
 * another's Encode and Decode between WriteMessageStart/WriteMessageEnd and
 * ReadMessageStart/ReadMessageEnd, so one writer or reader is shared down the whole tree. Tags a
 * class does not know are stepped over with SkipLastField.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

/**
 * @brief 请不要手工修改该协议
 */
namespace alteria
{
	/**
	 * Fps
	 */
    public sealed class ClientFps
        : IMessage, IClientBI
    {
        /**
         * 测试记录字段
         */
        public int TestFlag
        {
            get;
            set;
        }

        /// <summary>
        /// UserId is field 4 on the wire (tag 34). It is written only when non-empty, and Decode
        /// and Reset set it back to the empty string, not to null.
        /// </summary>
        public string UserId
        {
            get;
            set;
        } = "";

        /**
         * 会话ID
         */
        public long Sid
        {
            get;
            set;
        }

        /**
         * 会话ID
         */
        public string SessionId
        {
            get;
            set;
        } = "";

        /**
         * 游戏代号  见GameCodeEnum
         */
        public int GameCd
        {
            get;
            set;
        }

        /**
         * 事件创建时间 unix timestamp, milliseconds since epoch 
         */
        public long CreatedAt
        {
            get;
            set;
        }

        /**
         * 显卡质量
         */
        public string GameQuality
        {
            get;
            set;
        } = "";

        /**
         * 场景
         */
        public string Stage
        {
            get;
            set;
        } = "";

        /**
         * 启动后时间
         */
        public float SinceStartup
        {
            get;
            set;
        }

        /**
         * fpsArr
         */
        public List<int> FpsArr
        {
            get;
            // The setter is private, so callers fill this list in place. Decode and Reset clear it
            // instead of replacing it, so any reference to the list held elsewhere sees the new
            // contents.
            private set;
        } = new List<int>();

        /**
         * 过去一段时间以来 全速运行下执行的游戏卡顿函数的总时间
         */
        public float FpsArrDuration
        {
            get;
            set;
        }

        /**
         * 未单独列出来的客户端附加属性 alteria.JsonAttrs.Key
         */
        public Dictionary<string, string> JsonAttrs
        {
            get;
            // Also private-set and cleared in place. The keys and values are strings that go out
            // as a nested key/value record per entry, as traced in Encode below.
            private set;
        } = new Dictionary<string, string>();

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
            // Each scalar is written only when it differs from its default, so a zero costs no
            // bytes and reads back as the value Decode resets to. A tag packs field number and
            // wire type as in protobuf: 8 is field 1, 16 is field 2 and 24 is field 3, all
            // varints.
            if (TestFlag != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(TestFlag);
            }
            if (Sid != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(Sid);
            }
            if (GameCd != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(GameCd);
            }
            // UserId is field 4 (34 = 4<<3 | 2, length-delimited) but is written after GameCd and
            // before CreatedAt. Decode does not depend on tag order because it switches on each
            // tag as it arrives.
            if (!string.IsNullOrEmpty(UserId))
            {
                writer.WriteTag(34);
                writer.WriteString(UserId);
            }
            if (CreatedAt != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(CreatedAt);
            }
            if (!string.IsNullOrEmpty(SessionId))
            {
                writer.WriteTag(50);
                writer.WriteString(SessionId);
            }
            if (!string.IsNullOrEmpty(GameQuality))
            {
                writer.WriteTag(58);
                writer.WriteString(GameQuality);
            }
            if (!string.IsNullOrEmpty(Stage))
            {
                writer.WriteTag(66);
                writer.WriteString(Stage);
            }
            // Floats go out as fixed 32-bit values (77 = 9<<3 | 5). The != 0 test skips -0.0 like
            // 0.0, while NaN compares unequal to 0 and is written.
            if (SinceStartup != 0)
            {
                writer.WriteTag(77);
                writer.WriteFloat(SinceStartup);
            }
            // Unlike the scalars, the FpsArr block is written even when the list is empty, as tag
            // 82 (field 10, length-delimited) with an empty payload. The ints inside carry no tags
            // of their own, so Decode reads them back until the block runs out.
            writer.WriteTag(82);
            writer.WriteMessageStart();
            foreach (var item in FpsArr)
            {
                writer.WriteInt32(item);
            }
            writer.WriteMessageEnd();
            if (FpsArrDuration != 0)
            {
                writer.WriteTag(93);
                writer.WriteFloat(FpsArrDuration);
            }
            // Each dictionary entry becomes its own field-100 record (802 = 100<<3 | 2), with the
            // key as sub-field 1 (tag 10) and the value as sub-field 2 (tag 18). An empty key or
            // value is left out and reads back as the empty string, so ("", "x") round-trips as
            // ("", "x"). Entries follow Dictionary enumeration order.
            foreach (var pair in JsonAttrs)
            {
                writer.WriteTag(802);
                writer.WriteMessageStart();
                if (pair.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(pair.Key);
                }
                if (pair.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(pair.Value);
                }
                writer.WriteMessageEnd();
            }
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            // Every field is reset before reading, so decoding into a reused instance keeps
            // nothing from the previous message. This list matches Reset and has to be kept in
            // step with it when a field is added.
            TestFlag = 0;
            Sid = 0;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0;
            SessionId = "";
            GameQuality = "";
            Stage = "";
            SinceStartup = 0;
            FpsArr.Clear();
            FpsArrDuration = 0;
            JsonAttrs.Clear();
            uint tag;
            // The loop ends when ReadTag returns 0. If a scalar field appears twice, the last
            // value read wins, while list and map fields keep adding.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        TestFlag = reader.ReadInt32();
                        break;
                    case 16:
                        Sid = reader.ReadInt64();
                        break;
                    case 24:
                        GameCd = reader.ReadInt32();
                        break;
                    case 34:
                        UserId = reader.ReadString();
                        break;
                    case 40:
                        CreatedAt = reader.ReadInt64();
                        break;
                    case 50:
                        SessionId = reader.ReadString();
                        break;
                    case 58:
                        GameQuality = reader.ReadString();
                        break;
                    case 66:
                        Stage = reader.ReadString();
                        break;
                    case 77:
                        SinceStartup = reader.ReadFloat();
                        break;
                    case 82:
                        // If ReadMessageStart returns true, elements are read with no per-element
                        // tags until ReachedLimit is true, and then ReadMessageEnd closes the
                        // block. If it returns false, both the loop and ReadMessageEnd are skipped
                        // and nothing is added from this tag.
                        if(reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int element;
                                element = reader.ReadInt32();
                                FpsArr.Add(element);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 93:
                        // FpsArrDuration is field 11 as fixed 32-bit (93 = 11<<3 | 5).
                        FpsArrDuration = reader.ReadFloat();
                        break;
                    case 802:
                        {
                            // Key and value start as empty strings, so an entry missing either
                            // sub-field still yields a pair. Unknown sub-tags are skipped and the
                            // loop goes on. JsonAttrs.Add throws ArgumentException if the same key
                            // arrives in two entries, because the dictionary is cleared only once,
                            // at the start of Decode.
                            if (reader.ReadMessageStart())
                            {
                                string key = "";
                                string value = "";
                                uint subtag;
                                while ((subtag = reader.ReadTag()) != 0)
                                {
                                    switch (subtag)
                                    {
                                        case 10:
                                            key = reader.ReadString();
                                            break;
                                        case 18:
                                            value = reader.ReadString();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            continue;
                                    }
                                }
                                JsonAttrs.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    default:
                        // Any tag not listed is skipped with SkipLastField, including a known
                        // field number arriving with another wire type, because the switch matches
                        // the whole tag.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            // Sets the same values Decode starts from without touching any stream. The collections
            // are cleared in place because their setters are private.
            TestFlag = 0;
            Sid = 0;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0;
            SessionId = "";
            GameQuality = "";
            Stage = "";
            SinceStartup = 0;
            FpsArr.Clear();
            FpsArrDuration = 0;
            JsonAttrs.Clear();
        }
    }
	
	/**
	 * UserSurvey
	 */
    public sealed class UserSurvey
        : IMessage, IClientEventBI, IClientBI
    {
        /**
         * 测试记录字段
         */
        public int TestFlag
        {
            get;
            set;
        }

        /// <summary>
        /// UserId again uses field 4 (tag 34), written only when non-empty and reset to the empty
        /// string.
        /// </summary>
        public string UserId
        {
            get;
            set;
        } = "";

        /**
         * 会话ID
         */
        public long Sid
        {
            get;
            set;
        }

        /**
         * 会话ID
         */
        public string SessionId
        {
            get;
            set;
        } = "";

        /**
         * 游戏代号  见GameCodeEnum
         */
        public int GameCd
        {
            get;
            set;
        }

        /**
         * 自定义事件ID
         */
        public string EventId
        {
            get;
            set;
        } = "";

        /**
         * 事件创建时间 unix timestamp, milliseconds since epoch 
         */
        public long CreatedAt
        {
            get;
            set;
        }

        /**
         * 外部问卷Id
         */
        public string SurveyId
        {
            get;
            set;
        } = "";

        /**
         * 外部问卷回答内容
         */
        public string SurveyContent
        {
            get;
            set;
        } = "";

        /**
         * 用户评分（0-10分）
         */
        public int SurveyScore
        {
            get;
            set;
        }

        /**
         * 用户建议
         */
        public string UserSuggestion
        {
            get;
            set;
        } = "";

        /**
         * 未单独列出来的客户端附加属性 alteria.JsonAttrs.Key
         */
        public Dictionary<string, string> JsonAttrs
        {
            get;
            private set;
        } = new Dictionary<string, string>();

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
            // Fields 1 to 6 (tags 8 to 50) use the same numbers and types as in ClientFps. From
            // tag 58 on, the numbers carry the survey fields.
            if (TestFlag != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(TestFlag);
            }
            if (Sid != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(Sid);
            }
            if (GameCd != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(GameCd);
            }
            if (!string.IsNullOrEmpty(UserId))
            {
                writer.WriteTag(34);
                writer.WriteString(UserId);
            }
            if (CreatedAt != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(CreatedAt);
            }
            if (!string.IsNullOrEmpty(SessionId))
            {
                writer.WriteTag(50);
                writer.WriteString(SessionId);
            }
            // EventId, SurveyId and SurveyContent are fields 7, 8 and 9 (tags 58, 66, 74), all
            // length-delimited strings that are omitted when empty.
            if (!string.IsNullOrEmpty(EventId))
            {
                writer.WriteTag(58);
                writer.WriteString(EventId);
            }
            if (!string.IsNullOrEmpty(SurveyId))
            {
                writer.WriteTag(66);
                writer.WriteString(SurveyId);
            }
            if (!string.IsNullOrEmpty(SurveyContent))
            {
                writer.WriteTag(74);
                writer.WriteString(SurveyContent);
            }
            // A score of 0 is not written and reads back as 0, so a zero score and a missing one
            // look the same after decoding. No range check is made, and any int passes through
            // unchanged.
            if (SurveyScore != 0)
            {
                writer.WriteTag(80);
                writer.WriteInt32(SurveyScore);
            }
            if (!string.IsNullOrEmpty(UserSuggestion))
            {
                writer.WriteTag(90);
                writer.WriteString(UserSuggestion);
            }
            // Same per-entry layout as in ClientFps: field 100 (tag 802) holding key tag 10 and
            // value tag 18, each left out when empty.
            foreach (var pair in JsonAttrs)
            {
                writer.WriteTag(802);
                writer.WriteMessageStart();
                if (pair.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(pair.Key);
                }
                if (pair.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(pair.Value);
                }
                writer.WriteMessageEnd();
            }
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            // Decode resets all twelve fields first, with the same values Reset uses, so fields
            // absent from the stream read back as 0 or the empty string.
            TestFlag = 0;
            Sid = 0;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0;
            SessionId = "";
            EventId = "";
            SurveyId = "";
            SurveyContent = "";
            SurveyScore = 0;
            UserSuggestion = "";
            JsonAttrs.Clear();
            uint tag;
            // Reads tag by tag until ReadTag returns 0. Only the exact tags listed are accepted
            // and everything else goes to SkipLastField.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        TestFlag = reader.ReadInt32();
                        break;
                    case 16:
                        Sid = reader.ReadInt64();
                        break;
                    case 24:
                        GameCd = reader.ReadInt32();
                        break;
                    case 34:
                        UserId = reader.ReadString();
                        break;
                    case 40:
                        CreatedAt = reader.ReadInt64();
                        break;
                    case 50:
                        SessionId = reader.ReadString();
                        break;
                    case 58:
                        EventId = reader.ReadString();
                        break;
                    case 66:
                        SurveyId = reader.ReadString();
                        break;
                    case 74:
                        SurveyContent = reader.ReadString();
                        break;
                    case 80:
                        SurveyScore = reader.ReadInt32();
                        break;
                    case 90:
                        UserSuggestion = reader.ReadString();
                        break;
                    case 802:
                        {
                            // Builds one pair per bracketed entry, with empty strings for missing
                            // sub-fields. A key repeated across entries makes JsonAttrs.Add throw
                            // ArgumentException.
                            if (reader.ReadMessageStart())
                            {
                                string key = "";
                                string value = "";
                                uint subtag;
                                while ((subtag = reader.ReadTag()) != 0)
                                {
                                    switch (subtag)
                                    {
                                        case 10:
                                            key = reader.ReadString();
                                            break;
                                        case 18:
                                            value = reader.ReadString();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            continue;
                                    }
                                }
                                JsonAttrs.Add(key, value);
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

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            // Mirrors the reset block at the top of Decode. The JsonAttrs dictionary instance is
            // kept and only emptied.
            TestFlag = 0;
            Sid = 0;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0;
            SessionId = "";
            EventId = "";
            SurveyId = "";
            SurveyContent = "";
            SurveyScore = 0;
            UserSuggestion = "";
            JsonAttrs.Clear();
        }
    }
	
    /// <summary>
    /// Holds five scalar values and a map from long to PassiveSkillCityData. CrossCityInfo nests it
    /// as field 5 and drives it through this class's own Encode and Decode.
    /// </summary>
    public sealed class CrossMapSyncInfo
        : IMessage
    {
        public int homeCityHP
        {
            get;
            set;
        }

        public long homeCityHPRecoverTime
        {
            get;
            set;
        }

        public bool inProtectStage
        {
            get;
            set;
        }

        public long protectStageFinishTime
        {
            get;
            set;
        }

        public long score
        {
            get;
            set;
        }

        public Dictionary<long, PassiveSkillCityData> passiveSkillData
        {
            get;
            // Private setter, so the map is filled in place and cleared by Decode and Reset
            // instead of being replaced.
            private set;
        } = new Dictionary<long, PassiveSkillCityData>();

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
            if (homeCityHP != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(homeCityHP);
            }
            if (homeCityHPRecoverTime != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(homeCityHPRecoverTime);
            }
            // The bool is written only when true, as a varint (24 = field 3), and reads back as
            // false when absent.
            if (inProtectStage != default(bool))
            {
                writer.WriteTag(24);
                writer.WriteBool(inProtectStage);
            }
            if (protectStageFinishTime != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(protectStageFinishTime);
            }
            if (score != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(score);
            }
            // Map entries are field 6 (tag 50). Each entry holds the long key as sub-field 1 and
            // the value as nested sub-field 2, written by the value's own Encode. A key of 0 is
            // omitted and reads back as 0. A null value omits sub-field 2 entirely, and Decode
            // then stores null for that key.
            foreach (var pair in passiveSkillData)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (pair.Key != default(long))
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(pair.Key);
                }
                if (pair.Value != default(PassiveSkillCityData))
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (pair.Value != null)
                    {
                        pair.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            // All six fields are reset first, so a message without tag 50 leaves passiveSkillData
            // empty.
            homeCityHP = 0;
            homeCityHPRecoverTime = 0;
            inProtectStage = default(bool);
            protectStageFinishTime = 0;
            score = 0;
            passiveSkillData.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        homeCityHP = reader.ReadInt32();
                        break;
                    case 16:
                        homeCityHPRecoverTime = reader.ReadInt64();
                        break;
                    case 24:
                        inProtectStage = reader.ReadBool();
                        break;
                    case 32:
                        protectStageFinishTime = reader.ReadInt64();
                        break;
                    case 40:
                        score = reader.ReadInt64();
                        break;
                    case 50:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // The key starts at 0 and the value at null, so an entry without
                                // sub-field 18 is added with a null value.
                                long key = default(long);
                                PassiveSkillCityData value = default(PassiveSkillCityData);
                                uint subtag;
                                while ((subtag = reader.ReadTag()) != 0)
                                {
                                    switch (subtag)
                                    {
                                        case 8:
                                            key = reader.ReadInt64();
                                            break;
                                        case 18:
                                            // A new PassiveSkillCityData is created before
                                            // ReadMessageStart is called, so the entry holds an
                                            // empty object, not null, even when the nested block
                                            // is not read. A repeated key makes
                                            // passiveSkillData.Add throw ArgumentException.
                                            value = new PassiveSkillCityData();
                                            if (reader.ReadMessageStart())
                                            {
                                                value.Decode(reader);
                                                reader.ReadMessageEnd(false);
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            continue;
                                    }
                                }
                                passiveSkillData.Add(key, value);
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

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            // Same values as the top of Decode. The map instance is cleared, not replaced.
            homeCityHP = 0;
            homeCityHPRecoverTime = 0;
            inProtectStage = default(bool);
            protectStageFinishTime = 0;
            score = 0;
            passiveSkillData.Clear();
        }
    }
	
    /// <summary>
    /// Wraps a server ID, an activity ID, an entry count and an optional CrossMapSyncInfo. Field 2
    /// is neither written nor read here, so the tags go from 8 to 24.
    /// </summary>
    public sealed class CrossCityInfo
        : IMessage
    {
        /**
         * 外地图服务器ID
         */
        public int crossServerID
        {
            get;
            set;
        }

        /**
         * 外地图活动ID
         */
        public long crossActivityID
        {
            get;
            set;
        }

        /**
         * 进入次数（只能进入一次，不能从主服退到外地图能进入，继续征服）
         */
        public int enterTimes
        {
            get;
            set;
        }

        /**
         * 外地图服务器同步数据
         */
        public CrossMapSyncInfo syncInfo
        {
            get;
            set;
        }

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
            // Scalars are written only when non-zero: crossServerID as field 1 (tag 8),
            // crossActivityID as field 3 (tag 24) and enterTimes as field 4 (tag 32).
            if (crossServerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(crossServerID);
            }
            if (crossActivityID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(crossActivityID);
            }
            if (enterTimes != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(enterTimes);
            }
            // syncInfo is nested as field 5 (42 = 5<<3 | 2) only when non-null. Its bytes come
            // from CrossMapSyncInfo.Encode called between the bracket calls, on the same writer.
            if (syncInfo != default(CrossMapSyncInfo))
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (syncInfo != null)
                {
                    syncInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            crossServerID = 0;
            crossActivityID = 0;
            enterTimes = 0;
            // Null is the reset value, so after decoding a message without tag 42, syncInfo is
            // null and callers must check it before use.
            syncInfo = default(CrossMapSyncInfo);
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        crossServerID = reader.ReadInt32();
                        break;
                    case 24:
                        crossActivityID = reader.ReadInt64();
                        break;
                    case 32:
                        enterTimes = reader.ReadInt32();
                        break;
                    case 42:
                        // A new instance replaces any earlier one, so if tag 42 appears twice only
                        // the last block's data is kept. The object exists even when
                        // ReadMessageStart returns false.
                        syncInfo = new CrossMapSyncInfo();
                        if (reader.ReadMessageStart())
                        {
                            syncInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            // Reset drops syncInfo to null instead of resetting the old object, so any other
            // holder of that object keeps its data.
            crossServerID = 0;
            crossActivityID = 0;
            enterTimes = 0;
            syncInfo = default(CrossMapSyncInfo);
        }
    }
	
    /// <summary>
    /// Pairs a config ID with a string-to-string map. The map entries use field 2 (tag 18), and
    /// inside each entry the same number 18 means the value sub-field. Only the nesting depth tells
    /// the two apart.
    /// </summary>
    public sealed class DailyNewsInfo
        : IMessage
    {
        public int cfgId
        {
            get;
            set;
        }

        public Dictionary<string, string> content
        {
            get;
            private set;
        } = new Dictionary<string, string>();

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
            // cfgId is field 1 (tag 8) and is written only when non-zero.
            if (cfgId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(cfgId);
            }
           
            // One tag-18 record per map entry. An empty key or value is left out of its record and
            // read back as the empty string.
            foreach (var pair in content)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (pair.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(pair.Key);
                }
                if (pair.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(pair.Value);
                }
                writer.WriteMessageEnd();
            }
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            cfgId = 0;
            content.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        cfgId = reader.ReadInt32();
                        break;
                   
                    case 18:
                        {
                            // Inside the bracket the loop sees sub-tags, so tag 18 here is the
                            // value and not another map entry. A repeated key makes content.Add
                            // throw ArgumentException.
                            if (reader.ReadMessageStart())
                            {
                                string key = "";
                                string value = "";
                                uint subtag;
                                while ((subtag = reader.ReadTag()) != 0)
                                {
                                    switch (subtag)
                                    {
                                        case 10:
                                            key = reader.ReadString();
                                            break;
                                        case 18:
                                            value = reader.ReadString();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            continue;
                                    }
                                }

                                content.Add(key, value);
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

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            // Clears the map in place and zeroes cfgId, the same starting point Decode uses.
            cfgId = 0;
            content.Clear();
        }
    }

    /// <summary>
    /// Holds a list of DailyNewsInfo encoded as repeated field 1 (tag 10), with one bracketed
    /// record per element in list order.
    /// </summary>
    public sealed class DailyNewsInfoGroup
        : IMessage
    {
        public List<DailyNewsInfo> dailyNewsInfos
        {
            get;
            private set;
        } = new List<DailyNewsInfo>();

        /**
		 * @brief 序列化到流
		 */
        public void Encode(CodedOutputStream writer)
        {
            foreach (DailyNewsInfo element in dailyNewsInfos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null element is still written as an empty record. Decode turns that record
                // into a new DailyNewsInfo with cfgId 0 and an empty map, so a null does not come
                // back as null.
                if (element != null)
                {
                    element.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /**
         * @brief 从流反序列化
         */
        public void Decode(CodedInputStream reader)
        {
            dailyNewsInfos.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                // Only one tag is known, so an if/else stands in for a switch. Each tag-10 record
                // appends a fresh element, which keeps the sender's order.
                if (tag == 10)
                {
                    DailyNewsInfo element = null;
                    element = new DailyNewsInfo();
                    if (reader.ReadMessageStart())
                    {
                        element.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    dailyNewsInfos.Add(element);
                }
                else 
                {
                    reader.SkipLastField();
                }
            }
        }

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            // Clears the list in place; its setter is private.
            dailyNewsInfos.Clear();
        }
    }
	
    /// <summary>
    /// Holds a task config ID, a progress count and a DailyTaskState, as fields 1 to 3.
    /// </summary>
    public sealed class DailyTaskData
        : IMessage
    {
        /**
         * 每日任务配置表ID
         */
        public int taskCfgID
        {
            get;
            set;
        }

        /**
         * 进度
         */
        public long progress
        {
            get;
            set;
        }

        /**
         * 奖励领取状态
         */
        public DailyTaskState state
        {
            get;
            set;
        }

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
            if (taskCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(taskCfgID);
            }
            if (progress != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(progress);
            }
            // The enum is written as its int value with WriteEnum, and is left out when that value
            // is 0.
            if ((int)state != 0)
            {
                writer.WriteTag(24);
                writer.WriteEnum((int)state);
            }
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            taskCfgID = 0;
            progress = 0;
            // An absent state field reads back as DailyTaskState.CanClaim. Encode omits the field
            // whenever the enum's integer is 0, so changing which member has value 0 changes what
            // a missing field decodes to.
            state = DailyTaskState.CanClaim;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        taskCfgID = reader.ReadInt32();
                        break;
                    case 16:
                        progress = reader.ReadInt64();
                        break;
                    case 24:
                        // ReadEnum gives a raw int, and the cast accepts values with no named
                        // member, so an unknown state from the stream is kept as its number.
                        state = (DailyTaskState)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            taskCfgID = 0;
            progress = 0;
            // Reset uses the same CanClaim default as Decode.
            state = DailyTaskState.CanClaim;
        }
    }
	
	/**
	 * DateMemory
	 */
    public sealed class DateMemoryActivityItem
        : IMessage
    {
        /**
         * 活动开始时间
         */
        public long startTime
        {
            get;
            set;
        }

        /**
         * 活动结束时间
         */
        public long endTime
        {
            get;
            set;
        }

        /**
         * 配置表ID
         */
        public int cfgId
        {
            get;
            set;
        }

        /// <summary>
        /// dailyFreeUsedCount is field 4 (tag 32), written only when non-zero.
        /// </summary>
        public int dailyFreeUsedCount
        {
            get;
            set;
        }

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
            // Times are int64 varints written only when non-zero, so a start or end time of 0
            // cannot be told apart from an unset one after decoding.
            if (startTime != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(startTime);
            }
            if (endTime != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(endTime);
            }
            if (cfgId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(cfgId);
            }
            if (dailyFreeUsedCount != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(dailyFreeUsedCount);
            }
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            // All four fields are reset first. A repeated tag keeps the last value read.
            startTime = 0;
            endTime = 0;
            cfgId = 0;
            dailyFreeUsedCount = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        startTime = reader.ReadInt64();
                        break;
                    case 16:
                        endTime = reader.ReadInt64();
                        break;
                    case 24:
                        cfgId = reader.ReadInt32();
                        break;
                    case 32:
                        dailyFreeUsedCount = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            startTime = 0;
            endTime = 0;
            cfgId = 0;
            dailyFreeUsedCount = 0;
        }
    }
	
    /// <summary>
    /// A recursive structure: an int-to-long map plus an int-to-EventTriggerData map whose values
    /// go through this same class. The nesting depth in the stream follows the depth of the data.
    /// </summary>
    public sealed class EventTriggerData
        : IMessage
    {
        /**
         * 数据
         */
        public Dictionary<int, long> datas
        {
            get;
            private set;
        } = new Dictionary<int, long>();

        /**
         * 子数据表
         */
        public Dictionary<int, EventTriggerData> chains
        {
            get;
            private set;
        } = new Dictionary<int, EventTriggerData>();

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
           
            // datas entries are field 1 (tag 10), each a record with the int key as sub-field 1
            // (tag 8) and the long value as sub-field 2 (tag 16). A zero key or zero value is left
            // out and reads back as 0.
            foreach (var pair in datas)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (pair.Key != default(int))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(pair.Key);
                }
                if (pair.Value != default(long))
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(pair.Value);
                }
                writer.WriteMessageEnd();
            }
            // chains entries are field 2 (tag 18), each with the key as sub-field 1 and the child
            // as sub-field 2.
            foreach (var pair in chains)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (pair.Key != default(int))
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(pair.Key);
                }
                // A null child omits sub-field 2. A non-null child is written by a recursive
                // Encode inside its own bracket, so a child that contains itself would recurse
                // without end.
                if (pair.Value != default(EventTriggerData))
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (pair.Value != null)
                    {
                        pair.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            // Both maps are cleared before reading, so absent fields leave them empty.
            datas.Clear();
            chains.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    
                    case 10:
                        {
                            // Builds one datas pair per record, defaulting both key and value to
                            // 0. A repeated key makes datas.Add throw ArgumentException.
                            if (reader.ReadMessageStart())
                            {
                                int key = default(int);
                                long value = default(long);
                                uint subtag;
                                while ((subtag = reader.ReadTag()) != 0)
                                {
                                    switch (subtag)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            value = reader.ReadInt64();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            continue;
                                    }
                                }
                                datas.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = default(int);
                                EventTriggerData value = default(EventTriggerData);
                                uint subtag;
                                while ((subtag = reader.ReadTag()) != 0)
                                {
                                    switch (subtag)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 18:
                                            // A new child is created for each value sub-field and
                                            // filled by a recursive Decode. Because that Decode
                                            // clears its own maps, the child holds only what its
                                            // bracket contained.
                                            value = new EventTriggerData();
                                            if (reader.ReadMessageStart())
                                            {
                                                value.Decode(reader);
                                                reader.ReadMessageEnd(false);
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            continue;
                                    }
                                }
                                // The value is still null here when the record had no sub-field
                                // 18. A repeated key makes chains.Add throw.
                                chains.Add(key, value);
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

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            // Only the two maps are cleared. The child objects they held are released, not reset.
            datas.Clear();
            chains.Clear();
        }
    }
	
    /// <summary>
    /// Pairs an activity ID with a list of long unit IDs.
    /// </summary>
    public sealed class RemoveExpdTpsNtf
        : IMessage
    {
        /**
         * 永久性毒区活动ID
         */
        public long activityID
        {
            get;
            set;
        }

        /**
         * 唯一的
         */
        public List<long> unitIDs
        {
            get;
            private set;
        } = new List<long>();

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
            if (activityID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            // The unitIDs block (field 2, tag 18) is written even when the list is empty. Its
            // int64 values carry no per-element tags.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var item in unitIDs)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            activityID = 0;
            unitIDs.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        activityID = reader.ReadInt64();
                        break;
                    case 18:
                        // If ReadMessageStart returns true, values are read until ReachedLimit and
                        // appended, so several tag-18 blocks add up in one list. If it returns
                        // false the block is not read here.
                        if(reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                long element;
                                element = reader.ReadInt64();
                                unitIDs.Add(element);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            // Clears the list in place and zeroes the activity ID.
            activityID = 0;
            unitIDs.Clear();
        }
    }
	
    /// <summary>
    /// Holds an ID, a type, a combat power value, an optional TroopInfoData and a name, as fields 1
    /// to 5.
    /// </summary>
    public sealed class ExpdMonsterTroopInfo
        : IMessage
    {
        /**
         * 怪物ID
         */
        public long playerID
        {
            get;
            set;
        }

        /**
         * 怪物类型
         */
        public int soldierType
        {
            get;
            set;
        }

        /**
         * 红颜战力
         */
        public long combatPower
        {
            get;
            set;
        }

        /**
         * 阵容信息
         */
        public TroopInfoData troopInfo
        {
            get;
            set;
        }

        /**
         * 怪物玩家名称
         */
        public string playerName
        {
            get;
            set;
        } = "";

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
            if (playerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerID);
            }
            if (soldierType != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(soldierType);
            }
            if (combatPower != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(combatPower);
            }
            // troopInfo is nested as field 4 (tag 34) only when non-null, using TroopInfoData's
            // own Encode on the same writer.
            if (troopInfo != default(TroopInfoData))
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (troopInfo != null)
                {
                    troopInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // playerName is field 5 (tag 42), omitted when null or empty.
            if (!string.IsNullOrEmpty(playerName))
            {
                writer.WriteTag(42);
                writer.WriteString(playerName);
            }
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            playerID = 0;
            soldierType = 0;
            combatPower = 0;
            // troopInfo is reset to null, so it stays null unless tag 34 appears.
            troopInfo = default(TroopInfoData);
            playerName = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        playerID = reader.ReadInt64();
                        break;
                    case 16:
                        soldierType = reader.ReadInt32();
                        break;
                    case 24:
                        combatPower = reader.ReadInt64();
                        break;
                    case 34:
                        // A new TroopInfoData is created as soon as tag 34 is seen, even when
                        // ReadMessageStart returns false. A second tag 34 replaces the first
                        // object.
                        troopInfo = new TroopInfoData();
                        if (reader.ReadMessageStart())
                        {
                            troopInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 42:
                        playerName = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            playerID = 0;
            soldierType = 0;
            combatPower = 0;
            // Reset drops the troopInfo reference instead of clearing the old object.
            troopInfo = default(TroopInfoData);
            playerName = "";
        }
    }
	
    public sealed class HangupInfo
        : IMessage
    {
        /**
         * 挂机等级
         */
        public int level
        {
            get;
            set;
        }

        /**
         * 开始挂机时间
         */
        public long startTime
        {
            get;
            set;
        }

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
            // level is field 1 and startTime field 2, both varints written only when non-zero.
            if (level != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(level);
            }
            if (startTime != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(startTime);
            }
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            // Both fields start at 0, so absent fields decode as 0.
            level = 0;
            startTime = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        level = reader.ReadInt32();
                        break;
                    case 16:
                        startTime = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            level = 0;
            startTime = 0;
        }
    }
	
    /// <summary>
    /// Pairs a reward ID with a list of EndowItemData, encoded as repeated field 2.
    /// </summary>
    public sealed class HangupRewardInfo
        : IMessage
    {
        /**
         * 挂机奖励档位
         */
        public int rewardID
        {
            get;
            set;
        }

        public List<EndowItemData> rewardItems
        {
            get;
            private set;
        } = new List<EndowItemData>();

		/**
		 * @brief 序列化到流
		 */
	    public void Encode(CodedOutputStream writer)
	    {
            if (rewardID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(rewardID);
            }
            // One tag-18 record per list element, in list order. A null element becomes an empty
            // record and decodes as a fresh EndowItemData, not as null.
            foreach (EndowItemData element in rewardItems)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (element != null)
                {
                    element.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

		/**
		 * @brief 从流反序列化
		 */
        public void Decode(CodedInputStream reader)
        {
            rewardID = 0;
            rewardItems.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        rewardID = reader.ReadInt32();
                        break;
                    case 18:
                        // The element variable is declared at case scope. The C# switch shares one
                        // scope across cases, so the name cannot be reused in another case.
                        EndowItemData element = null;
                        {
                            element = new EndowItemData();
                            if (reader.ReadMessageStart())
                            {
                                element.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        // The element is appended even when ReadMessageStart returns false, in
                        // which case it stays a freshly constructed EndowItemData.
                        rewardItems.Add(element);
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /**
         * @brief 重置为默认值
         */
        public void Reset()
        {
            // Zeroes rewardID and clears the list in place; the list's setter is private.
            rewardID = 0;
            rewardItems.Clear();
        }
    }

}
