/*
 * Maps alliance protobuf type names to their CLR types through PType, and pairs most of them with
 * a factory that builds a new instance. Unity calls the private hook on its own after the first
 * scene has loaded. The hook only forwards to the public Initialize, which other code can also
 * call directly. The class keeps no state: its whole effect is the set of registrations made in
 * PType, one independent call per type.
 */
using UnityEngine;

using ProtoBuf;

// union
public class ILRuntime_union
{
	/// <summary>
	/// Unity finds this method through the attribute and runs it once at startup, after the first
	/// scene has loaded. It must stay static and parameterless for Unity to call it, and being
	/// private does not stop that.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	private static void ILRuntime_Initialize()
	{
		// Keeping the registrations in Initialize lets other code run them without waiting for
		// scene load. A second call repeats every registration, and what that does with names
		// already present is up to PType.RegisterType.
		Initialize();
	}

	/// <summary>
	/// Registers every alliance message and enum type under its protobuf name. Each string key is
	/// written as "alteria." plus the C# type name, so it matches the namespace-qualified type in the
	/// same call. If a type is renamed or moved, its string must change with it, or the name lookup
	/// and the type will disagree.
	/// </summary>
	public static void Initialize()
	{
		// Each message entry passes the lookup name, the CLR type and a lambda that returns a
		// newly constructed object, so each factory call yields a separate instance. The compiler
		// checks only typeof and not the string, so a misspelled name still builds and fails only
		// at lookup. For example, the key alteria.CreateUnionReq is paired with
		// typeof(alteria.CreateUnionReq), and its factory returns new alteria.CreateUnionReq().
		PType.RegisterType("alteria.CreateUnionReq", typeof(alteria.CreateUnionReq), () => { return new alteria.CreateUnionReq(); });
		// Requests and their acks sit in adjacent pairs, as CreateUnionReq does with
		// CreateUnionAck here. A request type added without its ack leaves the reply type out of
		// this table.
		PType.RegisterType("alteria.CreateUnionAck", typeof(alteria.CreateUnionAck), () => { return new alteria.CreateUnionAck(); });
		PType.RegisterType("alteria.UnionInfo", typeof(alteria.UnionInfo), () => { return new alteria.UnionInfo(); });
		PType.RegisterType("alteria.PullOtherUnionReq", typeof(alteria.PullOtherUnionReq), () => { return new alteria.PullOtherUnionReq(); });
		PType.RegisterType("alteria.PullOtherUnionAck", typeof(alteria.PullOtherUnionAck), () => { return new alteria.PullOtherUnionAck(); });
		PType.RegisterType("alteria.RemovePlayerUnionIndexReq", typeof(alteria.RemovePlayerUnionIndexReq), () => { return new alteria.RemovePlayerUnionIndexReq(); });
		PType.RegisterType("alteria.RemovePlayerUnionIndexAck", typeof(alteria.RemovePlayerUnionIndexAck), () => { return new alteria.RemovePlayerUnionIndexAck(); });
		PType.RegisterType("alteria.UnionPlayer", typeof(alteria.UnionPlayer), () => { return new alteria.UnionPlayer(); });
		PType.RegisterType("alteria.RecommendUnionCondition", typeof(alteria.RecommendUnionCondition), () => { return new alteria.RecommendUnionCondition(); });
		PType.RegisterType("alteria.RecommendUnionReq", typeof(alteria.RecommendUnionReq), () => { return new alteria.RecommendUnionReq(); });
		PType.RegisterType("alteria.RecommendUnionAck", typeof(alteria.RecommendUnionAck), () => { return new alteria.RecommendUnionAck(); });
		PType.RegisterType("alteria.ActivityUnionRecommendReq", typeof(alteria.ActivityUnionRecommendReq), () => { return new alteria.ActivityUnionRecommendReq(); });
		PType.RegisterType("alteria.ActivityUnionRecommendAck", typeof(alteria.ActivityUnionRecommendAck), () => { return new alteria.ActivityUnionRecommendAck(); });
		PType.RegisterType("alteria.ActivityUnionInfo", typeof(alteria.ActivityUnionInfo), () => { return new alteria.ActivityUnionInfo(); });
		PType.RegisterType("alteria.ActivityUnionListReq", typeof(alteria.ActivityUnionListReq), () => { return new alteria.ActivityUnionListReq(); });
		PType.RegisterType("alteria.ActivityUnionListAck", typeof(alteria.ActivityUnionListAck), () => { return new alteria.ActivityUnionListAck(); });
		PType.RegisterType("alteria.SystemRecommendUnionReq", typeof(alteria.SystemRecommendUnionReq), () => { return new alteria.SystemRecommendUnionReq(); });
		PType.RegisterType("alteria.SystemRecommendUnionAck", typeof(alteria.SystemRecommendUnionAck), () => { return new alteria.SystemRecommendUnionAck(); });
		PType.RegisterType("alteria.QueryUnionReq", typeof(alteria.QueryUnionReq), () => { return new alteria.QueryUnionReq(); });
		PType.RegisterType("alteria.QueryUnionAck", typeof(alteria.QueryUnionAck), () => { return new alteria.QueryUnionAck(); });
		PType.RegisterType("alteria.GetBIActiveUnionReq", typeof(alteria.GetBIActiveUnionReq), () => { return new alteria.GetBIActiveUnionReq(); });
		PType.RegisterType("alteria.GetBIActiveUnionAck", typeof(alteria.GetBIActiveUnionAck), () => { return new alteria.GetBIActiveUnionAck(); });
		// Types ending in Ntf get the same three arguments as requests and acks; nothing in the
		// call marks them differently.
		PType.RegisterType("alteria.UnionRemoveInviteNtf", typeof(alteria.UnionRemoveInviteNtf), () => { return new alteria.UnionRemoveInviteNtf(); });
		PType.RegisterType("alteria.UnionNumericData", typeof(alteria.UnionNumericData), () => { return new alteria.UnionNumericData(); });
		PType.RegisterType("alteria.InviteUnionInfo", typeof(alteria.InviteUnionInfo), () => { return new alteria.InviteUnionInfo(); });
		PType.RegisterType("alteria.UnionExpdTpInfo", typeof(alteria.UnionExpdTpInfo), () => { return new alteria.UnionExpdTpInfo(); });
		// Coord, and Vec3 further down, carry general-purpose names but are keyed the same way as
		// every other entry, so their lookup strings are alteria.Coord and alteria.Vec3.
		PType.RegisterType("alteria.Coord", typeof(alteria.Coord), () => { return new alteria.Coord(); });
		PType.RegisterType("alteria.UnionExpdInfo", typeof(alteria.UnionExpdInfo), () => { return new alteria.UnionExpdInfo(); });
		PType.RegisterType("alteria.GvGOperationLogInfo", typeof(alteria.GvGOperationLogInfo), () => { return new alteria.GvGOperationLogInfo(); });
		PType.RegisterType("alteria.UnionGvGActivityData", typeof(alteria.UnionGvGActivityData), () => { return new alteria.UnionGvGActivityData(); });
		PType.RegisterType("alteria.EntityMailBox", typeof(alteria.EntityMailBox), () => { return new alteria.EntityMailBox(); });
		PType.RegisterType("alteria.GvGDirSimpleTroopInfos", typeof(alteria.GvGDirSimpleTroopInfos), () => { return new alteria.GvGDirSimpleTroopInfos(); });
		PType.RegisterType("alteria.UnionActivityItemInfo", typeof(alteria.UnionActivityItemInfo), () => { return new alteria.UnionActivityItemInfo(); });
		PType.RegisterType("alteria.ActivityBountyUnionData", typeof(alteria.ActivityBountyUnionData), () => { return new alteria.ActivityBountyUnionData(); });
		PType.RegisterType("alteria.UnionActivityProgressItem", typeof(alteria.UnionActivityProgressItem), () => { return new alteria.UnionActivityProgressItem(); });
		PType.RegisterType("alteria.ActivityUnionMergeData", typeof(alteria.ActivityUnionMergeData), () => { return new alteria.ActivityUnionMergeData(); });
		PType.RegisterType("alteria.ActivityBountyUnionTaskData", typeof(alteria.ActivityBountyUnionTaskData), () => { return new alteria.ActivityBountyUnionTaskData(); });
		// UnionHelpInfo gets a factory here, while the related UnionHelpType is in the
		// null-factory group at the end. The same split holds for the donate, speed-up, impeach
		// and reserve entries.
		PType.RegisterType("alteria.UnionHelpInfo", typeof(alteria.UnionHelpInfo), () => { return new alteria.UnionHelpInfo(); });
		PType.RegisterType("alteria.UnionMergeActivityVoteInfo", typeof(alteria.UnionMergeActivityVoteInfo), () => { return new alteria.UnionMergeActivityVoteInfo(); });
		PType.RegisterType("alteria.MergeVoteUnionInfo", typeof(alteria.MergeVoteUnionInfo), () => { return new alteria.MergeVoteUnionInfo(); });
		PType.RegisterType("alteria.MergeVotePlayerInfo", typeof(alteria.MergeVotePlayerInfo), () => { return new alteria.MergeVotePlayerInfo(); });
		PType.RegisterType("alteria.UnionWarRallyMember", typeof(alteria.UnionWarRallyMember), () => { return new alteria.UnionWarRallyMember(); });
		PType.RegisterType("alteria.UnionWarRally", typeof(alteria.UnionWarRally), () => { return new alteria.UnionWarRally(); });
		PType.RegisterType("alteria.TargetInfoData", typeof(alteria.TargetInfoData), () => { return new alteria.TargetInfoData(); });
		PType.RegisterType("alteria.Vec3", typeof(alteria.Vec3), () => { return new alteria.Vec3(); });
		PType.RegisterType("alteria.UnionTechInfo", typeof(alteria.UnionTechInfo), () => { return new alteria.UnionTechInfo(); });
		PType.RegisterType("alteria.UnionTechnology", typeof(alteria.UnionTechnology), () => { return new alteria.UnionTechnology(); });
		PType.RegisterType("alteria.UnionTechResearchingInfo", typeof(alteria.UnionTechResearchingInfo), () => { return new alteria.UnionTechResearchingInfo(); });
		PType.RegisterType("alteria.RankSlotItemData", typeof(alteria.RankSlotItemData), () => { return new alteria.RankSlotItemData(); });
		PType.RegisterType("alteria.UnionPlayerGiftInfo", typeof(alteria.UnionPlayerGiftInfo), () => { return new alteria.UnionPlayerGiftInfo(); });
		PType.RegisterType("alteria.UnionPlayerGiftChestInfo", typeof(alteria.UnionPlayerGiftChestInfo), () => { return new alteria.UnionPlayerGiftChestInfo(); });
		PType.RegisterType("alteria.UnionTrapInfo", typeof(alteria.UnionTrapInfo), () => { return new alteria.UnionTrapInfo(); });
		PType.RegisterType("alteria.ImpeachInfo", typeof(alteria.ImpeachInfo), () => { return new alteria.ImpeachInfo(); });
		PType.RegisterType("alteria.UnionWarehouseInfo", typeof(alteria.UnionWarehouseInfo), () => { return new alteria.UnionWarehouseInfo(); });
		PType.RegisterType("alteria.UnionDonateInfo", typeof(alteria.UnionDonateInfo), () => { return new alteria.UnionDonateInfo(); });
		PType.RegisterType("alteria.UnionSpeedUpExtraInfo", typeof(alteria.UnionSpeedUpExtraInfo), () => { return new alteria.UnionSpeedUpExtraInfo(); });
		PType.RegisterType("alteria.UnionLogInfo", typeof(alteria.UnionLogInfo), () => { return new alteria.UnionLogInfo(); });
		PType.RegisterType("alteria.SendUnionMailByJoinedAtNtf", typeof(alteria.SendUnionMailByJoinedAtNtf), () => { return new alteria.SendUnionMailByJoinedAtNtf(); });
		PType.RegisterType("alteria.MemberSetting", typeof(alteria.MemberSetting), () => { return new alteria.MemberSetting(); });
		// This is the last factory entry, and sixty message registrations come before the blank
		// line. A new message type belongs in that group so that it receives a factory.
		PType.RegisterType("alteria.UnionReserveInfo", typeof(alteria.UnionReserveInfo), () => { return new alteria.UnionReserveInfo(); });

		// From here on each entry passes null instead of a factory. These nine names therefore
		// resolve to a type, but PType is given no delegate to build an instance of them.
		PType.RegisterType("alteria.UnionHelpType", typeof(alteria.UnionHelpType), null);
		PType.RegisterType("alteria.AutoRallyTargetType", typeof(alteria.AutoRallyTargetType), null);
		PType.RegisterType("alteria.UnionDonateType", typeof(alteria.UnionDonateType), null);
		PType.RegisterType("alteria.UnionGiftType", typeof(alteria.UnionGiftType), null);
		PType.RegisterType("alteria.UpdateUnionBuildDataFlag", typeof(alteria.UpdateUnionBuildDataFlag), null);
		PType.RegisterType("alteria.ImpeachVoteType", typeof(alteria.ImpeachVoteType), null);
		PType.RegisterType("alteria.ImpeachResultType", typeof(alteria.ImpeachResultType), null);
		PType.RegisterType("alteria.UnionSpeedUpType", typeof(alteria.UnionSpeedUpType), null);
		PType.RegisterType("alteria.ReserveOpenType", typeof(alteria.ReserveOpenType), null);
	}
}
