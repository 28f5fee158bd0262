/*
 * Registers the union-related message types of the alteria namespace with ProtoBuf.PType, one type
 * per call. Unity calls the private ILRuntime_Initialize hook after the first scene loads, and
 * that hook hands off to the public Initialize, which makes 275 RegisterType calls one after
 * another. Each call passes three things for one type: the string "alteria." followed by the
 * type's simple name, the matching System.Type, and a lambda that builds a new instance with the
 * parameterless constructor. The class keeps no fields of its own, so whatever the registrations
 * produce is held by PType.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
// This is generated file. DONT CHANGE IT!

public class ILRuntime_Hotfix_union
{
	/// <summary>
	/// Unity finds this attribute at startup and calls the static method with no caller in project
	/// code. With AfterSceneLoad, the call comes after the first scene has loaded and Awake has run
	/// on its objects. Code that runs earlier, such as Awake in that scene, therefore runs before
	/// any of these types has been handed to PType by this class. The method can stay private
	/// because Unity locates it through reflection, not through a normal call.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	static void ILRuntime_Initialize()
	{
		// Only forwards to Initialize, so the automatic startup path and any explicit call share
		// one list of registrations. Nothing here records that the work was done. If other code
		// also calls the public Initialize, all 275 calls are made again, and what happens to a
		// name that is already registered depends on PType.
		Initialize();
	}

	/// <summary>
	/// Registers each type in turn. No call reads the result of an earlier one, so the order of the
	/// calls carries no dependency inside this method. The key string is plain text, while the
	/// typeof operand and the constructor in the lambda are checked by the compiler. Renaming a
	/// type therefore breaks the build at typeof and new, but the literal keeps the old name until
	/// it is edited by hand. In every call shown, the string is the namespace alteria, a dot, and
	/// the simple name given to typeof.
	/// </summary>
	public static void Initialize()
	{
        // The factory returns a fresh PullUnionReq each time it is invoked, so two invocations
        // give two separate objects with no shared state; every lambda below behaves the same way
        // for its own type. The next six calls register three Pull types ending in Req, each
        // followed by the Ack of the same prefix.
        ProtoBuf.PType.RegisterType("alteria.PullUnionReq", typeof(alteria.PullUnionReq), () => { return new alteria.PullUnionReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionAck", typeof(alteria.PullUnionAck), () => { return new alteria.PullUnionAck(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionMembersReq", typeof(alteria.PullUnionMembersReq), () => { return new alteria.PullUnionMembersReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionMembersAck", typeof(alteria.PullUnionMembersAck), () => { return new alteria.PullUnionMembersAck(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionAppliesReq", typeof(alteria.PullUnionAppliesReq), () => { return new alteria.PullUnionAppliesReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionAppliesAck", typeof(alteria.PullUnionAppliesAck), () => { return new alteria.PullUnionAppliesAck(); });
        // A type ending in Ntf that has no Req or Ack partner in this method. Ntf types appear
        // either alone, as here, or right after the Req and Ack that share their prefix, as in the
        // Disband group that follows.
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionMaxNumNtf", typeof(alteria.UpdateUnionMaxNumNtf), () => { return new alteria.UpdateUnionMaxNumNtf(); });
        // Four DisbandUnion entries: the Req and Ack, then two Ntf types, one of which has System
        // before its suffix. Each gets its own key, "alteria.DisbandUnionSystemNtf" and
        // "alteria.DisbandUnionNtf". The shared prefix is only a naming pattern; registration
        // treats the four as unrelated entries.
        ProtoBuf.PType.RegisterType("alteria.DisbandUnionReq", typeof(alteria.DisbandUnionReq), () => { return new alteria.DisbandUnionReq(); });
        ProtoBuf.PType.RegisterType("alteria.DisbandUnionAck", typeof(alteria.DisbandUnionAck), () => { return new alteria.DisbandUnionAck(); });
        ProtoBuf.PType.RegisterType("alteria.DisbandUnionSystemNtf", typeof(alteria.DisbandUnionSystemNtf), () => { return new alteria.DisbandUnionSystemNtf(); });
        ProtoBuf.PType.RegisterType("alteria.DisbandUnionNtf", typeof(alteria.DisbandUnionNtf), () => { return new alteria.DisbandUnionNtf(); });
        // Stands alone between the Disband group and the Join pairs, with no Req or Ack of its own
        // anywhere in this method.
        ProtoBuf.PType.RegisterType("alteria.JoinUnionChatGroupNtf", typeof(alteria.JoinUnionChatGroupNtf), () => { return new alteria.JoinUnionChatGroupNtf(); });
        // Six calls register three join variants as Req and Ack pairs: plain JoinUnion, then
        // ByOldUnion, then OnKey. Each variant is a separate type under its own string, for
        // example "alteria.JoinUnionOnKeyReq", so the variants do not share an entry.
        ProtoBuf.PType.RegisterType("alteria.JoinUnionReq", typeof(alteria.JoinUnionReq), () => { return new alteria.JoinUnionReq(); });
        ProtoBuf.PType.RegisterType("alteria.JoinUnionAck", typeof(alteria.JoinUnionAck), () => { return new alteria.JoinUnionAck(); });
        ProtoBuf.PType.RegisterType("alteria.JoinUnionByOldUnionReq", typeof(alteria.JoinUnionByOldUnionReq), () => { return new alteria.JoinUnionByOldUnionReq(); });
        ProtoBuf.PType.RegisterType("alteria.JoinUnionByOldUnionAck", typeof(alteria.JoinUnionByOldUnionAck), () => { return new alteria.JoinUnionByOldUnionAck(); });
        ProtoBuf.PType.RegisterType("alteria.JoinUnionOnKeyReq", typeof(alteria.JoinUnionOnKeyReq), () => { return new alteria.JoinUnionOnKeyReq(); });
        ProtoBuf.PType.RegisterType("alteria.JoinUnionOnKeyAck", typeof(alteria.JoinUnionOnKeyAck), () => { return new alteria.JoinUnionOnKeyAck(); });
        // An Ntf followed by a Req and Ack pair, all three with Pay at the start of the name. The
        // Ntf's key is "alteria.PayInviteUnionNtf", which does not share the PayJoinUnion prefix
        // of the pair after it.
        ProtoBuf.PType.RegisterType("alteria.PayInviteUnionNtf", typeof(alteria.PayInviteUnionNtf), () => { return new alteria.PayInviteUnionNtf(); });
        ProtoBuf.PType.RegisterType("alteria.PayJoinUnionReq", typeof(alteria.PayJoinUnionReq), () => { return new alteria.PayJoinUnionReq(); });
        ProtoBuf.PType.RegisterType("alteria.PayJoinUnionAck", typeof(alteria.PayJoinUnionAck), () => { return new alteria.PayJoinUnionAck(); });
        // The keys are "alteria.CheckIsFullReq" and "alteria.CheckIsFullAck". Because the
        // namespace is part of each string, they stay distinct from any type with the same simple
        // name in another namespace.
        ProtoBuf.PType.RegisterType("alteria.CheckIsFullReq", typeof(alteria.CheckIsFullReq), () => { return new alteria.CheckIsFullReq(); });
        ProtoBuf.PType.RegisterType("alteria.CheckIsFullAck", typeof(alteria.CheckIsFullAck), () => { return new alteria.CheckIsFullAck(); });
        // A plain Req and Ack pair. The QuitUnionNtf registered further down differs from these
        // keys only by its suffix.
        ProtoBuf.PType.RegisterType("alteria.QuitUnionReq", typeof(alteria.QuitUnionReq), () => { return new alteria.QuitUnionReq(); });
        ProtoBuf.PType.RegisterType("alteria.QuitUnionAck", typeof(alteria.QuitUnionAck), () => { return new alteria.QuitUnionAck(); });
        // A triple: Req, Ack, then an Ntf with System before the suffix, following the same layout
        // as the Disband group above.
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionMemberReq", typeof(alteria.RemoveUnionMemberReq), () => { return new alteria.RemoveUnionMemberReq(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionMemberAck", typeof(alteria.RemoveUnionMemberAck), () => { return new alteria.RemoveUnionMemberAck(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionMemberSystemNtf", typeof(alteria.RemoveUnionMemberSystemNtf), () => { return new alteria.RemoveUnionMemberSystemNtf(); });
        // The settings block is 21 calls across eight Update setting types. NickName, Name and
        // Flag are registered as Req and Ack pairs. Desc, Manifesto, NationFlag, JoinCondition and
        // LimitLv are Req, Ack and Ntf triples. That gives 3 × 2 + 5 × 3 = 21.
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionNickNameReq", typeof(alteria.UpdateUnionNickNameReq), () => { return new alteria.UpdateUnionNickNameReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionNickNameAck", typeof(alteria.UpdateUnionNickNameAck), () => { return new alteria.UpdateUnionNickNameAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionNameReq", typeof(alteria.UpdateUnionNameReq), () => { return new alteria.UpdateUnionNameReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionNameAck", typeof(alteria.UpdateUnionNameAck), () => { return new alteria.UpdateUnionNameAck(); });
        // First of the triples in this block. The Ntf always comes third, after the Req and Ack of
        // the same prefix.
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionDescReq", typeof(alteria.UpdateUnionDescReq), () => { return new alteria.UpdateUnionDescReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionDescAck", typeof(alteria.UpdateUnionDescAck), () => { return new alteria.UpdateUnionDescAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionDescNtf", typeof(alteria.UpdateUnionDescNtf), () => { return new alteria.UpdateUnionDescNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionManifestoReq", typeof(alteria.UpdateUnionManifestoReq), () => { return new alteria.UpdateUnionManifestoReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionManifestoAck", typeof(alteria.UpdateUnionManifestoAck), () => { return new alteria.UpdateUnionManifestoAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionManifestoNtf", typeof(alteria.UpdateUnionManifestoNtf), () => { return new alteria.UpdateUnionManifestoNtf(); });
        // The NationFlag triple. Its keys differ from the UpdateUnionFlag keys two entries later
        // only by the word Nation.
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionNationFlagReq", typeof(alteria.UpdateUnionNationFlagReq), () => { return new alteria.UpdateUnionNationFlagReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionNationFlagAck", typeof(alteria.UpdateUnionNationFlagAck), () => { return new alteria.UpdateUnionNationFlagAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionNationFlagNtf", typeof(alteria.UpdateUnionNationFlagNtf), () => { return new alteria.UpdateUnionNationFlagNtf(); });
        // UpdateUnionFlag is registered without an Ntf. If a key string loses the word Nation
        // while the typeof operand keeps it, or the reverse, the string and the Type of that call
        // name different messages, and the compiler does not catch it.
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionFlagReq", typeof(alteria.UpdateUnionFlagReq), () => { return new alteria.UpdateUnionFlagReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionFlagAck", typeof(alteria.UpdateUnionFlagAck), () => { return new alteria.UpdateUnionFlagAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionJoinConditionReq", typeof(alteria.UpdateUnionJoinConditionReq), () => { return new alteria.UpdateUnionJoinConditionReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionJoinConditionAck", typeof(alteria.UpdateUnionJoinConditionAck), () => { return new alteria.UpdateUnionJoinConditionAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionJoinConditionNtf", typeof(alteria.UpdateUnionJoinConditionNtf), () => { return new alteria.UpdateUnionJoinConditionNtf(); });
        // The LimitLv triple closes the settings block. The abbreviation Lv is part of both the
        // key and the type name, so any new key must copy it exactly.
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionLimitLvReq", typeof(alteria.UpdateUnionLimitLvReq), () => { return new alteria.UpdateUnionLimitLvReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionLimitLvAck", typeof(alteria.UpdateUnionLimitLvAck), () => { return new alteria.UpdateUnionLimitLvAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionLimitLvNtf", typeof(alteria.UpdateUnionLimitLvNtf), () => { return new alteria.UpdateUnionLimitLvNtf(); });
        // Eight calls register four Req and Ack pairs: UnionApplyRecord, QuickJoinUnion,
        // CancelApplyJoinUnion and HandleUnionApply. None of them is followed by an Ntf here.
        ProtoBuf.PType.RegisterType("alteria.UnionApplyRecordReq", typeof(alteria.UnionApplyRecordReq), () => { return new alteria.UnionApplyRecordReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionApplyRecordAck", typeof(alteria.UnionApplyRecordAck), () => { return new alteria.UnionApplyRecordAck(); });
        ProtoBuf.PType.RegisterType("alteria.QuickJoinUnionReq", typeof(alteria.QuickJoinUnionReq), () => { return new alteria.QuickJoinUnionReq(); });
        ProtoBuf.PType.RegisterType("alteria.QuickJoinUnionAck", typeof(alteria.QuickJoinUnionAck), () => { return new alteria.QuickJoinUnionAck(); });
        ProtoBuf.PType.RegisterType("alteria.CancelApplyJoinUnionReq", typeof(alteria.CancelApplyJoinUnionReq), () => { return new alteria.CancelApplyJoinUnionReq(); });
        ProtoBuf.PType.RegisterType("alteria.CancelApplyJoinUnionAck", typeof(alteria.CancelApplyJoinUnionAck), () => { return new alteria.CancelApplyJoinUnionAck(); });
        ProtoBuf.PType.RegisterType("alteria.HandleUnionApplyReq", typeof(alteria.HandleUnionApplyReq), () => { return new alteria.HandleUnionApplyReq(); });
        ProtoBuf.PType.RegisterType("alteria.HandleUnionApplyAck", typeof(alteria.HandleUnionApplyAck), () => { return new alteria.HandleUnionApplyAck(); });
        // Two more Req and Ack pairs, UnionRecommendPlayer and UnionOpenRecruit, with no Ntf
        // between or after them.
        ProtoBuf.PType.RegisterType("alteria.UnionRecommendPlayerReq", typeof(alteria.UnionRecommendPlayerReq), () => { return new alteria.UnionRecommendPlayerReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionRecommendPlayerAck", typeof(alteria.UnionRecommendPlayerAck), () => { return new alteria.UnionRecommendPlayerAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionOpenRecruitReq", typeof(alteria.UnionOpenRecruitReq), () => { return new alteria.UnionOpenRecruitReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionOpenRecruitAck", typeof(alteria.UnionOpenRecruitAck), () => { return new alteria.UnionOpenRecruitAck(); });
        // The invite block is 12 calls. It holds the PullUnionInvites pair, the UnionInvite
        // triple, the UnionCancelInvite triple, the QueryPlayerInviteJoinUnion pair and the
        // PlayerHandleUnionInvite pair: 2 + 3 + 3 + 2 + 2 = 12.
        ProtoBuf.PType.RegisterType("alteria.PullUnionInvitesReq", typeof(alteria.PullUnionInvitesReq), () => { return new alteria.PullUnionInvitesReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionInvitesAck", typeof(alteria.PullUnionInvitesAck), () => { return new alteria.PullUnionInvitesAck(); });
        // Req, Ack and Ntf for UnionInvite. The next triple adds Cancel after Union, giving keys
        // such as "alteria.UnionCancelInviteNtf".
        ProtoBuf.PType.RegisterType("alteria.UnionInviteReq", typeof(alteria.UnionInviteReq), () => { return new alteria.UnionInviteReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionInviteAck", typeof(alteria.UnionInviteAck), () => { return new alteria.UnionInviteAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionInviteNtf", typeof(alteria.UnionInviteNtf), () => { return new alteria.UnionInviteNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UnionCancelInviteReq", typeof(alteria.UnionCancelInviteReq), () => { return new alteria.UnionCancelInviteReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionCancelInviteAck", typeof(alteria.UnionCancelInviteAck), () => { return new alteria.UnionCancelInviteAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionCancelInviteNtf", typeof(alteria.UnionCancelInviteNtf), () => { return new alteria.UnionCancelInviteNtf(); });
        // Two pairs close the invite block. Their names put Player first, unlike the Union-first
        // names above, and each key copies its name exactly as written.
        ProtoBuf.PType.RegisterType("alteria.QueryPlayerInviteJoinUnionReq", typeof(alteria.QueryPlayerInviteJoinUnionReq), () => { return new alteria.QueryPlayerInviteJoinUnionReq(); });
        ProtoBuf.PType.RegisterType("alteria.QueryPlayerInviteJoinUnionAck", typeof(alteria.QueryPlayerInviteJoinUnionAck), () => { return new alteria.QueryPlayerInviteJoinUnionAck(); });
        ProtoBuf.PType.RegisterType("alteria.PlayerHandleUnionInviteReq", typeof(alteria.PlayerHandleUnionInviteReq), () => { return new alteria.PlayerHandleUnionInviteReq(); });
        ProtoBuf.PType.RegisterType("alteria.PlayerHandleUnionInviteAck", typeof(alteria.PlayerHandleUnionInviteAck), () => { return new alteria.PlayerHandleUnionInviteAck(); });
        // Two Req and Ack pairs, one for member class adjustment and one for leader transfer, with
        // no Ntf for either in this method.
        ProtoBuf.PType.RegisterType("alteria.UnionMemberClassAdjustReq", typeof(alteria.UnionMemberClassAdjustReq), () => { return new alteria.UnionMemberClassAdjustReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionMemberClassAdjustAck", typeof(alteria.UnionMemberClassAdjustAck), () => { return new alteria.UnionMemberClassAdjustAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionLeaderTransferReq", typeof(alteria.UnionLeaderTransferReq), () => { return new alteria.UnionLeaderTransferReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionLeaderTransferAck", typeof(alteria.UnionLeaderTransferAck), () => { return new alteria.UnionLeaderTransferAck(); });
        // Four Ntf types without partners. JoinUnionNtf and QuitUnionNtf have keys that differ
        // from "alteria.JoinUnionReq" and "alteria.QuitUnionReq" only by the suffix, so the suffix
        // is part of what makes each key unique.
        ProtoBuf.PType.RegisterType("alteria.UnionApplyResponseNtf", typeof(alteria.UnionApplyResponseNtf), () => { return new alteria.UnionApplyResponseNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UnionInvitedNtf", typeof(alteria.UnionInvitedNtf), () => { return new alteria.UnionInvitedNtf(); });
        ProtoBuf.PType.RegisterType("alteria.JoinUnionNtf", typeof(alteria.JoinUnionNtf), () => { return new alteria.JoinUnionNtf(); });
        ProtoBuf.PType.RegisterType("alteria.QuitUnionNtf", typeof(alteria.QuitUnionNtf), () => { return new alteria.QuitUnionNtf(); });
        // Six calls register three Req and Ack pairs: UnionQueryByName, UnionLeaderDismiss and
        // UnionQuickRecommend.
        ProtoBuf.PType.RegisterType("alteria.UnionQueryByNameReq", typeof(alteria.UnionQueryByNameReq), () => { return new alteria.UnionQueryByNameReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionQueryByNameAck", typeof(alteria.UnionQueryByNameAck), () => { return new alteria.UnionQueryByNameAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionLeaderDismissReq", typeof(alteria.UnionLeaderDismissReq), () => { return new alteria.UnionLeaderDismissReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionLeaderDismissAck", typeof(alteria.UnionLeaderDismissAck), () => { return new alteria.UnionLeaderDismissAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionQuickRecommendReq", typeof(alteria.UnionQuickRecommendReq), () => { return new alteria.UnionQuickRecommendReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionQuickRecommendAck", typeof(alteria.UnionQuickRecommendAck), () => { return new alteria.UnionQuickRecommendAck(); });
        // Two Ntf types for offline and online state, then the UnionPlayerOnlineRegister pair:
        // four calls in all.
        ProtoBuf.PType.RegisterType("alteria.UnionPlayerOfflineNtf", typeof(alteria.UnionPlayerOfflineNtf), () => { return new alteria.UnionPlayerOfflineNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UnionPlayerOnlineNtf", typeof(alteria.UnionPlayerOnlineNtf), () => { return new alteria.UnionPlayerOnlineNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UnionPlayerOnlineRegisterReq", typeof(alteria.UnionPlayerOnlineRegisterReq), () => { return new alteria.UnionPlayerOnlineRegisterReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionPlayerOnlineRegisterAck", typeof(alteria.UnionPlayerOnlineRegisterAck), () => { return new alteria.UnionPlayerOnlineRegisterAck(); });
        // Four Ntf types in a row, each registered alone. Among them, UpdateUnionNumericNtf and
        // UpdateUnionAllNumericToMapNtf differ in the middle of the name, not only at the end.
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionNumericNtf", typeof(alteria.UpdateUnionNumericNtf), () => { return new alteria.UpdateUnionNumericNtf(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionSourceChangesNtf", typeof(alteria.RemoveUnionSourceChangesNtf), () => { return new alteria.RemoveUnionSourceChangesNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionAllNumericToMapNtf", typeof(alteria.UpdateUnionAllNumericToMapNtf), () => { return new alteria.UpdateUnionAllNumericToMapNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateTodayMaxPricePlayersNtf", typeof(alteria.UpdateTodayMaxPricePlayersNtf), () => { return new alteria.UpdateTodayMaxPricePlayersNtf(); });
        // Two Wonder pairs, registration and its cancel. The cancel types put Cancel in front, so
        // their keys begin "alteria.CancelWonder" rather than "alteria.Wonder".
        ProtoBuf.PType.RegisterType("alteria.WonderRegisterReq", typeof(alteria.WonderRegisterReq), () => { return new alteria.WonderRegisterReq(); });
        ProtoBuf.PType.RegisterType("alteria.WonderRegisterAck", typeof(alteria.WonderRegisterAck), () => { return new alteria.WonderRegisterAck(); });
        ProtoBuf.PType.RegisterType("alteria.CancelWonderRegisterReq", typeof(alteria.CancelWonderRegisterReq), () => { return new alteria.CancelWonderRegisterReq(); });
        ProtoBuf.PType.RegisterType("alteria.CancelWonderRegisterAck", typeof(alteria.CancelWonderRegisterAck), () => { return new alteria.CancelWonderRegisterAck(); });
        // Nine Ntf types in a row, none with a Req or Ack beside it. They mix rank, Wonder and
        // temple names. Their order here matters to nothing inside this method.
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionRankScoreNtf", typeof(alteria.RemoveUnionRankScoreNtf), () => { return new alteria.RemoveUnionRankScoreNtf(); });
        ProtoBuf.PType.RegisterType("alteria.WonderSignUpNtf", typeof(alteria.WonderSignUpNtf), () => { return new alteria.WonderSignUpNtf(); });
        ProtoBuf.PType.RegisterType("alteria.WonderSignUpFinishNtf", typeof(alteria.WonderSignUpFinishNtf), () => { return new alteria.WonderSignUpFinishNtf(); });
        ProtoBuf.PType.RegisterType("alteria.WonderBattleStartNtf", typeof(alteria.WonderBattleStartNtf), () => { return new alteria.WonderBattleStartNtf(); });
        ProtoBuf.PType.RegisterType("alteria.WonderOccupyFinishNtf", typeof(alteria.WonderOccupyFinishNtf), () => { return new alteria.WonderOccupyFinishNtf(); });
        ProtoBuf.PType.RegisterType("alteria.WonderBattleFinishNtf", typeof(alteria.WonderBattleFinishNtf), () => { return new alteria.WonderBattleFinishNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionWonderBattleInfoNtf", typeof(alteria.UpdateUnionWonderBattleInfoNtf), () => { return new alteria.UpdateUnionWonderBattleInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateKvkTempleBattleInfoNtf", typeof(alteria.UpdateKvkTempleBattleInfoNtf), () => { return new alteria.UpdateKvkTempleBattleInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionSignUpWonderIdsNtf", typeof(alteria.UpdateUnionSignUpWonderIdsNtf), () => { return new alteria.UpdateUnionSignUpWonderIdsNtf(); });
        // Six Ntf types whose names all start with UpdatePlayer and end with UnionInfoNtf. The
        // middle word (Summary, Desc, Manifesto, JoinCondition, LimitLv) is the only part that
        // tells the keys apart, except for the fourth entry, which puts Summary in a different
        // place.
        ProtoBuf.PType.RegisterType("alteria.UpdatePlayerSummaryUnionInfoNtf", typeof(alteria.UpdatePlayerSummaryUnionInfoNtf), () => { return new alteria.UpdatePlayerSummaryUnionInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionSummaryInfoNtf", typeof(alteria.UpdateUnionSummaryInfoNtf), () => { return new alteria.UpdateUnionSummaryInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdatePlayerDescUnionInfoNtf", typeof(alteria.UpdatePlayerDescUnionInfoNtf), () => { return new alteria.UpdatePlayerDescUnionInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdatePlayerManifestoUnionInfoNtf", typeof(alteria.UpdatePlayerManifestoUnionInfoNtf), () => { return new alteria.UpdatePlayerManifestoUnionInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdatePlayerJoinConditionUnionInfoNtf", typeof(alteria.UpdatePlayerJoinConditionUnionInfoNtf), () => { return new alteria.UpdatePlayerJoinConditionUnionInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdatePlayerLimitLvUnionInfoNtf", typeof(alteria.UpdatePlayerLimitLvUnionInfoNtf), () => { return new alteria.UpdatePlayerLimitLvUnionInfoNtf(); });
        // The only Req and Ack pair among the UpdatePlayer names. It is registered right after the
        // six UpdatePlayer Ntf types.
        ProtoBuf.PType.RegisterType("alteria.UpdatePlayerUnionInfoReq", typeof(alteria.UpdatePlayerUnionInfoReq), () => { return new alteria.UpdatePlayerUnionInfoReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdatePlayerUnionInfoAck", typeof(alteria.UpdatePlayerUnionInfoAck), () => { return new alteria.UpdatePlayerUnionInfoAck(); });
        // The longest run of unpartnered Ntf types in this method: fourteen calls, from
        // UpdatePlayerJoinUnionNtf to SendUnclaimedRewardEmailNtf. Each still follows the same key
        // rule, for example "alteria.PlayerLeaveUnionNtf".
        ProtoBuf.PType.RegisterType("alteria.UpdatePlayerJoinUnionNtf", typeof(alteria.UpdatePlayerJoinUnionNtf), () => { return new alteria.UpdatePlayerJoinUnionNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdatePlayerRemoveUnionNtf", typeof(alteria.UpdatePlayerRemoveUnionNtf), () => { return new alteria.UpdatePlayerRemoveUnionNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionMemberInfoNtf", typeof(alteria.UpdateUnionMemberInfoNtf), () => { return new alteria.UpdateUnionMemberInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionPlayerPowerNtf", typeof(alteria.UpdateUnionPlayerPowerNtf), () => { return new alteria.UpdateUnionPlayerPowerNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionPlayerTotalPayMoneyNtf", typeof(alteria.UpdateUnionPlayerTotalPayMoneyNtf), () => { return new alteria.UpdateUnionPlayerTotalPayMoneyNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionPlayerNameNtf", typeof(alteria.UpdateUnionPlayerNameNtf), () => { return new alteria.UpdateUnionPlayerNameNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionPlayerCrossNtf", typeof(alteria.UpdateUnionPlayerCrossNtf), () => { return new alteria.UpdateUnionPlayerCrossNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionPlayerPvpKilledNumNtf", typeof(alteria.UpdateUnionPlayerPvpKilledNumNtf), () => { return new alteria.UpdateUnionPlayerPvpKilledNumNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionPowerNtf", typeof(alteria.UpdateUnionPowerNtf), () => { return new alteria.UpdateUnionPowerNtf(); });
        ProtoBuf.PType.RegisterType("alteria.PlayerLeaveUnionNtf", typeof(alteria.PlayerLeaveUnionNtf), () => { return new alteria.PlayerLeaveUnionNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdatePlayerUnionSingleScoreNtf", typeof(alteria.UpdatePlayerUnionSingleScoreNtf), () => { return new alteria.UpdatePlayerUnionSingleScoreNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionActivityInfosNtf", typeof(alteria.UpdateUnionActivityInfosNtf), () => { return new alteria.UpdateUnionActivityInfosNtf(); });
        ProtoBuf.PType.RegisterType("alteria.ClearUnionActivityProgressItemsNtf", typeof(alteria.ClearUnionActivityProgressItemsNtf), () => { return new alteria.ClearUnionActivityProgressItemsNtf(); });
        ProtoBuf.PType.RegisterType("alteria.SendUnclaimedRewardEmailNtf", typeof(alteria.SendUnclaimedRewardEmailNtf), () => { return new alteria.SendUnclaimedRewardEmailNtf(); });
        // The help block is 12 calls: four Req and Ack pairs (PullUnionHelpList, SeekUnionHelp,
        // SupportUnionHelp, SupportUnionActivityHelp), then four Ntf types.
        ProtoBuf.PType.RegisterType("alteria.PullUnionHelpListReq", typeof(alteria.PullUnionHelpListReq), () => { return new alteria.PullUnionHelpListReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionHelpListAck", typeof(alteria.PullUnionHelpListAck), () => { return new alteria.PullUnionHelpListAck(); });
        ProtoBuf.PType.RegisterType("alteria.SeekUnionHelpReq", typeof(alteria.SeekUnionHelpReq), () => { return new alteria.SeekUnionHelpReq(); });
        ProtoBuf.PType.RegisterType("alteria.SeekUnionHelpAck", typeof(alteria.SeekUnionHelpAck), () => { return new alteria.SeekUnionHelpAck(); });
        ProtoBuf.PType.RegisterType("alteria.SupportUnionHelpReq", typeof(alteria.SupportUnionHelpReq), () => { return new alteria.SupportUnionHelpReq(); });
        ProtoBuf.PType.RegisterType("alteria.SupportUnionHelpAck", typeof(alteria.SupportUnionHelpAck), () => { return new alteria.SupportUnionHelpAck(); });
        ProtoBuf.PType.RegisterType("alteria.SupportUnionActivityHelpReq", typeof(alteria.SupportUnionActivityHelpReq), () => { return new alteria.SupportUnionActivityHelpReq(); });
        ProtoBuf.PType.RegisterType("alteria.SupportUnionActivityHelpAck", typeof(alteria.SupportUnionActivityHelpAck), () => { return new alteria.SupportUnionActivityHelpAck(); });
        // Four Ntf types end the help block. The last two share the RedPointInfoNtf ending and
        // differ only by Help or Apply in the middle.
        ProtoBuf.PType.RegisterType("alteria.UnionHelpBeSupportedNtf", typeof(alteria.UnionHelpBeSupportedNtf), () => { return new alteria.UnionHelpBeSupportedNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionHelpFinishNtf", typeof(alteria.UpdateUnionHelpFinishNtf), () => { return new alteria.UpdateUnionHelpFinishNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionHelpRedPointInfoNtf", typeof(alteria.UpdateUnionHelpRedPointInfoNtf), () => { return new alteria.UpdateUnionHelpRedPointInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionApplyRedPointInfoNtf", typeof(alteria.UpdateUnionApplyRedPointInfoNtf), () => { return new alteria.UpdateUnionApplyRedPointInfoNtf(); });
        // A single Req and Ack pair between the help block and the merge block.
        ProtoBuf.PType.RegisterType("alteria.PullUnionOnlineMembersReq", typeof(alteria.PullUnionOnlineMembersReq), () => { return new alteria.PullUnionOnlineMembersReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionOnlineMembersAck", typeof(alteria.PullUnionOnlineMembersAck), () => { return new alteria.PullUnionOnlineMembersAck(); });
        // The merge block is 17 calls. It holds four Req and Ack pairs for the activity invite
        // flow, one Ntf, the UnionMerge pair, four more Ntf types and the InviteUnionMerge pair: 8
        // + 1 + 2 + 4 + 2 = 17.
        ProtoBuf.PType.RegisterType("alteria.UnionMergeActivityInviteReq", typeof(alteria.UnionMergeActivityInviteReq), () => { return new alteria.UnionMergeActivityInviteReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionMergeActivityInviteAck", typeof(alteria.UnionMergeActivityInviteAck), () => { return new alteria.UnionMergeActivityInviteAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionMergeActivityRefuseInviteReq", typeof(alteria.UnionMergeActivityRefuseInviteReq), () => { return new alteria.UnionMergeActivityRefuseInviteReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionMergeActivityRefuseInviteAck", typeof(alteria.UnionMergeActivityRefuseInviteAck), () => { return new alteria.UnionMergeActivityRefuseInviteAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionMergeActivityAgreeInviteReq", typeof(alteria.UnionMergeActivityAgreeInviteReq), () => { return new alteria.UnionMergeActivityAgreeInviteReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionMergeActivityAgreeInviteAck", typeof(alteria.UnionMergeActivityAgreeInviteAck), () => { return new alteria.UnionMergeActivityAgreeInviteAck(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionMergeActivityInfoReq", typeof(alteria.PullUnionMergeActivityInfoReq), () => { return new alteria.PullUnionMergeActivityInfoReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionMergeActivityInfoAck", typeof(alteria.PullUnionMergeActivityInfoAck), () => { return new alteria.PullUnionMergeActivityInfoAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionMergeActivityInfoNtf", typeof(alteria.UpdateUnionMergeActivityInfoNtf), () => { return new alteria.UpdateUnionMergeActivityInfoNtf(); });
        // The UnionMerge pair sits between two groups of Ntf types. The four Ntf types after it
        // all start with Update or Union.
        ProtoBuf.PType.RegisterType("alteria.UnionMergeReq", typeof(alteria.UnionMergeReq), () => { return new alteria.UnionMergeReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionMergeAck", typeof(alteria.UnionMergeAck), () => { return new alteria.UnionMergeAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionMergeCompleteNtf", typeof(alteria.UnionMergeCompleteNtf), () => { return new alteria.UnionMergeCompleteNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionActivityNumNtf", typeof(alteria.UpdateUnionActivityNumNtf), () => { return new alteria.UpdateUnionActivityNumNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionMergeActivityR4AndR5Ntf", typeof(alteria.UpdateUnionMergeActivityR4AndR5Ntf), () => { return new alteria.UpdateUnionMergeActivityR4AndR5Ntf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionMergeActivityUnionDestroyNtf", typeof(alteria.UpdateUnionMergeActivityUnionDestroyNtf), () => { return new alteria.UpdateUnionMergeActivityUnionDestroyNtf(); });
        // InviteUnionMerge closes the merge block. Its keys begin "alteria.InviteUnionMerge",
        // unlike "alteria.UnionMergeActivityInviteReq" above, so the two invite families share no
        // key.
        ProtoBuf.PType.RegisterType("alteria.InviteUnionMergeReq", typeof(alteria.InviteUnionMergeReq), () => { return new alteria.InviteUnionMergeReq(); });
        ProtoBuf.PType.RegisterType("alteria.InviteUnionMergeAck", typeof(alteria.InviteUnionMergeAck), () => { return new alteria.InviteUnionMergeAck(); });
        // The rally block is 34 calls: ten Req and Ack pairs, seven Ntf types, two more pairs,
        // then three Ntf types. That gives 20 + 7 + 4 + 3 = 34.
        ProtoBuf.PType.RegisterType("alteria.CreateUnionRallyWarReq", typeof(alteria.CreateUnionRallyWarReq), () => { return new alteria.CreateUnionRallyWarReq(); });
        ProtoBuf.PType.RegisterType("alteria.CreateUnionRallyWarAck", typeof(alteria.CreateUnionRallyWarAck), () => { return new alteria.CreateUnionRallyWarAck(); });
        ProtoBuf.PType.RegisterType("alteria.RallyImmediatelyGoReq", typeof(alteria.RallyImmediatelyGoReq), () => { return new alteria.RallyImmediatelyGoReq(); });
        ProtoBuf.PType.RegisterType("alteria.RallyImmediatelyGoAck", typeof(alteria.RallyImmediatelyGoAck), () => { return new alteria.RallyImmediatelyGoAck(); });
        ProtoBuf.PType.RegisterType("alteria.JoinUnionRallyWarReq", typeof(alteria.JoinUnionRallyWarReq), () => { return new alteria.JoinUnionRallyWarReq(); });
        ProtoBuf.PType.RegisterType("alteria.JoinUnionRallyWarAck", typeof(alteria.JoinUnionRallyWarAck), () => { return new alteria.JoinUnionRallyWarAck(); });
        ProtoBuf.PType.RegisterType("alteria.RallyUpdateReadyFinishInfoReq", typeof(alteria.RallyUpdateReadyFinishInfoReq), () => { return new alteria.RallyUpdateReadyFinishInfoReq(); });
        ProtoBuf.PType.RegisterType("alteria.RallyUpdateReadyFinishInfoAck", typeof(alteria.RallyUpdateReadyFinishInfoAck), () => { return new alteria.RallyUpdateReadyFinishInfoAck(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionWarReq", typeof(alteria.GetUnionWarReq), () => { return new alteria.GetUnionWarReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionWarAck", typeof(alteria.GetUnionWarAck), () => { return new alteria.GetUnionWarAck(); });
        // Pairs in the middle of the rally block use Rally or Union at different positions in the
        // name, such as DisbandRally, RallyKickOut and GetUnionWar. Each key copies its own name
        // exactly.
        ProtoBuf.PType.RegisterType("alteria.DisbandRallyReq", typeof(alteria.DisbandRallyReq), () => { return new alteria.DisbandRallyReq(); });
        ProtoBuf.PType.RegisterType("alteria.DisbandRallyAck", typeof(alteria.DisbandRallyAck), () => { return new alteria.DisbandRallyAck(); });
        ProtoBuf.PType.RegisterType("alteria.RallyKickOutReq", typeof(alteria.RallyKickOutReq), () => { return new alteria.RallyKickOutReq(); });
        ProtoBuf.PType.RegisterType("alteria.RallyKickOutAck", typeof(alteria.RallyKickOutAck), () => { return new alteria.RallyKickOutAck(); });
        ProtoBuf.PType.RegisterType("alteria.RallyQuitReq", typeof(alteria.RallyQuitReq), () => { return new alteria.RallyQuitReq(); });
        ProtoBuf.PType.RegisterType("alteria.RallyQuitAck", typeof(alteria.RallyQuitAck), () => { return new alteria.RallyQuitAck(); });
        ProtoBuf.PType.RegisterType("alteria.RallyAutoUpdateReq", typeof(alteria.RallyAutoUpdateReq), () => { return new alteria.RallyAutoUpdateReq(); });
        ProtoBuf.PType.RegisterType("alteria.RallyAutoUpdateAck", typeof(alteria.RallyAutoUpdateAck), () => { return new alteria.RallyAutoUpdateAck(); });
        ProtoBuf.PType.RegisterType("alteria.RallyInviteReq", typeof(alteria.RallyInviteReq), () => { return new alteria.RallyInviteReq(); });
        ProtoBuf.PType.RegisterType("alteria.RallyInviteAck", typeof(alteria.RallyInviteAck), () => { return new alteria.RallyInviteAck(); });
        // Seven Ntf types in a row. Six of them start with UpdateRally; four of those go on with
        // Troop, and they differ only after that word.
        ProtoBuf.PType.RegisterType("alteria.RallyBeInvitedNtf", typeof(alteria.RallyBeInvitedNtf), () => { return new alteria.RallyBeInvitedNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateRallyCountAndCreateTipNtf", typeof(alteria.UpdateRallyCountAndCreateTipNtf), () => { return new alteria.UpdateRallyCountAndCreateTipNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateRallyTroopArrivedNtf", typeof(alteria.UpdateRallyTroopArrivedNtf), () => { return new alteria.UpdateRallyTroopArrivedNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateRallyTroopArrivedTimeNtf", typeof(alteria.UpdateRallyTroopArrivedTimeNtf), () => { return new alteria.UpdateRallyTroopArrivedTimeNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateRallyTroopMapHeroDataNtf", typeof(alteria.UpdateRallyTroopMapHeroDataNtf), () => { return new alteria.UpdateRallyTroopMapHeroDataNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateRallyTroopPowersNtf", typeof(alteria.UpdateRallyTroopPowersNtf), () => { return new alteria.UpdateRallyTroopPowersNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateRallySoldierCapacityNtf", typeof(alteria.UpdateRallySoldierCapacityNtf), () => { return new alteria.UpdateRallySoldierCapacityNtf(); });
        // Two Req and Ack pairs, UpdateRallyState and AutoJoinRally, break up the rally Ntf types.
        ProtoBuf.PType.RegisterType("alteria.UpdateRallyStateReq", typeof(alteria.UpdateRallyStateReq), () => { return new alteria.UpdateRallyStateReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateRallyStateAck", typeof(alteria.UpdateRallyStateAck), () => { return new alteria.UpdateRallyStateAck(); });
        ProtoBuf.PType.RegisterType("alteria.AutoJoinRallyReq", typeof(alteria.AutoJoinRallyReq), () => { return new alteria.AutoJoinRallyReq(); });
        ProtoBuf.PType.RegisterType("alteria.AutoJoinRallyAck", typeof(alteria.AutoJoinRallyAck), () => { return new alteria.AutoJoinRallyAck(); });
        // Three Ntf types end the rally block. UpdateUnionRallyMemberNtf and
        // RemoveUnionRallyMemberNtf differ only by the leading verb.
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionRallyMemberNtf", typeof(alteria.UpdateUnionRallyMemberNtf), () => { return new alteria.UpdateUnionRallyMemberNtf(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionRallyMemberNtf", typeof(alteria.RemoveUnionRallyMemberNtf), () => { return new alteria.RemoveUnionRallyMemberNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateRallyMemberCapacityNtf", typeof(alteria.UpdateRallyMemberCapacityNtf), () => { return new alteria.UpdateRallyMemberCapacityNtf(); });
        // The tech block is 11 calls: an Ntf, two Req and Ack pairs, an Ntf, two more pairs, and a
        // final Ntf, so 1 + 4 + 1 + 4 + 1 = 11.
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionTechInfoNtf", typeof(alteria.UpdateUnionTechInfoNtf), () => { return new alteria.UpdateUnionTechInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionTechInfoReq", typeof(alteria.PullUnionTechInfoReq), () => { return new alteria.PullUnionTechInfoReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionTechInfoAck", typeof(alteria.PullUnionTechInfoAck), () => { return new alteria.PullUnionTechInfoAck(); });
        ProtoBuf.PType.RegisterType("alteria.ResearchUnionTechReq", typeof(alteria.ResearchUnionTechReq), () => { return new alteria.ResearchUnionTechReq(); });
        ProtoBuf.PType.RegisterType("alteria.ResearchUnionTechAck", typeof(alteria.ResearchUnionTechAck), () => { return new alteria.ResearchUnionTechAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionTechResearchingInfoNtf", typeof(alteria.UpdateUnionTechResearchingInfoNtf), () => { return new alteria.UpdateUnionTechResearchingInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.RecommendUnionTechReq", typeof(alteria.RecommendUnionTechReq), () => { return new alteria.RecommendUnionTechReq(); });
        ProtoBuf.PType.RegisterType("alteria.RecommendUnionTechAck", typeof(alteria.RecommendUnionTechAck), () => { return new alteria.RecommendUnionTechAck(); });
        ProtoBuf.PType.RegisterType("alteria.DonateUnionTechReq", typeof(alteria.DonateUnionTechReq), () => { return new alteria.DonateUnionTechReq(); });
        ProtoBuf.PType.RegisterType("alteria.DonateUnionTechAck", typeof(alteria.DonateUnionTechAck), () => { return new alteria.DonateUnionTechAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionTechSingleNtf", typeof(alteria.UpdateUnionTechSingleNtf), () => { return new alteria.UpdateUnionTechSingleNtf(); });
        // The gift block is 13 calls: one Ntf, five Req and Ack pairs, then two Ntf types.
        // GetUnionGiftReward, GetUnionGiftChestReward and GetUnionAllGiftReward are separate types
        // with separate keys.
        ProtoBuf.PType.RegisterType("alteria.AddUnionGiftNtf", typeof(alteria.AddUnionGiftNtf), () => { return new alteria.AddUnionGiftNtf(); });
        ProtoBuf.PType.RegisterType("alteria.ChangeUnionShowBuyPlayerNameReq", typeof(alteria.ChangeUnionShowBuyPlayerNameReq), () => { return new alteria.ChangeUnionShowBuyPlayerNameReq(); });
        ProtoBuf.PType.RegisterType("alteria.ChangeUnionShowBuyPlayerNameAck", typeof(alteria.ChangeUnionShowBuyPlayerNameAck), () => { return new alteria.ChangeUnionShowBuyPlayerNameAck(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionGiftRewardReq", typeof(alteria.GetUnionGiftRewardReq), () => { return new alteria.GetUnionGiftRewardReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionGiftRewardAck", typeof(alteria.GetUnionGiftRewardAck), () => { return new alteria.GetUnionGiftRewardAck(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionGiftChestRewardReq", typeof(alteria.GetUnionGiftChestRewardReq), () => { return new alteria.GetUnionGiftChestRewardReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionGiftChestRewardAck", typeof(alteria.GetUnionGiftChestRewardAck), () => { return new alteria.GetUnionGiftChestRewardAck(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionAllGiftRewardReq", typeof(alteria.GetUnionAllGiftRewardReq), () => { return new alteria.GetUnionAllGiftRewardReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionAllGiftRewardAck", typeof(alteria.GetUnionAllGiftRewardAck), () => { return new alteria.GetUnionAllGiftRewardAck(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionGiftReq", typeof(alteria.GetUnionGiftReq), () => { return new alteria.GetUnionGiftReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionGiftAck", typeof(alteria.GetUnionGiftAck), () => { return new alteria.GetUnionGiftAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionGiftRedPointInfoNtf", typeof(alteria.UpdateUnionGiftRedPointInfoNtf), () => { return new alteria.UpdateUnionGiftRedPointInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionGiftChestInfoNtf", typeof(alteria.UpdateUnionGiftChestInfoNtf), () => { return new alteria.UpdateUnionGiftChestInfoNtf(); });
        // A standalone Ntf between the gift block and the trap block.
        ProtoBuf.PType.RegisterType("alteria.UpdateGvGStarCountNtf", typeof(alteria.UpdateGvGStarCountNtf), () => { return new alteria.UpdateGvGStarCountNtf(); });
        // The trap block is 18 calls: two pairs, one Ntf, three pairs (including
        // RemoveUnionBuilding), two Ntf types, the UnionTrapStartBattle pair and three Ntf types.
        // That gives 4 + 1 + 6 + 2 + 2 + 3 = 18.
        ProtoBuf.PType.RegisterType("alteria.UnionTrapDamageRewardReq", typeof(alteria.UnionTrapDamageRewardReq), () => { return new alteria.UnionTrapDamageRewardReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionTrapDamageRewardAck", typeof(alteria.UnionTrapDamageRewardAck), () => { return new alteria.UnionTrapDamageRewardAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionTrapStrengthenReq", typeof(alteria.UnionTrapStrengthenReq), () => { return new alteria.UnionTrapStrengthenReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionTrapStrengthenAck", typeof(alteria.UnionTrapStrengthenAck), () => { return new alteria.UnionTrapStrengthenAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionTrapInfoNtf", typeof(alteria.UpdateUnionTrapInfoNtf), () => { return new alteria.UpdateUnionTrapInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionTrapInfoReq", typeof(alteria.GetUnionTrapInfoReq), () => { return new alteria.GetUnionTrapInfoReq(); });
        ProtoBuf.PType.RegisterType("alteria.GetUnionTrapInfoAck", typeof(alteria.GetUnionTrapInfoAck), () => { return new alteria.GetUnionTrapInfoAck(); });
        ProtoBuf.PType.RegisterType("alteria.CreateUnionTrapReq", typeof(alteria.CreateUnionTrapReq), () => { return new alteria.CreateUnionTrapReq(); });
        ProtoBuf.PType.RegisterType("alteria.CreateUnionTrapAck", typeof(alteria.CreateUnionTrapAck), () => { return new alteria.CreateUnionTrapAck(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionBuildingReq", typeof(alteria.RemoveUnionBuildingReq), () => { return new alteria.RemoveUnionBuildingReq(); });
        ProtoBuf.PType.RegisterType("alteria.RemoveUnionBuildingAck", typeof(alteria.RemoveUnionBuildingAck), () => { return new alteria.RemoveUnionBuildingAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionBuildingNtf", typeof(alteria.UpdateUnionBuildingNtf), () => { return new alteria.UpdateUnionBuildingNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionExpdTpInfoNtf", typeof(alteria.UpdateUnionExpdTpInfoNtf), () => { return new alteria.UpdateUnionExpdTpInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UnionTrapStartBattleReq", typeof(alteria.UnionTrapStartBattleReq), () => { return new alteria.UnionTrapStartBattleReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionTrapStartBattleAck", typeof(alteria.UnionTrapStartBattleAck), () => { return new alteria.UnionTrapStartBattleAck(); });
        // The trap block ends with three Ntf types. UpdateUnionTrapNumericNtf and
        // UpdateUnionTrapDamagesNtf differ only in their last word before the suffix.
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionOccupyKvkWonderIDsNtf", typeof(alteria.UpdateUnionOccupyKvkWonderIDsNtf), () => { return new alteria.UpdateUnionOccupyKvkWonderIDsNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionTrapNumericNtf", typeof(alteria.UpdateUnionTrapNumericNtf), () => { return new alteria.UpdateUnionTrapNumericNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionTrapDamagesNtf", typeof(alteria.UpdateUnionTrapDamagesNtf), () => { return new alteria.UpdateUnionTrapDamagesNtf(); });
        // The impeach block is nine calls: one Ntf, then four Req and Ack pairs for apply,
        // withdraw, vote and leader choice.
        ProtoBuf.PType.RegisterType("alteria.UpdateImpeachInfoNtf", typeof(alteria.UpdateImpeachInfoNtf), () => { return new alteria.UpdateImpeachInfoNtf(); });
        ProtoBuf.PType.RegisterType("alteria.ImpeachApplyReq", typeof(alteria.ImpeachApplyReq), () => { return new alteria.ImpeachApplyReq(); });
        ProtoBuf.PType.RegisterType("alteria.ImpeachApplyAck", typeof(alteria.ImpeachApplyAck), () => { return new alteria.ImpeachApplyAck(); });
        ProtoBuf.PType.RegisterType("alteria.ImpeachWithdrawReq", typeof(alteria.ImpeachWithdrawReq), () => { return new alteria.ImpeachWithdrawReq(); });
        ProtoBuf.PType.RegisterType("alteria.ImpeachWithdrawAck", typeof(alteria.ImpeachWithdrawAck), () => { return new alteria.ImpeachWithdrawAck(); });
        ProtoBuf.PType.RegisterType("alteria.ImpeachVoteReq", typeof(alteria.ImpeachVoteReq), () => { return new alteria.ImpeachVoteReq(); });
        ProtoBuf.PType.RegisterType("alteria.ImpeachVoteAck", typeof(alteria.ImpeachVoteAck), () => { return new alteria.ImpeachVoteAck(); });
        ProtoBuf.PType.RegisterType("alteria.ImpeachLeaderChooseReq", typeof(alteria.ImpeachLeaderChooseReq), () => { return new alteria.ImpeachLeaderChooseReq(); });
        ProtoBuf.PType.RegisterType("alteria.ImpeachLeaderChooseAck", typeof(alteria.ImpeachLeaderChooseAck), () => { return new alteria.ImpeachLeaderChooseAck(); });
        // The warehouse and donation block is ten calls: two pairs, one Ntf, the
        // UnionSetDonateItem pair, then three Ntf types.
        ProtoBuf.PType.RegisterType("alteria.PullUnionWarehouseInfoReq", typeof(alteria.PullUnionWarehouseInfoReq), () => { return new alteria.PullUnionWarehouseInfoReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionWarehouseInfoAck", typeof(alteria.PullUnionWarehouseInfoAck), () => { return new alteria.PullUnionWarehouseInfoAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionDonateReq", typeof(alteria.UnionDonateReq), () => { return new alteria.UnionDonateReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionDonateAck", typeof(alteria.UnionDonateAck), () => { return new alteria.UnionDonateAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionResNtf", typeof(alteria.UpdateUnionResNtf), () => { return new alteria.UpdateUnionResNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UnionSetDonateItemReq", typeof(alteria.UnionSetDonateItemReq), () => { return new alteria.UnionSetDonateItemReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionSetDonateItemAck", typeof(alteria.UnionSetDonateItemAck), () => { return new alteria.UnionSetDonateItemAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateUnionDonateItemsNtf", typeof(alteria.UpdateUnionDonateItemsNtf), () => { return new alteria.UpdateUnionDonateItemsNtf(); });
        ProtoBuf.PType.RegisterType("alteria.AddUnionResNtf", typeof(alteria.AddUnionResNtf), () => { return new alteria.AddUnionResNtf(); });
        ProtoBuf.PType.RegisterType("alteria.AddUnionMemberContributionNtf", typeof(alteria.AddUnionMemberContributionNtf), () => { return new alteria.AddUnionMemberContributionNtf(); });
        // Two Req and Ack pairs with no Ntf, followed by the PullUnionLog pair.
        ProtoBuf.PType.RegisterType("alteria.ReceiveUnionMpBoxRewardReq", typeof(alteria.ReceiveUnionMpBoxRewardReq), () => { return new alteria.ReceiveUnionMpBoxRewardReq(); });
        ProtoBuf.PType.RegisterType("alteria.ReceiveUnionMpBoxRewardAck", typeof(alteria.ReceiveUnionMpBoxRewardAck), () => { return new alteria.ReceiveUnionMpBoxRewardAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionSpeedUpReq", typeof(alteria.UnionSpeedUpReq), () => { return new alteria.UnionSpeedUpReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionSpeedUpAck", typeof(alteria.UnionSpeedUpAck), () => { return new alteria.UnionSpeedUpAck(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionLogReq", typeof(alteria.PullUnionLogReq), () => { return new alteria.PullUnionLogReq(); });
        ProtoBuf.PType.RegisterType("alteria.PullUnionLogAck", typeof(alteria.PullUnionLogAck), () => { return new alteria.PullUnionLogAck(); });
        // A Req, Ack and Ntf triple for InviteUnionTeleport, then one more Ntf whose key begins
        // "alteria.UnionOffline" instead.
        ProtoBuf.PType.RegisterType("alteria.InviteUnionTeleportReq", typeof(alteria.InviteUnionTeleportReq), () => { return new alteria.InviteUnionTeleportReq(); });
        ProtoBuf.PType.RegisterType("alteria.InviteUnionTeleportAck", typeof(alteria.InviteUnionTeleportAck), () => { return new alteria.InviteUnionTeleportAck(); });
        ProtoBuf.PType.RegisterType("alteria.InviteUnionTeleportNtf", typeof(alteria.InviteUnionTeleportNtf), () => { return new alteria.InviteUnionTeleportNtf(); });
        ProtoBuf.PType.RegisterType("alteria.UnionOfflinePlayersForceTeleportNtf", typeof(alteria.UnionOfflinePlayersForceTeleportNtf), () => { return new alteria.UnionOfflinePlayersForceTeleportNtf(); });
        // A Req and Ack pair, then the UpdateMemberSetting triple.
        ProtoBuf.PType.RegisterType("alteria.SendUnionMailReq", typeof(alteria.SendUnionMailReq), () => { return new alteria.SendUnionMailReq(); });
        ProtoBuf.PType.RegisterType("alteria.SendUnionMailAck", typeof(alteria.SendUnionMailAck), () => { return new alteria.SendUnionMailAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateMemberSettingReq", typeof(alteria.UpdateMemberSettingReq), () => { return new alteria.UpdateMemberSettingReq(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateMemberSettingAck", typeof(alteria.UpdateMemberSettingAck), () => { return new alteria.UpdateMemberSettingAck(); });
        ProtoBuf.PType.RegisterType("alteria.UpdateMemberSettingNtf", typeof(alteria.UpdateMemberSettingNtf), () => { return new alteria.UpdateMemberSettingNtf(); });
        // The UnionReserveOpen triple is the last registration. A new message type needs its own
        // call here in the same three-part form, with the key string written to match its
        // namespace and name. A type that gets no call in Initialize is not registered through
        // this method.
        ProtoBuf.PType.RegisterType("alteria.UnionReserveOpenReq", typeof(alteria.UnionReserveOpenReq), () => { return new alteria.UnionReserveOpenReq(); });
        ProtoBuf.PType.RegisterType("alteria.UnionReserveOpenAck", typeof(alteria.UnionReserveOpenAck), () => { return new alteria.UnionReserveOpenAck(); });
        ProtoBuf.PType.RegisterType("alteria.UnionReserveOpenNtf", typeof(alteria.UnionReserveOpenNtf), () => { return new alteria.UnionReserveOpenNtf(); });
    }
}
