/*
 * Registers the alteria activity messages with ProtoBuf.PType so each one can be looked up by its
 * name. These cover reward claims, revive potions, the lucky wheel, crafting records, fishing, the
 * wishing pool and similar activity traffic. Unity starts the registration through the private
 * load hook, which only forwards to the public Initialize. Initialize makes a flat series of
 * RegisterType calls with no branching, so every listed message is registered on each run. The
 * class keeps no fields, so nothing carries over between calls apart from what RegisterType itself
 * records.
 */
using UnityEngine;

/// <summary>
/// This class holds only the startup registration of the alteria activity messages and keeps no state
/// of its own.
/// </summary>
public class ILRuntime_Hotfix_activity
{
    /// <summary>
    /// Unity calls this static method by itself once the first scene has loaded, as AfterSceneLoad
    /// asks. The messages are therefore registered only from that point on. Any code that needs
    /// them earlier in startup must call Initialize directly first.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // Hands straight off to the public method, so the automatic startup path and any direct
        // call run the same registration list.
        Initialize();
    }

    /// <summary>
    /// Each statement passes three things to RegisterType: a name string, the matching Type, and a
    /// lambda that builds a new empty instance. In every call the string is "alteria." plus the
    /// class name of that same Type, for example "alteria.ReviveReq" with
    /// typeof(alteria.ReviveReq). A new message needs the same three-part line, with the string
    /// spelled to match the type. Requests and their replies sit next to each other as Req then
    /// Ack, while Ntf messages stand alone; nothing in this method depends on that order. The
    /// method has no guard against repeat calls, so calling it again passes every name to
    /// RegisterType a second time, and RegisterType decides what a duplicate does.
    /// </summary>
    public static void Initialize()
    {
        //alteria.ReceiveActivityRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityRewardReq", typeof(alteria.ReceiveActivityRewardReq), () => { return new alteria.ReceiveActivityRewardReq(); });
        //alteria.ReceiveActivityRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityRewardAck", typeof(alteria.ReceiveActivityRewardAck), () => { return new alteria.ReceiveActivityRewardAck(); });
        //alteria.ReceiveAllBattlePassActivityRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveAllBattlePassActivityRewardReq", typeof(alteria.ReceiveAllBattlePassActivityRewardReq), () => { return new alteria.ReceiveAllBattlePassActivityRewardReq(); });
        //alteria.ReceiveAllBattlePassActivityRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveAllBattlePassActivityRewardAck", typeof(alteria.ReceiveAllBattlePassActivityRewardAck), () => { return new alteria.ReceiveAllBattlePassActivityRewardAck(); });
        //alteria.ReceiveActivityStageRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityStageRewardReq", typeof(alteria.ReceiveActivityStageRewardReq), () => { return new alteria.ReceiveActivityStageRewardReq(); });
        //alteria.ReceiveActivityStageRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityStageRewardAck", typeof(alteria.ReceiveActivityStageRewardAck), () => { return new alteria.ReceiveActivityStageRewardAck(); });
        //alteria.ReceiveActivityAllRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityAllRewardReq", typeof(alteria.ReceiveActivityAllRewardReq), () => { return new alteria.ReceiveActivityAllRewardReq(); });
        //alteria.ReceiveActivityAllRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityAllRewardAck", typeof(alteria.ReceiveActivityAllRewardAck), () => { return new alteria.ReceiveActivityAllRewardAck(); });
        //alteria.ReceiveActivityProgressRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityProgressRewardReq", typeof(alteria.ReceiveActivityProgressRewardReq), () => { return new alteria.ReceiveActivityProgressRewardReq(); });
        //alteria.ReceiveActivityProgressRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityProgressRewardAck", typeof(alteria.ReceiveActivityProgressRewardAck), () => { return new alteria.ReceiveActivityProgressRewardAck(); });
        //alteria.ReceiveActivityAllProgressRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityAllProgressRewardReq", typeof(alteria.ReceiveActivityAllProgressRewardReq), () => { return new alteria.ReceiveActivityAllProgressRewardReq(); });
        //alteria.ReceiveActivityAllProgressRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityAllProgressRewardAck", typeof(alteria.ReceiveActivityAllProgressRewardAck), () => { return new alteria.ReceiveActivityAllProgressRewardAck(); });
        //alteria.BuyRevivePotionReq
        ProtoBuf.PType.RegisterType("alteria.BuyRevivePotionReq", typeof(alteria.BuyRevivePotionReq), () => { return new alteria.BuyRevivePotionReq(); });
        //alteria.BuyRevivePotionAck
        ProtoBuf.PType.RegisterType("alteria.BuyRevivePotionAck", typeof(alteria.BuyRevivePotionAck), () => { return new alteria.BuyRevivePotionAck(); });
        //alteria.UseRevivePotionReq
        ProtoBuf.PType.RegisterType("alteria.UseRevivePotionReq", typeof(alteria.UseRevivePotionReq), () => { return new alteria.UseRevivePotionReq(); });
        //alteria.UseRevivePotionAck
        ProtoBuf.PType.RegisterType("alteria.UseRevivePotionAck", typeof(alteria.UseRevivePotionAck), () => { return new alteria.UseRevivePotionAck(); });
        //alteria.ReviveReq
        ProtoBuf.PType.RegisterType("alteria.ReviveReq", typeof(alteria.ReviveReq), () => { return new alteria.ReviveReq(); });
        //alteria.ReviveAck
        ProtoBuf.PType.RegisterType("alteria.ReviveAck", typeof(alteria.ReviveAck), () => { return new alteria.ReviveAck(); });
        //alteria.ReceiveActivityProgressPackFinalRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityProgressPackFinalRewardReq", typeof(alteria.ReceiveActivityProgressPackFinalRewardReq), () => { return new alteria.ReceiveActivityProgressPackFinalRewardReq(); });
        //alteria.ReceiveActivityProgressPackFinalRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityProgressPackFinalRewardAck", typeof(alteria.ReceiveActivityProgressPackFinalRewardAck), () => { return new alteria.ReceiveActivityProgressPackFinalRewardAck(); });
        //alteria.UpdateReviveActivityInfoNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateReviveActivityInfoNtf", typeof(alteria.UpdateReviveActivityInfoNtf), () => { return new alteria.UpdateReviveActivityInfoNtf(); });
        //alteria.UpdateStageSubActivityProgressNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateStageSubActivityProgressNtf", typeof(alteria.UpdateStageSubActivityProgressNtf), () => { return new alteria.UpdateStageSubActivityProgressNtf(); });
        //alteria.UpdateActivityDatasNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityDatasNtf", typeof(alteria.UpdateActivityDatasNtf), () => { return new alteria.UpdateActivityDatasNtf(); });
        //alteria.UpdateActivityStateNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityStateNtf", typeof(alteria.UpdateActivityStateNtf), () => { return new alteria.UpdateActivityStateNtf(); });
        //alteria.UpdateSubActivityInfoNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateSubActivityInfoNtf", typeof(alteria.UpdateSubActivityInfoNtf), () => { return new alteria.UpdateSubActivityInfoNtf(); });
        //alteria.UpdateActivityProgressScoreNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityProgressScoreNtf", typeof(alteria.UpdateActivityProgressScoreNtf), () => { return new alteria.UpdateActivityProgressScoreNtf(); });
        //alteria.UpdateSubActivityProgressNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateSubActivityProgressNtf", typeof(alteria.UpdateSubActivityProgressNtf), () => { return new alteria.UpdateSubActivityProgressNtf(); });
        //alteria.UpdateActivityFinishProgressNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityFinishProgressNtf", typeof(alteria.UpdateActivityFinishProgressNtf), () => { return new alteria.UpdateActivityFinishProgressNtf(); });
        //alteria.UpdateActivityStageNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityStageNtf", typeof(alteria.UpdateActivityStageNtf), () => { return new alteria.UpdateActivityStageNtf(); });
        //alteria.UpdateActivityStageProgressNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityStageProgressNtf", typeof(alteria.UpdateActivityStageProgressNtf), () => { return new alteria.UpdateActivityStageProgressNtf(); });
        //alteria.GetActivityProgressScoresReq
        ProtoBuf.PType.RegisterType("alteria.GetActivityProgressScoresReq", typeof(alteria.GetActivityProgressScoresReq), () => { return new alteria.GetActivityProgressScoresReq(); });
        //alteria.GetActivityProgressScoresAck
        ProtoBuf.PType.RegisterType("alteria.GetActivityProgressScoresAck", typeof(alteria.GetActivityProgressScoresAck), () => { return new alteria.GetActivityProgressScoresAck(); });
        //alteria.GetActivityWonderInfoReq
        ProtoBuf.PType.RegisterType("alteria.GetActivityWonderInfoReq", typeof(alteria.GetActivityWonderInfoReq), () => { return new alteria.GetActivityWonderInfoReq(); });
        //alteria.GetActivityWonderInfoAck
        ProtoBuf.PType.RegisterType("alteria.GetActivityWonderInfoAck", typeof(alteria.GetActivityWonderInfoAck), () => { return new alteria.GetActivityWonderInfoAck(); });
        //alteria.CalcActivityExerciseDamageReq
        ProtoBuf.PType.RegisterType("alteria.CalcActivityExerciseDamageReq", typeof(alteria.CalcActivityExerciseDamageReq), () => { return new alteria.CalcActivityExerciseDamageReq(); });
        //alteria.CalcActivityExerciseDamageAck
        ProtoBuf.PType.RegisterType("alteria.CalcActivityExerciseDamageAck", typeof(alteria.CalcActivityExerciseDamageAck), () => { return new alteria.CalcActivityExerciseDamageAck(); });
        //alteria.M2GCalcActivityExerciseDamageReq
        ProtoBuf.PType.RegisterType("alteria.M2GCalcActivityExerciseDamageReq", typeof(alteria.M2GCalcActivityExerciseDamageReq), () => { return new alteria.M2GCalcActivityExerciseDamageReq(); });
        //alteria.M2GCalcActivityExerciseDamageAck
        ProtoBuf.PType.RegisterType("alteria.M2GCalcActivityExerciseDamageAck", typeof(alteria.M2GCalcActivityExerciseDamageAck), () => { return new alteria.M2GCalcActivityExerciseDamageAck(); });
        //alteria.StartLuckyWheelReq
        ProtoBuf.PType.RegisterType("alteria.StartLuckyWheelReq", typeof(alteria.StartLuckyWheelReq), () => { return new alteria.StartLuckyWheelReq(); });
        //alteria.StartLuckyWheelAck
        ProtoBuf.PType.RegisterType("alteria.StartLuckyWheelAck", typeof(alteria.StartLuckyWheelAck), () => { return new alteria.StartLuckyWheelAck(); });
        //alteria.SkipLuckyWheelAnimReq
        ProtoBuf.PType.RegisterType("alteria.SkipLuckyWheelAnimReq", typeof(alteria.SkipLuckyWheelAnimReq), () => { return new alteria.SkipLuckyWheelAnimReq(); });
        //alteria.SkipLuckyWheelAnimAck
        ProtoBuf.PType.RegisterType("alteria.SkipLuckyWheelAnimAck", typeof(alteria.SkipLuckyWheelAnimAck), () => { return new alteria.SkipLuckyWheelAnimAck(); });
        //alteria.ActivityExchangeReq
        ProtoBuf.PType.RegisterType("alteria.ActivityExchangeReq", typeof(alteria.ActivityExchangeReq), () => { return new alteria.ActivityExchangeReq(); });
        //alteria.ActivityExchangeAck
        ProtoBuf.PType.RegisterType("alteria.ActivityExchangeAck", typeof(alteria.ActivityExchangeAck), () => { return new alteria.ActivityExchangeAck(); });
        //alteria.ActivityResignReq
        ProtoBuf.PType.RegisterType("alteria.ActivityResignReq", typeof(alteria.ActivityResignReq), () => { return new alteria.ActivityResignReq(); });
        //alteria.ActivityResignAck
        ProtoBuf.PType.RegisterType("alteria.ActivityResignAck", typeof(alteria.ActivityResignAck), () => { return new alteria.ActivityResignAck(); });
        //alteria.UpdateActivityExtraCountNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityExtraCountNtf", typeof(alteria.UpdateActivityExtraCountNtf), () => { return new alteria.UpdateActivityExtraCountNtf(); });
        //alteria.StartActivityCraftingReq
        ProtoBuf.PType.RegisterType("alteria.StartActivityCraftingReq", typeof(alteria.StartActivityCraftingReq), () => { return new alteria.StartActivityCraftingReq(); });
        //alteria.StartActivityCraftingAck
        ProtoBuf.PType.RegisterType("alteria.StartActivityCraftingAck", typeof(alteria.StartActivityCraftingAck), () => { return new alteria.StartActivityCraftingAck(); });
        //alteria.PullServerActivityCraftingBestRecordsReq
        ProtoBuf.PType.RegisterType("alteria.PullServerActivityCraftingBestRecordsReq", typeof(alteria.PullServerActivityCraftingBestRecordsReq), () => { return new alteria.PullServerActivityCraftingBestRecordsReq(); });
        //alteria.PullServerActivityCraftingBestRecordsAck
        ProtoBuf.PType.RegisterType("alteria.PullServerActivityCraftingBestRecordsAck", typeof(alteria.PullServerActivityCraftingBestRecordsAck), () => { return new alteria.PullServerActivityCraftingBestRecordsAck(); });
        //alteria.UpdateServerActivityCraftingBestRecordNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateServerActivityCraftingBestRecordNtf", typeof(alteria.UpdateServerActivityCraftingBestRecordNtf), () => { return new alteria.UpdateServerActivityCraftingBestRecordNtf(); });
        //alteria.SetActivityFishingWeaponHeroReq
        ProtoBuf.PType.RegisterType("alteria.SetActivityFishingWeaponHeroReq", typeof(alteria.SetActivityFishingWeaponHeroReq), () => { return new alteria.SetActivityFishingWeaponHeroReq(); });
        //alteria.SetActivityFishingWeaponHeroAck
        ProtoBuf.PType.RegisterType("alteria.SetActivityFishingWeaponHeroAck", typeof(alteria.SetActivityFishingWeaponHeroAck), () => { return new alteria.SetActivityFishingWeaponHeroAck(); });
        //alteria.UnSetActivityFishingWeaponHeroReq
        ProtoBuf.PType.RegisterType("alteria.UnSetActivityFishingWeaponHeroReq", typeof(alteria.UnSetActivityFishingWeaponHeroReq), () => { return new alteria.UnSetActivityFishingWeaponHeroReq(); });
        //alteria.UnSetActivityFishingWeaponHeroAck
        ProtoBuf.PType.RegisterType("alteria.UnSetActivityFishingWeaponHeroAck", typeof(alteria.UnSetActivityFishingWeaponHeroAck), () => { return new alteria.UnSetActivityFishingWeaponHeroAck(); });
        //alteria.UpdateActivityFishingScoreNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityFishingScoreNtf", typeof(alteria.UpdateActivityFishingScoreNtf), () => { return new alteria.UpdateActivityFishingScoreNtf(); });
        //alteria.PullActivityFishingFinishLevelPlayersReq
        ProtoBuf.PType.RegisterType("alteria.PullActivityFishingFinishLevelPlayersReq", typeof(alteria.PullActivityFishingFinishLevelPlayersReq), () => { return new alteria.PullActivityFishingFinishLevelPlayersReq(); });
        //alteria.PullActivityFishingFinishLevelPlayersAck
        ProtoBuf.PType.RegisterType("alteria.PullActivityFishingFinishLevelPlayersAck", typeof(alteria.PullActivityFishingFinishLevelPlayersAck), () => { return new alteria.PullActivityFishingFinishLevelPlayersAck(); });
        //alteria.CompleteActivityFishingLevelReq
        ProtoBuf.PType.RegisterType("alteria.CompleteActivityFishingLevelReq", typeof(alteria.CompleteActivityFishingLevelReq), () => { return new alteria.CompleteActivityFishingLevelReq(); });
        //alteria.CompleteActivityFishingLevelAck
        ProtoBuf.PType.RegisterType("alteria.CompleteActivityFishingLevelAck", typeof(alteria.CompleteActivityFishingLevelAck), () => { return new alteria.CompleteActivityFishingLevelAck(); });
        //alteria.ExchangeActivityShipEquipExerciseReq
        ProtoBuf.PType.RegisterType("alteria.ExchangeActivityShipEquipExerciseReq", typeof(alteria.ExchangeActivityShipEquipExerciseReq), () => { return new alteria.ExchangeActivityShipEquipExerciseReq(); });
        //alteria.ExchangeActivityShipEquipExerciseAck
        ProtoBuf.PType.RegisterType("alteria.ExchangeActivityShipEquipExerciseAck", typeof(alteria.ExchangeActivityShipEquipExerciseAck), () => { return new alteria.ExchangeActivityShipEquipExerciseAck(); });
        //alteria.SetActivityShipEquipExerciseTroopReq
        ProtoBuf.PType.RegisterType("alteria.SetActivityShipEquipExerciseTroopReq", typeof(alteria.SetActivityShipEquipExerciseTroopReq), () => { return new alteria.SetActivityShipEquipExerciseTroopReq(); });
        //alteria.SetActivityShipEquipExerciseTroopAck
        ProtoBuf.PType.RegisterType("alteria.SetActivityShipEquipExerciseTroopAck", typeof(alteria.SetActivityShipEquipExerciseTroopAck), () => { return new alteria.SetActivityShipEquipExerciseTroopAck(); });
        //alteria.CalcActivityShipEquipExerciseResultReq
        ProtoBuf.PType.RegisterType("alteria.CalcActivityShipEquipExerciseResultReq", typeof(alteria.CalcActivityShipEquipExerciseResultReq), () => { return new alteria.CalcActivityShipEquipExerciseResultReq(); });
        //alteria.CalcActivityShipEquipExerciseResultAck
        ProtoBuf.PType.RegisterType("alteria.CalcActivityShipEquipExerciseResultAck", typeof(alteria.CalcActivityShipEquipExerciseResultAck), () => { return new alteria.CalcActivityShipEquipExerciseResultAck(); });
        //alteria.ActivityPuzzleTaskFinishReq
        ProtoBuf.PType.RegisterType("alteria.ActivityPuzzleTaskFinishReq", typeof(alteria.ActivityPuzzleTaskFinishReq), () => { return new alteria.ActivityPuzzleTaskFinishReq(); });
        //alteria.ActivityPuzzleTaskFinishAck
        ProtoBuf.PType.RegisterType("alteria.ActivityPuzzleTaskFinishAck", typeof(alteria.ActivityPuzzleTaskFinishAck), () => { return new alteria.ActivityPuzzleTaskFinishAck(); });
        //alteria.M2GCalcActivityShipEquipExerciseResultReq
        ProtoBuf.PType.RegisterType("alteria.M2GCalcActivityShipEquipExerciseResultReq", typeof(alteria.M2GCalcActivityShipEquipExerciseResultReq), () => { return new alteria.M2GCalcActivityShipEquipExerciseResultReq(); });
        //alteria.M2GCalcActivityShipEquipExerciseResultAck
        ProtoBuf.PType.RegisterType("alteria.M2GCalcActivityShipEquipExerciseResultAck", typeof(alteria.M2GCalcActivityShipEquipExerciseResultAck), () => { return new alteria.M2GCalcActivityShipEquipExerciseResultAck(); });
        //alteria.ActivityWishReq
        ProtoBuf.PType.RegisterType("alteria.ActivityWishReq", typeof(alteria.ActivityWishReq), () => { return new alteria.ActivityWishReq(); });
        //alteria.ActivityWishAck
        ProtoBuf.PType.RegisterType("alteria.ActivityWishAck", typeof(alteria.ActivityWishAck), () => { return new alteria.ActivityWishAck(); });
        //alteria.UpdateSeaOfKingNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateSeaOfKingNtf", typeof(alteria.UpdateSeaOfKingNtf), () => { return new alteria.UpdateSeaOfKingNtf(); });
        //alteria.ChangeServerNameReq
        ProtoBuf.PType.RegisterType("alteria.ChangeServerNameReq", typeof(alteria.ChangeServerNameReq), () => { return new alteria.ChangeServerNameReq(); });
        //alteria.ChangeServerNameAck
        ProtoBuf.PType.RegisterType("alteria.ChangeServerNameAck", typeof(alteria.ChangeServerNameAck), () => { return new alteria.ChangeServerNameAck(); });
        //alteria.ReceiveActivityDailyFreeRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityDailyFreeRewardReq", typeof(alteria.ReceiveActivityDailyFreeRewardReq), () => { return new alteria.ReceiveActivityDailyFreeRewardReq(); });
        //alteria.ReceiveActivityDailyFreeRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityDailyFreeRewardAck", typeof(alteria.ReceiveActivityDailyFreeRewardAck), () => { return new alteria.ReceiveActivityDailyFreeRewardAck(); });
        //alteria.ReceiveActivityHeroUpRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityHeroUpRewardReq", typeof(alteria.ReceiveActivityHeroUpRewardReq), () => { return new alteria.ReceiveActivityHeroUpRewardReq(); });
        //alteria.ReceiveActivityHeroUpRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityHeroUpRewardAck", typeof(alteria.ReceiveActivityHeroUpRewardAck), () => { return new alteria.ReceiveActivityHeroUpRewardAck(); });
        //alteria.ActivityUnderpantsGuessReq
        ProtoBuf.PType.RegisterType("alteria.ActivityUnderpantsGuessReq", typeof(alteria.ActivityUnderpantsGuessReq), () => { return new alteria.ActivityUnderpantsGuessReq(); });
        //alteria.ActivityUnderpantsGuessAck
        ProtoBuf.PType.RegisterType("alteria.ActivityUnderpantsGuessAck", typeof(alteria.ActivityUnderpantsGuessAck), () => { return new alteria.ActivityUnderpantsGuessAck(); });
        //alteria.ActivityUnderpantsReceiveFinalRewardReq
        ProtoBuf.PType.RegisterType("alteria.ActivityUnderpantsReceiveFinalRewardReq", typeof(alteria.ActivityUnderpantsReceiveFinalRewardReq), () => { return new alteria.ActivityUnderpantsReceiveFinalRewardReq(); });
        //alteria.ActivityUnderpantsReceiveFinalRewardAck
        ProtoBuf.PType.RegisterType("alteria.ActivityUnderpantsReceiveFinalRewardAck", typeof(alteria.ActivityUnderpantsReceiveFinalRewardAck), () => { return new alteria.ActivityUnderpantsReceiveFinalRewardAck(); });
        //alteria.ActivityWishingPoolDrawReq
        ProtoBuf.PType.RegisterType("alteria.ActivityWishingPoolDrawReq", typeof(alteria.ActivityWishingPoolDrawReq), () => { return new alteria.ActivityWishingPoolDrawReq(); });
        //alteria.ActivityWishingPoolDrawAck
        ProtoBuf.PType.RegisterType("alteria.ActivityWishingPoolDrawAck", typeof(alteria.ActivityWishingPoolDrawAck), () => { return new alteria.ActivityWishingPoolDrawAck(); });
        //alteria.PullActivityWishingPoolWishQueueReq
        ProtoBuf.PType.RegisterType("alteria.PullActivityWishingPoolWishQueueReq", typeof(alteria.PullActivityWishingPoolWishQueueReq), () => { return new alteria.PullActivityWishingPoolWishQueueReq(); });
        //alteria.PullActivityWishingPoolWishQueueAck
        ProtoBuf.PType.RegisterType("alteria.PullActivityWishingPoolWishQueueAck", typeof(alteria.PullActivityWishingPoolWishQueueAck), () => { return new alteria.PullActivityWishingPoolWishQueueAck(); });
        //alteria.PullActivityWishingPoolDrawRecordsReq
        ProtoBuf.PType.RegisterType("alteria.PullActivityWishingPoolDrawRecordsReq", typeof(alteria.PullActivityWishingPoolDrawRecordsReq), () => { return new alteria.PullActivityWishingPoolDrawRecordsReq(); });
        //alteria.PullActivityWishingPoolDrawRecordsAck
        ProtoBuf.PType.RegisterType("alteria.PullActivityWishingPoolDrawRecordsAck", typeof(alteria.PullActivityWishingPoolDrawRecordsAck), () => { return new alteria.PullActivityWishingPoolDrawRecordsAck(); });
        //alteria.ActivityWishingPoolRewardReq
        ProtoBuf.PType.RegisterType("alteria.ActivityWishingPoolRewardReq", typeof(alteria.ActivityWishingPoolRewardReq), () => { return new alteria.ActivityWishingPoolRewardReq(); });
        //alteria.ActivityWishingPoolRewardAck
        ProtoBuf.PType.RegisterType("alteria.ActivityWishingPoolRewardAck", typeof(alteria.ActivityWishingPoolRewardAck), () => { return new alteria.ActivityWishingPoolRewardAck(); });
        //alteria.PullActivityWishingPoolRewardRecordsReq
        ProtoBuf.PType.RegisterType("alteria.PullActivityWishingPoolRewardRecordsReq", typeof(alteria.PullActivityWishingPoolRewardRecordsReq), () => { return new alteria.PullActivityWishingPoolRewardRecordsReq(); });
        //alteria.PullActivityWishingPoolRewardRecordsAck
        ProtoBuf.PType.RegisterType("alteria.PullActivityWishingPoolRewardRecordsAck", typeof(alteria.PullActivityWishingPoolRewardRecordsAck), () => { return new alteria.PullActivityWishingPoolRewardRecordsAck(); });
        //alteria.ReceiveWishingPoolCountRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveWishingPoolCountRewardReq", typeof(alteria.ReceiveWishingPoolCountRewardReq), () => { return new alteria.ReceiveWishingPoolCountRewardReq(); });
        //alteria.ReceiveWishingPoolCountRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveWishingPoolCountRewardAck", typeof(alteria.ReceiveWishingPoolCountRewardAck), () => { return new alteria.ReceiveWishingPoolCountRewardAck(); });
        //alteria.CreateActivityDwarfMonsterReq
        ProtoBuf.PType.RegisterType("alteria.CreateActivityDwarfMonsterReq", typeof(alteria.CreateActivityDwarfMonsterReq), () => { return new alteria.CreateActivityDwarfMonsterReq(); });
        //alteria.CreateActivityDwarfMonsterAck
        ProtoBuf.PType.RegisterType("alteria.CreateActivityDwarfMonsterAck", typeof(alteria.CreateActivityDwarfMonsterAck), () => { return new alteria.CreateActivityDwarfMonsterAck(); });
        //alteria.ReceiveActivityDwarfSpecialRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityDwarfSpecialRewardReq", typeof(alteria.ReceiveActivityDwarfSpecialRewardReq), () => { return new alteria.ReceiveActivityDwarfSpecialRewardReq(); });
        //alteria.ReceiveActivityDwarfSpecialRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityDwarfSpecialRewardAck", typeof(alteria.ReceiveActivityDwarfSpecialRewardAck), () => { return new alteria.ReceiveActivityDwarfSpecialRewardAck(); });
        //alteria.ReviveGuideRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReviveGuideRewardReq", typeof(alteria.ReviveGuideRewardReq), () => { return new alteria.ReviveGuideRewardReq(); });
        //alteria.ReviveGuideRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReviveGuideRewardAck", typeof(alteria.ReviveGuideRewardAck), () => { return new alteria.ReviveGuideRewardAck(); });
        //alteria.UpdateActivityScoreGuildInternalNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityScoreGuildInternalNtf", typeof(alteria.UpdateActivityScoreGuildInternalNtf), () => { return new alteria.UpdateActivityScoreGuildInternalNtf(); });
        //alteria.ActivityHeroChampionRoadSelectOptionReq
        ProtoBuf.PType.RegisterType("alteria.ActivityHeroChampionRoadSelectOptionReq", typeof(alteria.ActivityHeroChampionRoadSelectOptionReq), () => { return new alteria.ActivityHeroChampionRoadSelectOptionReq(); });
        //alteria.ActivityHeroChampionRoadSelectOptionAck
        ProtoBuf.PType.RegisterType("alteria.ActivityHeroChampionRoadSelectOptionAck", typeof(alteria.ActivityHeroChampionRoadSelectOptionAck), () => { return new alteria.ActivityHeroChampionRoadSelectOptionAck(); });
        //alteria.UpdateActivityHeroChampionRoadInfoNtf
        ProtoBuf.PType.RegisterType("alteria.UpdateActivityHeroChampionRoadInfoNtf", typeof(alteria.UpdateActivityHeroChampionRoadInfoNtf), () => { return new alteria.UpdateActivityHeroChampionRoadInfoNtf(); });
        //alteria.ReceiveActivityHeroChampionRoadChanceRewardReq
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityHeroChampionRoadChanceRewardReq", typeof(alteria.ReceiveActivityHeroChampionRoadChanceRewardReq), () => { return new alteria.ReceiveActivityHeroChampionRoadChanceRewardReq(); });
        //alteria.ReceiveActivityHeroChampionRoadChanceRewardAck
        ProtoBuf.PType.RegisterType("alteria.ReceiveActivityHeroChampionRoadChanceRewardAck", typeof(alteria.ReceiveActivityHeroChampionRoadChanceRewardAck), () => { return new alteria.ReceiveActivityHeroChampionRoadChanceRewardAck(); });
        //alteria.ActivityVisitPackReceiveDailyRewardReq
        ProtoBuf.PType.RegisterType("alteria.ActivityVisitPackReceiveDailyRewardReq", typeof(alteria.ActivityVisitPackReceiveDailyRewardReq), () => { return new alteria.ActivityVisitPackReceiveDailyRewardReq(); });
        //alteria.ActivityVisitPackReceiveDailyRewardAck
        ProtoBuf.PType.RegisterType("alteria.ActivityVisitPackReceiveDailyRewardAck", typeof(alteria.ActivityVisitPackReceiveDailyRewardAck), () => { return new alteria.ActivityVisitPackReceiveDailyRewardAck(); });
        //alteria.ActivityVisitPackReceiveDailyNtf
        ProtoBuf.PType.RegisterType("alteria.ActivityVisitPackReceiveDailyNtf", typeof(alteria.ActivityVisitPackReceiveDailyNtf), () => { return new alteria.ActivityVisitPackReceiveDailyNtf(); });
        //alteria.CreateActivityHeroVerifyMonsterReq
        ProtoBuf.PType.RegisterType("alteria.CreateActivityHeroVerifyMonsterReq", typeof(alteria.CreateActivityHeroVerifyMonsterReq), () => { return new alteria.CreateActivityHeroVerifyMonsterReq(); });
        //alteria.CreateActivityHeroVerifyMonsterAck
        ProtoBuf.PType.RegisterType("alteria.CreateActivityHeroVerifyMonsterAck", typeof(alteria.CreateActivityHeroVerifyMonsterAck), () => { return new alteria.CreateActivityHeroVerifyMonsterAck(); });
    }
}
