// Generated code. DO NOT EDIT!

using System.Collections.Generic;
using alteria;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    ///推荐联盟响应
    /// </summary>
    public sealed class ActivityUnionRecommendAck: GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>错误码</summary>
        public int errCode { get; set; }
        ///<summary>历史活动联盟信息</summary>
        public ActivityUnionInfo activityUnionInfo { get; set; }
        ///<summary>参加活动数</summary>
        public int activityNum { get; set; }
        ///<summary>参加活动上限数</summary>
        public int maxNum { get; set; }
        ///<summary>玩家投票过的联盟</summary>
        /// <value>
        /// Gets the vote unions.
        /// </value>
        public List<long> voteUnions { get; private set; } = new List<long>();
        ///<summary>活动ID</summary>
        public long activityId { get; set; }
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityUnionInfo != null) {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                activityUnionInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (activityNum != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(activityNum);
            }
            if (maxNum != 0) {
                writer.WriteTag(24);
                writer.WriteInt32(maxNum);
            }
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                {
                    var list = voteUnions;
                    var length = list.Count;
                    for (int i = 0; i < length; i ++)
                    {
                        var v = list[i];
                        writer.WriteInt64(v);
                    }
                }
                writer.WriteMessageEnd();
            }
            if (activityId != 0L) {
                writer.WriteTag(40);
                writer.WriteInt64(activityId);
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            activityUnionInfo = null;
            activityNum = 0;
            maxNum = 0;
            voteUnions.Clear();
            activityId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 10: {
                        activityUnionInfo = new ActivityUnionInfo();
                        if (reader.ReadMessageStart()) {
                            activityUnionInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 16: activityNum = reader.ReadInt32(); break;
                    case 24: maxNum = reader.ReadInt32(); break;
                    case 34: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt64();
                                voteUnions.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 40: activityId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            errCode = 0;
            activityUnionInfo = null;
            activityNum = 0;
            maxNum = 0;
            voteUnions.Clear();
            activityId = 0L;
        }
    }
    [ResponseType(nameof(ActivityUnionListAck))]
    /// <summary>
    ///获取历史活动联盟列表请求
    /// </summary>
    public sealed class ActivityUnionListReq: GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>海域</summary>
        public SeaAreaFlag seaArea { get; set; }
        ///<summary>玩家参加活动的个数</summary>
        public int activityNum { get; set; }
        ///<summary>活动ID</summary>
        public long activityId { get; set; }
        ///<summary>搜索字符</summary>
        public string searchStr { get; set; } = "";
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (seaArea != SeaAreaFlag.None) {
                writer.WriteTag(8);
                writer.WriteEnum((int)seaArea);
            }
            if (activityNum != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(activityNum);
            }
            if (activityId != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(activityId);
            }
            if (!string.IsNullOrEmpty(searchStr)) {
                writer.WriteTag(34);
                writer.WriteString(searchStr);
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            seaArea = SeaAreaFlag.None;
            activityNum = 0;
            activityId = 0L;
            searchStr = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 8: seaArea = (SeaAreaFlag)reader.ReadEnum(); break;
                    case 16: activityNum = reader.ReadInt32(); break;
                    case 24: activityId = reader.ReadInt64(); break;
                    case 34: searchStr = reader.ReadString(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            seaArea = SeaAreaFlag.None;
            activityNum = 0;
            activityId = 0L;
            searchStr = "";
        }
    }
    public sealed class ActivityUnionListAck: GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>错误码</summary>
        public int errCode { get; set; }
        ///<summary>历史活动联盟列表</summary>
        public List<ActivityUnionInfo> result { get; private set; } = new List<ActivityUnionInfo>();
        ///<summary>玩家投票过的联盟</summary>
        /// <value>
        /// Gets the vote unions.
        /// </value>
        public List<long> voteUnions { get; private set; } = new List<long>();
        ///<summary>玩家参加活动的个数</summary>
        public int activityNum { get; set; }
        ///<summary>参加活动上限数</summary>
        public int maxNum { get; set; }
        ///<summary>活动ID</summary>
        public long activityId { get; set; }
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            {
                var list = result;
                var length = list.Count;
                for (int i = 0; i < length; i ++)
                {
                    var v = list[i];
                    writer.WriteTag(10);
                    writer.WriteMessageStart();
                    if (v != null) v.Encode(writer);
                    writer.WriteMessageEnd();
                }
            }
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                {
                    var list = voteUnions;
                    var length = list.Count;
                    for (int i = 0; i < length; i ++)
                    {
                        var v = list[i];
                        writer.WriteInt64(v);
                    }
                }
                writer.WriteMessageEnd();
            }
            if (activityNum != 0) {
                writer.WriteTag(24);
                writer.WriteInt32(activityNum);
            }
            if (maxNum != 0) {
                writer.WriteTag(32);
                writer.WriteInt32(maxNum);
            }
            if (activityId != 0L) {
                writer.WriteTag(40);
                writer.WriteInt64(activityId);
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            result.Clear();
            voteUnions.Clear();
            activityNum = 0;
            maxNum = 0;
            activityId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 10: {
                        ActivityUnionInfo value = null;
                        value = new ActivityUnionInfo();
                        if (reader.ReadMessageStart()) {
                            value.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        result.Add(value);
                        break;
                    }
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt64();
                                voteUnions.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 24: activityNum = reader.ReadInt32(); break;
                    case 32: maxNum = reader.ReadInt32(); break;
                    case 40: activityId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            errCode = 0;
            result.Clear();
            voteUnions.Clear();
            activityNum = 0;
            maxNum = 0;
            activityId = 0L;
        }
    }
    public sealed class ActivityUnionInfo: GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>联盟ID</summary>
        public long unionId { get; set; }
        ///<summary>参加活动个数</summary>
        public int activityNum { get; set; }
        ///<summary>参加总数</summary>
        public int maxNum { get; set; }
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (unionId != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(unionId);
            }
            if (activityNum != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(activityNum);
            }
            if (maxNum != 0) {
                writer.WriteTag(24);
                writer.WriteInt32(maxNum);
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            unionId = 0L;
            activityNum = 0;
            maxNum = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 8: unionId = reader.ReadInt64(); break;
                    case 16: activityNum = reader.ReadInt32(); break;
                    case 24: maxNum = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            unionId = 0L;
            activityNum = 0;
            maxNum = 0;
        }
    }
    [ResponseType(nameof(SystemRecommendUnionAck))]
    /// <summary>
    ///系统推荐联盟列数据请求
    /// </summary>
    public sealed class SystemRecommendUnionReq: GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>列数种类，需要的联盟个数</summary>
        public int limit { get; set; }
        ///<summary>玩家id</summary>
        public long playerId { get; set; }
        ///<summary>搜索参数</summary>
        public BIJoinType joinType { get; set; }
        ///<summary>联盟按条件筛选</summary>
        public RecommendUnionCondition condition { get; set; }
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (limit != 0) {
                writer.WriteTag(32);
                writer.WriteInt32(limit);
            }
            if (playerId != 0L) {
                writer.WriteTag(40);
                writer.WriteInt64(playerId);
            }
            if (joinType != BIJoinType.Create) {
                writer.WriteTag(48);
                writer.WriteEnum((int)joinType);
            }
            if (condition != null) {
                writer.WriteTag(58);
                writer.WriteMessageStart();
                condition.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            limit = 0;
            playerId = 0L;
            joinType = BIJoinType.Create;
            condition = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 32: limit = reader.ReadInt32(); break;
                    case 40: playerId = reader.ReadInt64(); break;
                    case 48: joinType = (BIJoinType)reader.ReadEnum(); break;
                    case 58: {
                        condition = new RecommendUnionCondition();
                        if (reader.ReadMessageStart()) {
                            condition.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            limit = 0;
            playerId = 0L;
            joinType = BIJoinType.Create;
            condition = null;
        }
    }
    public sealed class SystemRecommendUnionAck: GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>错误码</summary>
        public int errCode { get; set; }
        ///<summary>推荐联盟数据</summary>
        public List<UnionInfo> result { get; private set; } = new List<UnionInfo>();
        ///<summary>玩家已经申请的联盟id</summary>
        public List<long> applied { get; private set; } = new List<long>();
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            {
                var list = result;
                var length = list.Count;
                for (int i = 0; i < length; i ++)
                {
                    var v = list[i];
                    writer.WriteTag(10);
                    writer.WriteMessageStart();
                    if (v != null) v.Encode(writer);
                    writer.WriteMessageEnd();
                }
            }
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                {
                    var list = applied;
                    var length = list.Count;
                    for (int i = 0; i < length; i ++)
                    {
                        var v = list[i];
                        writer.WriteInt64(v);
                    }
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            result.Clear();
            applied.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 10: {
                        UnionInfo value = null;
                        value = new UnionInfo();
                        if (reader.ReadMessageStart()) {
                            value.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        result.Add(value);
                        break;
                    }
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt64();
                                applied.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            errCode = 0;
            result.Clear();
            applied.Clear();
        }
    }
    [ResponseType(nameof(QueryUnionAck))]
    /// <summary>
    ///查询联盟
    /// </summary>
    public sealed class QueryUnionReq: GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>联盟名称</summary>
        public string name { get; set; } = "";
        ///<summary>海域</summary>
        public SeaAreaFlag seaArea { get; set; }
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(name)) {
                writer.WriteTag(10);
                writer.WriteString(name);
            }
            if (seaArea != SeaAreaFlag.None) {
                writer.WriteTag(16);
                writer.WriteEnum((int)seaArea);
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            name = "";
            seaArea = SeaAreaFlag.None;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 10: name = reader.ReadString(); break;
                    case 16: seaArea = (SeaAreaFlag)reader.ReadEnum(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            name = "";
            seaArea = SeaAreaFlag.None;
        }
    }
    public sealed class QueryUnionAck: GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>错误码</summary>
        public int errCode { get; set; }
        ///<summary>查询到的联盟列表</summary>
        public List<UnionInfo> result { get; private set; } = new List<UnionInfo>();
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            {
                var list = result;
                var length = list.Count;
                for (int i = 0; i < length; i ++)
                {
                    var v = list[i];
                    writer.WriteTag(10);
                    writer.WriteMessageStart();
                    if (v != null) v.Encode(writer);
                    writer.WriteMessageEnd();
                }
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            result.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 10: {
                        UnionInfo value = null;
                        value = new UnionInfo();
                        if (reader.ReadMessageStart()) {
                            value.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        result.Add(value);
                        break;
                    }
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            errCode = 0;
            result.Clear();
        }
    }
    [ResponseType(nameof(GetBIActiveUnionAck))]
    /// <summary>
    ///有积极性的联盟
    /// </summary>
    public sealed class GetBIActiveUnionReq: GARBEZO.Google.Protobuf.IRequest, GARBEZO.Google.Protobuf.IMessage
    {
        public SeaAreaFlag seaArea { get; set; }
        ///<summary>国旗</summary>
        public int nationFlag { get; set; }
        ///<summary>等级</summary>
        public int level { get; set; }
        ///<summary>联盟ID</summary>
        public long unionId { get; set; }
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (seaArea != SeaAreaFlag.None) {
                writer.WriteTag(8);
                writer.WriteEnum((int)seaArea);
            }
            if (nationFlag != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(nationFlag);
            }
            if (level != 0) {
                writer.WriteTag(24);
                writer.WriteInt32(level);
            }
            if (unionId != 0L) {
                writer.WriteTag(32);
                writer.WriteInt64(unionId);
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            seaArea = SeaAreaFlag.None;
            nationFlag = 0;
            level = 0;
            unionId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 8: seaArea = (SeaAreaFlag)reader.ReadEnum(); break;
                    case 16: nationFlag = reader.ReadInt32(); break;
                    case 24: level = reader.ReadInt32(); break;
                    case 32: unionId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            seaArea = SeaAreaFlag.None;
            nationFlag = 0;
            level = 0;
            unionId = 0L;
        }
    }
    public sealed class GetBIActiveUnionAck: GARBEZO.Google.Protobuf.IResponse, GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>错误码</summary>
        public int errCode { get; set; }
        ///<summary>联盟ID</summary>
        public long unionId { get; set; }
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (unionId != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(unionId);
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            unionId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 8: unionId = reader.ReadInt64(); break;
                    case 8032: errCode = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            errCode = 0;
            unionId = 0L;
        }
    }
    public sealed class UnionRemoveInviteNtf: GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>联盟ids</summary>
        public List<long> unionIDs { get; private set; } = new List<long>();
        ///<summary>玩家ID</summary>
        public long playerID { get; set; }
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                {
                    var list = unionIDs;
                    var length = list.Count;
                    for (int i = 0; i < length; i ++)
                    {
                        var v = list[i];
                        writer.WriteInt64(v);
                    }
                }
                writer.WriteMessageEnd();
            }
            if (playerID != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(playerID);
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            unionIDs.Clear();
            playerID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 10: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt64();
                                unionIDs.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 16: playerID = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            unionIDs.Clear();
            playerID = 0L;
        }
    }
    public sealed class UnionNumericData: GARBEZO.Google.Protobuf.IMessage
    {
        public Dictionary<int,long> affixInfo { get; private set; } = new Dictionary<int, long>();
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            foreach (var pair in affixInfo) {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (pair.Key != 0) {
                    writer.WriteTag(8);
                    writer.WriteInt32(pair.Key);
                }
                if (pair.Value != 0L) {
                    writer.WriteTag(16);
                    writer.WriteInt64(pair.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            affixInfo.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 10: {
                        if (reader.ReadMessageStart()) {
                            int k = 0; long v = 0L;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0u) {
                                switch (tag2) {
                                    case 8: k = reader.ReadInt32(); break;
                                    case 16: v = reader.ReadInt64(); break;
                                    default: reader.SkipLastField(); break;
                                }
                            }
                            affixInfo.Add(k, v);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            affixInfo.Clear();
        }
    }
    /// <summary>
    /// 邀请记录信息
    /// </summary>
    public sealed class InviteUnionInfo: GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>邀请进入正在竞选新王玩家的id，或邀请进入该联盟玩家的id</summary>
        public long invitePlayerId { get; set; }
        ///<summary>邀请类型</summary>
        public BIJoinType bIJoinType { get; set; }
        ///<summary>联盟ID</summary>
        public long unionId { get; set; }
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (invitePlayerId != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(invitePlayerId);
            }
            if (bIJoinType != BIJoinType.Create) {
                writer.WriteTag(16);
                writer.WriteEnum((int)bIJoinType);
            }
            if (unionId != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(unionId);
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            invitePlayerId = 0L;
            bIJoinType = BIJoinType.Create;
            unionId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 8: invitePlayerId = reader.ReadInt64(); break;
                    case 16: bIJoinType = (BIJoinType)reader.ReadEnum(); break;
                    case 24: unionId = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            invitePlayerId = 0L;
            bIJoinType = BIJoinType.Create;
            unionId = 0L;
        }
    }
    public sealed class UnionExpdTpInfo: GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 远征传送大地图的unitid
        /// </summary>
        public long expdTpUnitID { get; set; }
        /// <summary>
        /// 远征传送大地图的移除时间
        /// </summary>
        public long expdTpRemoveTime { get; set; }
        /// <summary>
        /// 传送点坐标
        /// </summary>
        public Coord expdCoord { get; set; }
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (expdTpUnitID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(expdTpUnitID);
            }
            if (expdTpRemoveTime != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(expdTpRemoveTime);
            }
            if (expdCoord != null) {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                expdCoord.Encode(writer);
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            expdTpUnitID = 0L;
            expdTpRemoveTime = 0L;
            expdCoord = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 8: expdTpUnitID = reader.ReadInt64(); break;
                    case 16: expdTpRemoveTime = reader.ReadInt64(); break;
                    case 26: {
                        expdCoord = new Coord();
                        if (reader.ReadMessageStart()) {
                            expdCoord.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            expdTpUnitID = 0L;
            expdTpRemoveTime = 0L;
            expdCoord = null;
        }
    }
    /// <summary>
    /// 远征数据
    /// </summary>
    public sealed class UnionExpdInfo: GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// 专属传送单位信息
        /// </summary>
        public UnionExpdTpInfo expdTpInfo { get; set; }
        /// <summary>
        /// 占领的kvk城市id
        /// </summary>
        public List<int> occupyKvkWonderIDs { get; private set; } = new List<int>();
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (expdTpInfo != null) {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                expdTpInfo.Encode(writer);
                writer.WriteMessageEnd();
            }
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                {
                    var list = occupyKvkWonderIDs;
                    var length = list.Count;
                    for (int i = 0; i < length; i ++)
                    {
                        var v = list[i];
                        writer.WriteInt32(v);
                    }
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            expdTpInfo = null;
            occupyKvkWonderIDs.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 10: {
                        expdTpInfo = new UnionExpdTpInfo();
                        if (reader.ReadMessageStart()) {
                            expdTpInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 18: {
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                var value = reader.ReadInt32();
                                occupyKvkWonderIDs.Add(value);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            expdTpInfo = null;
            occupyKvkWonderIDs.Clear();
        }
    }
    /// <summary>
    ///gvg比赛日志记录
    /// </summary>
    public sealed class GvGOperationLogInfo: GARBEZO.Google.Protobuf.IMessage
    {
        ///<summary>日志时间</summary>
        public long logTime { get; set; }
        ///<summary>操作人</summary>
        public string operatorName { get; set; } = "";
        ///<summary>被操作人</summary>
        public string targetName { get; set; } = "";
        ///<summary>操作类型</summary>
        public GvGDir dir { get; set; }
        /// <summary>
        /// Encodes the specified writer
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        public void Encode( GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (logTime != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(logTime);
            }
            if (!string.IsNullOrEmpty(operatorName)) {
                writer.WriteTag(18);
                writer.WriteString(operatorName);
            }
            if (!string.IsNullOrEmpty(targetName)) {
                writer.WriteTag(26);
                writer.WriteString(targetName);
            }
            if (dir != GvGDir.Left) {
                writer.WriteTag(32);
                writer.WriteEnum((int)dir);
            }
        }
        /// <summary>
        /// Decodes the specified reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        public void Decode( GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            logTime = 0L;
            operatorName = "";
            targetName = "";
            dir = GvGDir.Left;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u) {
                switch (tag) {
                    case 8: logTime = reader.ReadInt64(); break;
                    case 18: operatorName = reader.ReadString(); break;
                    case 26: targetName = reader.ReadString(); break;
                    case 32: dir = (GvGDir)reader.ReadEnum(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        
        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <returns></returns>
        public void Reset()
        {
            logTime = 0L;
            operatorName = "";
            targetName = "";
            dir = GvGDir.Left;
        }
    }
}
#pragma warning restore 1591, 0612, 3021
