/*
 * Decodes world-trend configuration from protobuf-encoded data into read-only lookup tables. Each
 * loader class walks the top-level tags and collects map entries into local dictionaries and
 * pooled lists. It assigns its public properties only once the whole message has been read, and
 * each nested stage or task record decodes itself from the same reader. Static accessors lazily
 * create one cached instance from a fixed asset path on first use, and Reload swaps that instance
 * out. Stage texts resolve lazily from keys built from the record ID, a separate class decodes a
 * string-to-string map, and the monster config class returns fixed values apart from its ID and
 * prefab.
 */
#pragma warning disable 0219

using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{

///<summary>
/// Proto: WorldTrend.proto
///</summary>
public sealed partial class CWorldTrend:ConfigBase<CWorldTrend,CWorldTrendCfg , int>, IConfig<CWorldTrendCfg, int>
{

/// <summary>
/// AssetPath is the single path that both Instance and Reload pass to CreateInstance.
/// </summary>
public const string AssetPath = "Assets/Res/Config/ProtoGen/WorldTrend.bytes";
public const string FileName = "WorldTrend.bytes";
/// <summary>
/// Null until the first Instance access; Reload replaces it wholesale.
/// </summary>
private static CWorldTrend sInstance;


///<summary>
///数据量
///</summary>
public   int CfgCount{get;private set;}
///<summary>
///数据
///</summary>
public   IReadOnlyDictionary<int,CWorldTrendCfg> Configs{get;private set;}
///<summary>
///任务id对应StageID
///</summary>
public   IReadOnlyDictionary<int,int> SelfTaskId2StageId{get;private set;}
///<summary>
///Stage的解锁条件
///【key是StageID，value是StageID列表，解锁条件是value列表中的任意StageID通关之后,StageID解锁】
///</summary>
public   IReadOnlyDictionary<int,CListInt32InnerMessage> OpenStages{get;private set;}
///<summary>
///Stage预告文本数据
///【key是StageID，value是StageID下所有文本数据ID列表被定区间随机取出一条文本ID】
///</summary>
public   IReadOnlyDictionary<int,CListInt32InnerMessage> EventBodies{get;private set;}
///<summary>
///TimeCycleId对应StageID列表
///</summary>
public   IReadOnlyDictionary<int,CListInt32InnerMessage> TimeCycleId2StageId{get;private set;}
///<summary>
///完成条件
///【key是StageID，value是完成类型】
///</summary>
public   IReadOnlyDictionary<int,CListInt32InnerMessage> FinishTypes{get;private set;}
///<summary>
///任务类型和StageID的对应
///</summary>
public   IReadOnlyDictionary<int,CListInt32InnerMessage> TaskType2StageId{get;private set;}
///<summary>
///联盟阶段ID列表
///</summary>
public   IReadOnlyList<int> UnionStageProgressIds{get;private set;}
///<summary>
///集结怪物等级和StageID的对应
///</summary>
public   IReadOnlyDictionary<int,int> RallyMonsterLevel2StageId{get;private set;}
///<summary>
///阶段中最大的StageID
///</summary>
public   int MaxStageID{get;private set;}
///<summary>
///Stage的解锁条件
///【key是StageID，value是玩家等级】
///</summary>
public   IReadOnlyDictionary<int,int> PlayerLevelLimit2Stage{get;private set;}


/// <summary>
/// Reads top-level fields until ReadTag returns 0. Each tag is (field number &lt;&lt; 3) | wire
/// type, e.g. 8 is field 1 as a varint and 18 is field 2 length-delimited. Decoded entries go into
/// local collections that are published to the read-only properties only after the loop.
/// </summary>
public CWorldTrend(CodedInputStream reader)
{
	CfgCount = 0;
	System.Collections.Generic.Dictionary<int, CWorldTrendCfg> tmp_Configs = new System.Collections.Generic.Dictionary<int, CWorldTrendCfg>();
	System.Collections.Generic.Dictionary<int, int> tmp_SelfTaskId2StageId = new System.Collections.Generic.Dictionary<int, int>();
	System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> tmp_OpenStages = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
	System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> tmp_EventBodies = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
	System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> tmp_TimeCycleId2StageId = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
	System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> tmp_FinishTypes = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
	System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> tmp_TaskType2StageId = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
	// The list is borrowed for this using scope, which wraps all of the decoding below, so its
	// values are copied out with ToArray before the scope closes.
	using (GameCommon.Pool.ListPool<int>.Get(out var _u_tmp_UnionStageProgressIds))
	{
	System.Collections.Generic.Dictionary<int, int> tmp_RallyMonsterLevel2StageId = new System.Collections.Generic.Dictionary<int, int>();
	// Stays 0 when field 11 is absent from the data.
	MaxStageID = 0;
	System.Collections.Generic.Dictionary<int, int> tmp_PlayerLevelLimit2Stage = new System.Collections.Generic.Dictionary<int, int>();
	uint tag;
	while ((tag = reader.ReadTag()) != 0)
	{
		switch (tag)
		{
			default:
				// Unknown fields are skipped, so data carrying extra fields still loads.
				reader.SkipLastField();
				break;
			case 8u:
				CfgCount = reader.ReadInt32();
				// Presizing only while the dictionary is still empty keeps entries already decoded
				// if field 1 arrives after them. CfgCount itself is kept as read and need not
				// equal Configs.Count.
				if (CfgCount > 0 && tmp_Configs.Count == 0)
				{
					tmp_Configs = new System.Collections.Generic.Dictionary<int, CWorldTrendCfg>(CfgCount);
				}
				break;
			case 18u:
				if (reader.ReadMessageStart())
				{
					int _k = 0;
					CWorldTrendCfg _v = null;
					uint _tag1;
					while ((_tag1 = reader.ReadTag()) != 0)
					{
						switch (_tag1)
						{
							default:
								reader.SkipLastField();
								break;
							case 8u:
								_k = reader.ReadInt32();
								break;
							case 18u:
								if (reader.ReadMessageStart())
								{
									// The stage record decodes itself from the same reader, via
									// CWorldTrendCfg's constructor.
									_v = new CWorldTrendCfg(reader);
									reader.ReadMessageEnd(false);
								}
								break;
						}
					}
					// An entry without a key uses 0, and one without a value stores null.
					// Dictionary.Add throws ArgumentException on a repeated key, which fails the
					// whole load.
					tmp_Configs.Add(_k, _v);
					reader.ReadMessageEnd(false);
				}
				break;
			// Field 3 maps task id to stage id; its value is a plain varint (inner tag 16 = field
			// 2, wire type 0), not a nested message.
			case 26u:
				if (reader.ReadMessageStart())
				{
					int _k = 0;
					int _v = 0;
					uint _tag1;
					while ((_tag1 = reader.ReadTag()) != 0)
					{
						switch (_tag1)
						{
							default:
								reader.SkipLastField();
								break;
							case 8u:
								_k = reader.ReadInt32();
								break;
							case 16u:
								_v = reader.ReadInt32();
								break;
						}
					}
					tmp_SelfTaskId2StageId.Add(_k, _v);
					reader.ReadMessageEnd(false);
				}
				break;
			// Fields 4 to 8 (tags 34, 42, 50, 58, 66) share one entry shape, an int key plus a
			// nested CListInt32InnerMessage under inner tag 18, and the same null-on-missing and
			// throw-on-duplicate rules as field 2.
			case 34u:
				if (reader.ReadMessageStart())
				{
					int _k = 0;
					CListInt32InnerMessage _v = null;
					uint _tag1;
					while ((_tag1 = reader.ReadTag()) != 0)
					{
						switch (_tag1)
						{
							default:
								reader.SkipLastField();
								break;
							case 8u:
								_k = reader.ReadInt32();
								break;
							case 18u:
								if (reader.ReadMessageStart())
								{
									_v = new CListInt32InnerMessage(reader);
									reader.ReadMessageEnd(false);
								}
								break;
						}
					}
					tmp_OpenStages.Add(_k, _v);
					reader.ReadMessageEnd(false);
				}
				break;
			// Field 5 fills EventBodies, keyed by stage id.
			case 42u:
				if (reader.ReadMessageStart())
				{
					int _k = 0;
					CListInt32InnerMessage _v = null;
					uint _tag1;
					while ((_tag1 = reader.ReadTag()) != 0)
					{
						switch (_tag1)
						{
							default:
								reader.SkipLastField();
								break;
							case 8u:
								_k = reader.ReadInt32();
								break;
							case 18u:
								if (reader.ReadMessageStart())
								{
									_v = new CListInt32InnerMessage(reader);
									reader.ReadMessageEnd(false);
								}
								break;
						}
					}
					tmp_EventBodies.Add(_k, _v);
					reader.ReadMessageEnd(false);
				}
				break;
			// Field 6 fills TimeCycleId2StageId.
			case 50u:
				if (reader.ReadMessageStart())
				{
					int _k = 0;
					CListInt32InnerMessage _v = null;
					uint _tag1;
					while ((_tag1 = reader.ReadTag()) != 0)
					{
						switch (_tag1)
						{
							default:
								reader.SkipLastField();
								break;
							case 8u:
								_k = reader.ReadInt32();
								break;
							case 18u:
								if (reader.ReadMessageStart())
								{
									_v = new CListInt32InnerMessage(reader);
									reader.ReadMessageEnd(false);
								}
								break;
						}
					}
					tmp_TimeCycleId2StageId.Add(_k, _v);
					reader.ReadMessageEnd(false);
				}
				break;
			// Field 7 fills FinishTypes, keyed by stage id.
			case 58u:
				if (reader.ReadMessageStart())
				{
					int _k = 0;
					CListInt32InnerMessage _v = null;
					uint _tag1;
					while ((_tag1 = reader.ReadTag()) != 0)
					{
						switch (_tag1)
						{
							default:
								reader.SkipLastField();
								break;
							case 8u:
								_k = reader.ReadInt32();
								break;
							case 18u:
								if (reader.ReadMessageStart())
								{
									_v = new CListInt32InnerMessage(reader);
									reader.ReadMessageEnd(false);
								}
								break;
						}
					}
					tmp_FinishTypes.Add(_k, _v);
					reader.ReadMessageEnd(false);
				}
				break;
			// Field 8 fills TaskType2StageId.
			case 66u:
				if (reader.ReadMessageStart())
				{
					int _k = 0;
					CListInt32InnerMessage _v = null;
					uint _tag1;
					while ((_tag1 = reader.ReadTag()) != 0)
					{
						switch (_tag1)
						{
							default:
								reader.SkipLastField();
								break;
							case 8u:
								_k = reader.ReadInt32();
								break;
							case 18u:
								if (reader.ReadMessageStart())
								{
									_v = new CListInt32InnerMessage(reader);
									reader.ReadMessageEnd(false);
								}
								break;
						}
					}
					tmp_TaskType2StageId.Add(_k, _v);
					reader.ReadMessageEnd(false);
				}
				break;
			// Field 9 (74 = 9 << 3 | 2) is a packed int32 list: varints are read back to back
			// until the length limit is reached. Several occurrences append to the same list.
			case 74u:
				if (reader.ReadMessageStart())
				{
					while (!reader.ReachedLimit)
					{
						// == for case 74 ==
						var _i_tmp_UnionStageProgressIds = reader.ReadInt32();
						_u_tmp_UnionStageProgressIds.Add(_i_tmp_UnionStageProgressIds);
						// -- for case 74 ==
					}
					reader.ReadMessageEnd(false);
				}
				break;
			// Fields 10 and 12 (tags 82 and 98) use the same int-to-int entry shape as field 3.
			case 82u:
				if (reader.ReadMessageStart())
				{
					int _k = 0;
					int _v = 0;
					uint _tag1;
					while ((_tag1 = reader.ReadTag()) != 0)
					{
						switch (_tag1)
						{
							default:
								reader.SkipLastField();
								break;
							case 8u:
								_k = reader.ReadInt32();
								break;
							case 16u:
								_v = reader.ReadInt32();
								break;
						}
					}
					tmp_RallyMonsterLevel2StageId.Add(_k, _v);
					reader.ReadMessageEnd(false);
				}
				break;
			// Field 11 is a single varint; if it appears more than once, the last value wins.
			case 88u:
				MaxStageID = reader.ReadInt32();
				break;
			case 98u:
				if (reader.ReadMessageStart())
				{
					int _k = 0;
					int _v = 0;
					uint _tag1;
					while ((_tag1 = reader.ReadTag()) != 0)
					{
						switch (_tag1)
						{
							default:
								reader.SkipLastField();
								break;
							case 8u:
								_k = reader.ReadInt32();
								break;
							case 16u:
								_v = reader.ReadInt32();
								break;
						}
					}
					tmp_PlayerLevelLimit2Stage.Add(_k, _v);
					reader.ReadMessageEnd(false);
				}
				break;
		}
	}
	// Assignment happens only after every tag is consumed, so an exception during decoding leaves
	// these properties unset.
	Configs = tmp_Configs;
	SelfTaskId2StageId = tmp_SelfTaskId2StageId;
	OpenStages = tmp_OpenStages;
	EventBodies = tmp_EventBodies;
	TimeCycleId2StageId = tmp_TimeCycleId2StageId;
	FinishTypes = tmp_FinishTypes;
	TaskType2StageId = tmp_TaskType2StageId;
	// ToArray copies the borrowed list, so this property does not depend on the list after the
	// using scope ends.
	UnionStageProgressIds = _u_tmp_UnionStageProgressIds.ToArray();
	RallyMonsterLevel2StageId = tmp_RallyMonsterLevel2StageId;
	PlayerLevelLimit2Stage = tmp_PlayerLevelLimit2Stage;
	}
}

/// <summary>
/// The first access decodes and caches the result; later accesses return the cached object.
/// </summary>
public static CWorldTrend Instance =>sInstance??(sInstance=CreateInstance(AssetPath));
public static CWorldTrendCfg I(int typeID)
{
	// Returns null for an unknown id, and also for an id whose entry was stored with a null value.
	return Instance.Configs.TryGetValue(typeID, out var retVal) ? retVal : null;
}
/// <summary>
/// Counts the decoded entries, which may differ from the CfgCount value read from the data.
/// </summary>
public static int Count=>Instance.Configs.Count;
public static bool ContainsKey(int typeID)
{
	return Instance.Configs.ContainsKey(typeID);
}

/// <summary>
/// Replaces the cache with a fresh decode. Callers that captured the old instance or its configs
/// keep seeing the old data.
/// </summary>
public static void Reload()
{
	sInstance=CreateInstance(AssetPath);
}
}

///<summary>
/// Proto: WorldTrend.proto
///</summary>
public sealed partial class CWorldTrendCfg : ICfgProtoBase,GameCommon.Task.ITaskCfg
{

	private string mStageName;
	public string StageName
	{
		get
		{
			if (mStageName == null)
			{
				// On first get, the key is built from ID (e.g. ID 3 gives
				// TXT_WorldTrend_StageName_3), passed through the helper and cached. If the helper
				// returns null, the lookup repeats on the next get.
				mStageName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_WorldTrend_StageName_{ID}"));
			}
			return mStageName;
		}
	}
	private string mTaskDesc;
	public string TaskDesc
	{
		get
		{
			if (mTaskDesc == null)
			{
				// Same lazy, cached lookup as StageName, but with a TaskDesc key.
				mTaskDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_WorldTrend_TaskDesc_{ID}"));
			}
			return mTaskDesc;
		}
	}
	private string mStageDesc;
	public string StageDesc
	{
		get
		{
			if (mStageDesc == null)
			{
				// Same lazy lookup again, with a StageDesc key.
				mStageDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_WorldTrend_StageDesc_{ID}"));
			}
			return mStageDesc;
		}
	}
[GARBEZO.Google.Protobuf.ClientOnlyAttribute]
public   string StageBg{get;private set;} = "";
[GARBEZO.Google.Protobuf.ClientOnlyAttribute]
public   string StageImg{get;private set;} = "";
///<summary>
///阶段id
///</summary>
public   int ID{get;private set;}
///<summary>
///阶段剩余时间（不填或者填0，表示无剩余时间限制）
///</summary>
public   int Time{get;private set;}
///<summary>
///进入该阶段的最小玩家等级限制（不填表示没有限制）
///</summary>
public   int PlayerLvLimit{get;private set;}
///<summary>
/// 阶段是否显示，填false时，不在客户端显示
///</summary>
[GARBEZO.Google.Protobuf.ClientOnlyAttribute]
public   bool IsShow{get;private set;}
///<summary>
///阶段总步数
///</summary>
public   int StageCount{get;private set;}
///<summary>
///任务类型
///</summary>
public   int TaskType{get;private set;}
///<summary>
///进度值
///</summary>
public   int Count{get;private set;}
///<summary>
///额外参数1
///</summary>
public   int Parameter1{get;private set;}
///<summary>
///额外参数2
///</summary>
public   int Parameter2{get;private set;}
///<summary>
///前置任务
///</summary>
public   int PreTrace{get;private set;}
///<summary>
/// 奖励.
///</summary>
public   int Reward{get;private set;}
///<summary>
///排行贡献值ID
///</summary>
public   int RankID{get;private set;}
///<summary>
///怪物等级，仅手动设置任务(目前无任务类型应用于此)
///</summary>
public   IReadOnlyList<int> MonsterLv{get;private set;}
///<summary>
///遗迹等级限制，仅手动设置任务(目前无任务类型应用于此)
///</summary>
public   IReadOnlyList<int> WonderLv{get;private set;}
///<summary>
///大地图合并服ID，目前状态控制可以选择使用此字段
///</summary>
public   IReadOnlyList<int> MapMergeID{get;private set;}
///<summary>
///Tip：以下4个是个人任务
///【阶段中玩家个人任务列表】
///</summary>
public   IReadOnlyList<int> PersonalTask{get;private set;}
///<summary>
///是否需要用开始条件触发，否则用完成条件触发
///</summary>
public   bool NeedStartTrigger{get;private set;}
///<summary>
///所属的阶段ID
///</summary>
public   int PlayerWorldTrendTaskID{get;private set;}


/// <summary>
/// Decodes one stage record from a reader positioned inside its message. Any field absent from the
/// data keeps the zero, false or empty default set here.
/// </summary>
public CWorldTrendCfg(CodedInputStream reader)
{
	StageBg = "";
	StageImg = "";
	ID = 0;
	Time = 0;
	PlayerLvLimit = 0;
	IsShow = false;
	StageCount = 0;
	TaskType = 0;
	Count = 0;
	Parameter1 = 0;
	Parameter2 = 0;
	PreTrace = 0;
	Reward = 0;
	RankID = 0;
	// Four borrowed lists nest their using scopes around the entire decode, and each is copied
	// with ToArray before its scope closes.
	using (GameCommon.Pool.ListPool<int>.Get(out var _u_MonsterLv))
	{
	using (GameCommon.Pool.ListPool<int>.Get(out var _u_WonderLv))
	{
	using (GameCommon.Pool.ListPool<int>.Get(out var _u_MapMergeID))
	{
	using (GameCommon.Pool.ListPool<int>.Get(out var _u_PersonalTask))
	{
	StageBg = "";
	StageImg = "";
	NeedStartTrigger = false;
	PlayerWorldTrendTaskID = 0;
	uint tag;
	while ((tag = reader.ReadTag()) != 0)
	{
		switch (tag)
		{
			default:
				reader.SkipLastField();
				break;
			// Scalar tags map as field << 3 with wire type 0: 8 is field 1, 24 field 3, 32 field
			// 4, and so on up to 88 for field 11. Fields 2, 12 to 14 and 21 have no case and fall
			// to the default skip.
			case 8u:
				ID = reader.ReadInt32();
				break;
			case 24u:
				Time = reader.ReadInt32();
				break;
			case 32u:
				PlayerLvLimit = reader.ReadInt32();
				break;
			case 40u:
				IsShow = reader.ReadBool();
				break;
			case 48u:
				StageCount = reader.ReadInt32();
				break;
			case 56u:
				TaskType = reader.ReadInt32();
				break;
			case 64u:
				Count = reader.ReadInt32();
				break;
			case 72u:
				Parameter1 = reader.ReadInt32();
				break;
			case 80u:
				Parameter2 = reader.ReadInt32();
				break;
			case 88u:
				PreTrace = reader.ReadInt32();
				break;
			// 120 is field 15 and 128 is field 16; ReadTag returns the decoded tag value, even
			// though 128 takes two bytes on the wire.
			case 120u:
				Reward = reader.ReadInt32();
				break;
			case 128u:
				RankID = reader.ReadInt32();
				break;
			// Field 17 (138 = 17 << 3 | 2) is a packed list read until the length limit. Fields 18
			// to 20 (146, 154, 162) do the same for WonderLv, MapMergeID and PersonalTask. An
			// absent field leaves an empty array.
			case 138u:
				if (reader.ReadMessageStart())
				{
					while (!reader.ReachedLimit)
					{
						// == for case 138 ==
						var _i_MonsterLv = reader.ReadInt32();
						_u_MonsterLv.Add(_i_MonsterLv);
						// -- for case 138 ==
					}
					reader.ReadMessageEnd(false);
				}
				break;
			case 146u:
				if (reader.ReadMessageStart())
				{
					while (!reader.ReachedLimit)
					{
						// == for case 146 ==
						var _i_WonderLv = reader.ReadInt32();
						_u_WonderLv.Add(_i_WonderLv);
						// -- for case 146 ==
					}
					reader.ReadMessageEnd(false);
				}
				break;
			case 154u:
				if (reader.ReadMessageStart())
				{
					while (!reader.ReachedLimit)
					{
						// == for case 154 ==
						var _i_MapMergeID = reader.ReadInt32();
						_u_MapMergeID.Add(_i_MapMergeID);
						// -- for case 154 ==
					}
					reader.ReadMessageEnd(false);
				}
				break;
			case 162u:
				if (reader.ReadMessageStart())
				{
					while (!reader.ReachedLimit)
					{
						// == for case 162 ==
						var _i_PersonalTask = reader.ReadInt32();
						_u_PersonalTask.Add(_i_PersonalTask);
						// -- for case 162 ==
					}
					reader.ReadMessageEnd(false);
				}
				break;
			case 178u:
				// Fields 22 and 23 are strings and are interned, so identical asset names across
				// records share one string instance.
				StageBg = string.Intern(reader.ReadString());
				break;
			case 186u:
				StageImg = string.Intern(reader.ReadString());
				break;
			case 192u:
				// 192 and 200 are fields 24 and 25, both varints.
				NeedStartTrigger = reader.ReadBool();
				break;
			case 200u:
				PlayerWorldTrendTaskID = reader.ReadInt32();
				break;
		}
	}
	MonsterLv = _u_MonsterLv.ToArray();
	WonderLv = _u_WonderLv.ToArray();
	MapMergeID = _u_MapMergeID.ToArray();
	PersonalTask = _u_PersonalTask.ToArray();
	}
	}
	}
	}
}

}

///<summary>
/// Proto: WorldTrend.proto
///</summary>
public sealed partial class CWTPersonalTask:ConfigBase<CWTPersonalTask,CWTPersonalTaskCfg , int>, IConfig<CWTPersonalTaskCfg, int>
{

/// <summary>
/// Same loader pattern as CWorldTrend, but for a separate data file holding only the count and the
/// id-to-task map.
/// </summary>
public const string AssetPath = "Assets/Res/Config/ProtoGen/WTPersonalTask.bytes";
public const string FileName = "WTPersonalTask.bytes";
private static CWTPersonalTask sInstance;


///<summary>
///数据量
///</summary>
public   int CfgCount{get;private set;}
///<summary>
///数据
///</summary>
public   IReadOnlyDictionary<int,CWTPersonalTaskCfg> Configs{get;private set;}


public CWTPersonalTask(CodedInputStream reader)
{
	CfgCount = 0;
	System.Collections.Generic.Dictionary<int, CWTPersonalTaskCfg> tmp_Configs = new System.Collections.Generic.Dictionary<int, CWTPersonalTaskCfg>();
	uint tag;
	while ((tag = reader.ReadTag()) != 0)
	{
		switch (tag)
		{
			default:
				reader.SkipLastField();
				break;
			case 8u:
				CfgCount = reader.ReadInt32();
				// Same guarded presize as in CWorldTrend, so a count that arrives late never
				// discards entries already decoded.
				if (CfgCount > 0 && tmp_Configs.Count == 0)
				{
					tmp_Configs = new System.Collections.Generic.Dictionary<int, CWTPersonalTaskCfg>(CfgCount);
				}
				break;
			case 18u:
				if (reader.ReadMessageStart())
				{
					int _k = 0;
					CWTPersonalTaskCfg _v = null;
					uint _tag1;
					while ((_tag1 = reader.ReadTag()) != 0)
					{
						switch (_tag1)
						{
							default:
								reader.SkipLastField();
								break;
							case 8u:
								_k = reader.ReadInt32();
								break;
							case 18u:
								if (reader.ReadMessageStart())
								{
									_v = new CWTPersonalTaskCfg(reader);
									reader.ReadMessageEnd(false);
								}
								break;
						}
					}
					tmp_Configs.Add(_k, _v);
					reader.ReadMessageEnd(false);
				}
				break;
		}
	}
	Configs = tmp_Configs;
}

/// <summary>
/// Created lazily and cached, like CWorldTrend.Instance.
/// </summary>
public static CWTPersonalTask Instance =>sInstance??(sInstance=CreateInstance(AssetPath));
public static CWTPersonalTaskCfg I(int typeID)
{
	return Instance.Configs.TryGetValue(typeID, out var retVal) ? retVal : null;
}
public static int Count=>Instance.Configs.Count;
public static bool ContainsKey(int typeID)
{
	return Instance.Configs.ContainsKey(typeID);
}

public static void Reload()
{
	sInstance=CreateInstance(AssetPath);
}
}

///<summary>
/// Proto: WorldTrend.proto
///</summary>
public sealed partial class CWTPersonalTaskCfg : ICfgProtoBase,GameCommon.Task.ITaskCfg
{

public   int ID{get;private set;}
public   int TaskType{get;private set;}
public   int Count{get;private set;}
public   int Parameter1{get;private set;}
public   int Parameter2{get;private set;}
///<summary>
///前置任务
///</summary>
public   int PreTrace{get;private set;}
public   int Reward{get;private set;}


 /// <summary>
 /// Seven varint fields, tags 8 to 56 for fields 1 to 7; any other field is skipped, and absent
 /// ones stay 0.
 /// </summary>
 public CWTPersonalTaskCfg(CodedInputStream reader)
{
	ID = 0;
	TaskType = 0;
	Count = 0;
	Parameter1 = 0;
	Parameter2 = 0;
	PreTrace = 0;
	Reward = 0;
	uint tag;
	while ((tag = reader.ReadTag()) != 0)
	{
		switch (tag)
		{
			default:
				reader.SkipLastField();
				break;
			case 8u:
				ID = reader.ReadInt32();
				break;
			case 16u:
				TaskType = reader.ReadInt32();
				break;
			case 24u:
				Count = reader.ReadInt32();
				break;
			case 32u:
				Parameter1 = reader.ReadInt32();
				break;
			case 40u:
				Parameter2 = reader.ReadInt32();
				break;
			case 48u:
				PreTrace = reader.ReadInt32();
				break;
			case 56u:
				Reward = reader.ReadInt32();
				break;
		}
	}
}
}

///<summary>
/// Local
///</summary>
public partial class LocalizationInnerDictMessage
{
public IReadOnlyDictionary<string, string> Vals{get;private set;}

/// <summary>
/// Each top-level tag 10 (field 1, length-delimited) is one map entry handed to ReadMapItor. Its
/// callback reads inner field 1 as the key and inner field 2 as the value; other top-level fields
/// are skipped.
/// </summary>
public   void Decode(CodedInputStream reader)
{
	// Entries collect locally and are published to Vals only after the whole message has been
	// read.
	System.Collections.Generic.Dictionary<string, string> tmpVals = new System.Collections.Generic.Dictionary<string, string>();
	uint tag;
	while ((tag = reader.ReadTag()) != 0)
	{
		if (tag == 10u)
		{
			reader.ReadMapItor(mapr =>
			{
				// A missing key or value becomes string.Empty. Interning lets equal texts share
				// one instance.
				string _k = string.Empty;
				string _v = string.Empty;
				uint tag;
				while ((tag = mapr.ReadTag()) != 0)
				{
					switch (tag)
					{
						default:
							mapr.SkipLastField();
							break;
						case 10u:
							_k = string.Intern(mapr.ReadString());
							break;
						case 18u:
							_v = string.Intern(mapr.ReadString());
							break;
					}
				}
				// Dictionary.Add throws ArgumentException on a repeated key.
				tmpVals.Add(_k, _v);
			});
		}
		else
		{
			reader.SkipLastField();
		}
	}
	// Calling Decode again replaces Vals with a new dictionary instead of merging into it.
	Vals = tmpVals;
}
public   bool TryGetValue(string key , out string value)
{
	return Vals.TryGetValue(key, out value);
}

public   string GetValueOrDefault(string key, string defaultVal = "")
{
	// A missing key yields defaultVal, which is an empty string unless one is given.
	return Vals.GetValueOrDefault(key, defaultVal);
}

public   bool ContainsKey(string key)
{
	return Vals.ContainsKey(key);
}

/// <summary>
/// Vals is null after construction, so TryGetValue, GetValueOrDefault and ContainsKey throw
/// NullReferenceException until Decode has run.
/// </summary>
public LocalizationInnerDictMessage()
{
}
}

///<summary>
/// 学院怪物
///</summary>
public partial class CExpdMonsterConfig:IUnitConfigBase
{

///<summary>
/// 配置id
///</summary>
public   int ID{get;init;}
///<summary>
/// 配置名称
///</summary>
public string Name=> "";
///<summary>
/// 对象类型
///</summary>
public int UnitType=> 23;
///<summary>
/// 预设路径
///</summary>
public   string DKPrefab{get;init;}
///<summary>
/// 碰撞半径 (单位:米)
///</summary>
public int CollideRadius=> 2;
///<summary>
/// 占用半径 (单位:米)
///</summary>
public int OccupyRadius=> 3;
///<summary>
/// 头像
///</summary>
public string DKHead => "DK_img_research_monsteravatar";
///<summary>
/// 描述
///</summary>
public string Desc=> "";
}

}
