/*
 * Fills PType's registry with the hero messages at startup and keeps no state of its own in the
 * class. Unity calls the private hook once the first scene has loaded, and the hook forwards to
 * the public Initialize. Initialize then makes one RegisterType call per message, each carrying a
 * name, a Type and a factory delegate. Because Initialize is public, other code can also run the
 * same registrations at a different point, for example before that hook fires.
 */
using ProtoBuf;
/// <summary>
/// Registers every hero-related protocol message with PType so incoming data named by its full
/// "alteria." name can be turned into the matching object; a type missing here cannot be built from
/// that name.
/// </summary>
public class ILRuntime_Hotfix_hero
{
    /// <summary>
    /// The attribute makes Unity call this parameterless static method by itself after the first
    /// scene has loaded, so nothing in the project has to reference it. Code that runs earlier in
    /// startup cannot yet rely on these names unless it calls Initialize itself.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize()
    {
        // This is only a forwarder: all the registration work is in Initialize, and that method
        // can also be reached by hand.
        Initialize();
    }
    
    /// <summary>
    /// Each entry pairs a name string with a type and a factory delegate; the string must match the
    /// type's full "alteria." name exactly, including case, or lookups by name will miss it.
    /// </summary>
    public static void Initialize()
    {
        // Each line names the message three times: in the string, in typeof and in the new
        // expression. All three must agree, or a lookup by name would report one type while the
        // factory builds another. The delegate calls the parameterless constructor directly, so
        // each call of it returns a new instance.
        PType.RegisterType("alteria.AddHeroNtf", typeof(alteria.AddHeroNtf), delegate () { return new alteria.AddHeroNtf(); });
        // Req and Ack are separate types with separate names, so registering GainHeroReq does
        // nothing for GainHeroAck, and every pair needs both lines, as here.
        PType.RegisterType("alteria.GainHeroReq", typeof(alteria.GainHeroReq), delegate () { return new alteria.GainHeroReq(); });
        PType.RegisterType("alteria.GainHeroAck", typeof(alteria.GainHeroAck), delegate () { return new alteria.GainHeroAck(); });
        // The calls share no values and read nothing from one another, so as far as this method
        // goes an entry can be added, moved or removed without touching the rest.
        PType.RegisterType("alteria.HeroLevelUpReq", typeof(alteria.HeroLevelUpReq), delegate () { return new alteria.HeroLevelUpReq(); });
        PType.RegisterType("alteria.HeroLevelUpAck", typeof(alteria.HeroLevelUpAck), delegate () { return new alteria.HeroLevelUpAck(); });
        PType.RegisterType("alteria.HeroBreakReq", typeof(alteria.HeroBreakReq), delegate () { return new alteria.HeroBreakReq(); });
        PType.RegisterType("alteria.HeroBreakAck", typeof(alteria.HeroBreakAck), delegate () { return new alteria.HeroBreakAck(); });
        PType.RegisterType("alteria.HeroGiftGiveItemReq", typeof(alteria.HeroGiftGiveItemReq), delegate () { return new alteria.HeroGiftGiveItemReq(); });
        PType.RegisterType("alteria.HeroGiftGiveItemAck", typeof(alteria.HeroGiftGiveItemAck), delegate () { return new alteria.HeroGiftGiveItemAck(); });
        // Names that share a stem are still separate keys: "alteria.HeroFavorLevelRewardReq" here
        // and "alteria.HeroTotalFavorLevelRewardReq" below are two entries, and a lookup for one
        // never yields the other.
        PType.RegisterType("alteria.HeroFavorLevelRewardReq", typeof(alteria.HeroFavorLevelRewardReq), delegate () { return new alteria.HeroFavorLevelRewardReq(); });
        PType.RegisterType("alteria.HeroFavorLevelRewardAck", typeof(alteria.HeroFavorLevelRewardAck), delegate () { return new alteria.HeroFavorLevelRewardAck(); });
        PType.RegisterType("alteria.HeroStoryRewardReq", typeof(alteria.HeroStoryRewardReq), delegate () { return new alteria.HeroStoryRewardReq(); });
        PType.RegisterType("alteria.HeroStoryRewardAck", typeof(alteria.HeroStoryRewardAck), delegate () { return new alteria.HeroStoryRewardAck(); });
        PType.RegisterType("alteria.HeroTotalFavorLevelRewardReq", typeof(alteria.HeroTotalFavorLevelRewardReq), delegate () { return new alteria.HeroTotalFavorLevelRewardReq(); });
        PType.RegisterType("alteria.HeroTotalFavorLevelRewardAck", typeof(alteria.HeroTotalFavorLevelRewardAck), delegate () { return new alteria.HeroTotalFavorLevelRewardAck(); });
        PType.RegisterType("alteria.HeroFusionReq", typeof(alteria.HeroFusionReq), delegate () { return new alteria.HeroFusionReq(); });
        PType.RegisterType("alteria.HeroFusionAck", typeof(alteria.HeroFusionAck), delegate () { return new alteria.HeroFusionAck(); });
        PType.RegisterType("alteria.HeroStarUpReq", typeof(alteria.HeroStarUpReq), delegate () { return new alteria.HeroStarUpReq(); });
        PType.RegisterType("alteria.HeroStarUpAck", typeof(alteria.HeroStarUpAck), delegate () { return new alteria.HeroStarUpAck(); });
        PType.RegisterType("alteria.HeroPieceExchangeReq", typeof(alteria.HeroPieceExchangeReq), delegate () { return new alteria.HeroPieceExchangeReq(); });
        PType.RegisterType("alteria.HeroPieceExchangeAck", typeof(alteria.HeroPieceExchangeAck), delegate () { return new alteria.HeroPieceExchangeAck(); });
        PType.RegisterType("alteria.HeroSkillLevelUpReq", typeof(alteria.HeroSkillLevelUpReq), delegate () { return new alteria.HeroSkillLevelUpReq(); });
        PType.RegisterType("alteria.HeroSkillLevelUpAck", typeof(alteria.HeroSkillLevelUpAck), delegate () { return new alteria.HeroSkillLevelUpAck(); });
        // UseSweetheartSkill and UseSpecialSkill are two pairs of distinct types, and each is
        // registered on its own line.
        PType.RegisterType("alteria.UseSweetheartSkillReq", typeof(alteria.UseSweetheartSkillReq), delegate () { return new alteria.UseSweetheartSkillReq(); });
        PType.RegisterType("alteria.UseSweetheartSkillAck", typeof(alteria.UseSweetheartSkillAck), delegate () { return new alteria.UseSweetheartSkillAck(); });
        PType.RegisterType("alteria.UseSpecialSkillReq", typeof(alteria.UseSpecialSkillReq), delegate () { return new alteria.UseSpecialSkillReq(); });
        PType.RegisterType("alteria.UseSpecialSkillAck", typeof(alteria.UseSpecialSkillAck), delegate () { return new alteria.UseSpecialSkillAck(); });
        // This Ntf entry has no Req or Ack partner in the list, so this single line is its only
        // registration here.
        PType.RegisterType("alteria.UpdateMapHeroDataNtf", typeof(alteria.UpdateMapHeroDataNtf), delegate () { return new alteria.UpdateMapHeroDataNtf(); });
        // CommonLevelUp has no "Hero" in its name, yet it is registered in this set and not in the
        // equip, sticker or server-list sets, so it is known only after this Initialize has run.
        PType.RegisterType("alteria.CommonLevelUpReq", typeof(alteria.CommonLevelUpReq), delegate () { return new alteria.CommonLevelUpReq(); });
        PType.RegisterType("alteria.CommonLevelUpAck", typeof(alteria.CommonLevelUpAck), delegate () { return new alteria.CommonLevelUpAck(); });
        PType.RegisterType("alteria.HeroChangeDressReq", typeof(alteria.HeroChangeDressReq), delegate () { return new alteria.HeroChangeDressReq(); });
        PType.RegisterType("alteria.HeroChangeDressAck", typeof(alteria.HeroChangeDressAck), delegate () { return new alteria.HeroChangeDressAck(); });
        PType.RegisterType("alteria.UnlockHeroSkinNtf", typeof(alteria.UnlockHeroSkinNtf), delegate () { return new alteria.UnlockHeroSkinNtf(); });
        PType.RegisterType("alteria.UpdateHeroUsedSkinNtf", typeof(alteria.UpdateHeroUsedSkinNtf), delegate () { return new alteria.UpdateHeroUsedSkinNtf(); });
        PType.RegisterType("alteria.UpdateMapTroopSkillCdNtf", typeof(alteria.UpdateMapTroopSkillCdNtf), delegate () { return new alteria.UpdateMapTroopSkillCdNtf(); });
        PType.RegisterType("alteria.ClearSkillTriggerInfosNtf", typeof(alteria.ClearSkillTriggerInfosNtf), delegate () { return new alteria.ClearSkillTriggerInfosNtf(); });
        PType.RegisterType("alteria.UpdateHeroInjureInfoNtf", typeof(alteria.UpdateHeroInjureInfoNtf), delegate () { return new alteria.UpdateHeroInjureInfoNtf(); });
        PType.RegisterType("alteria.RandomChooseHeroHurtsReq", typeof(alteria.RandomChooseHeroHurtsReq), delegate () { return new alteria.RandomChooseHeroHurtsReq(); });
        PType.RegisterType("alteria.RandomChooseHeroHurtsAck", typeof(alteria.RandomChooseHeroHurtsAck), delegate () { return new alteria.RandomChooseHeroHurtsAck(); });
        // The Server-prefixed pair is made of separate types from RandomChooseHeroHurtsReq and Ack
        // above, so these four names need four lines, and dropping either pair would leave its two
        // names unregistered.
        PType.RegisterType("alteria.ServerRandomChooseHeroHurtsReq", typeof(alteria.ServerRandomChooseHeroHurtsReq), delegate () { return new alteria.ServerRandomChooseHeroHurtsReq(); });
        PType.RegisterType("alteria.ServerRandomChooseHeroHurtsAck", typeof(alteria.ServerRandomChooseHeroHurtsAck), delegate () { return new alteria.ServerRandomChooseHeroHurtsAck(); });
        PType.RegisterType("alteria.ConfirmChooseHeroHurtReq", typeof(alteria.ConfirmChooseHeroHurtReq), delegate () { return new alteria.ConfirmChooseHeroHurtReq(); });
        PType.RegisterType("alteria.ConfirmChooseHeroHurtAck", typeof(alteria.ConfirmChooseHeroHurtAck), delegate () { return new alteria.ConfirmChooseHeroHurtAck(); });
        // The pattern is the same as in the random-choose group: ConfirmChooseHeroHurt and
        // ServerConfirmChooseHeroHurt are four types with four entries.
        PType.RegisterType("alteria.ServerConfirmChooseHeroHurtReq", typeof(alteria.ServerConfirmChooseHeroHurtReq), delegate () { return new alteria.ServerConfirmChooseHeroHurtReq(); });
        PType.RegisterType("alteria.ServerConfirmChooseHeroHurtAck", typeof(alteria.ServerConfirmChooseHeroHurtAck), delegate () { return new alteria.ServerConfirmChooseHeroHurtAck(); });
        PType.RegisterType("alteria.ServerPlayerBeCastedSkillReq", typeof(alteria.ServerPlayerBeCastedSkillReq), delegate () { return new alteria.ServerPlayerBeCastedSkillReq(); });
        PType.RegisterType("alteria.ServerPlayerBeCastedSkillAck", typeof(alteria.ServerPlayerBeCastedSkillAck), delegate () { return new alteria.ServerPlayerBeCastedSkillAck(); });
        // This reward pair, the Ntf after it and the Receive pair that follows are five
        // independent entries, even though their names overlap.
        PType.RegisterType("alteria.GetAddSkillTradeResRewardReq", typeof(alteria.GetAddSkillTradeResRewardReq), delegate () { return new alteria.GetAddSkillTradeResRewardReq(); });
        PType.RegisterType("alteria.GetAddSkillTradeResRewardAck", typeof(alteria.GetAddSkillTradeResRewardAck), delegate () { return new alteria.GetAddSkillTradeResRewardAck(); });
        PType.RegisterType("alteria.UpdateAddSkillTradeResNumsNtf", typeof(alteria.UpdateAddSkillTradeResNumsNtf), delegate () { return new alteria.UpdateAddSkillTradeResNumsNtf(); });
        PType.RegisterType("alteria.ReceiveAddSkillTradeRewardReq", typeof(alteria.ReceiveAddSkillTradeRewardReq), delegate () { return new alteria.ReceiveAddSkillTradeRewardReq(); });
        PType.RegisterType("alteria.ReceiveAddSkillTradeRewardAck", typeof(alteria.ReceiveAddSkillTradeRewardAck), delegate () { return new alteria.ReceiveAddSkillTradeRewardAck(); });
        PType.RegisterType("alteria.SetSkillAutoUseReq", typeof(alteria.SetSkillAutoUseReq), delegate () { return new alteria.SetSkillAutoUseReq(); });
        PType.RegisterType("alteria.SetSkillAutoUseAck", typeof(alteria.SetSkillAutoUseAck), delegate () { return new alteria.SetSkillAutoUseAck(); });
        PType.RegisterType("alteria.UpdateHeroBuildingLevelNtf", typeof(alteria.UpdateHeroBuildingLevelNtf), delegate () { return new alteria.UpdateHeroBuildingLevelNtf(); });
        PType.RegisterType("alteria.StartHeroTalentTrailReq", typeof(alteria.StartHeroTalentTrailReq), delegate () { return new alteria.StartHeroTalentTrailReq(); });
        PType.RegisterType("alteria.StartHeroTalentTrailAck", typeof(alteria.StartHeroTalentTrailAck), delegate () { return new alteria.StartHeroTalentTrailAck(); });
        // "ID" is written in upper case in both the string and the type, so a lookup for
        // "alteria.UpdateHeroTalentTrailIdNtf" would miss this entry.
        PType.RegisterType("alteria.UpdateHeroTalentTrailIDNtf", typeof(alteria.UpdateHeroTalentTrailIDNtf), delegate () { return new alteria.UpdateHeroTalentTrailIDNtf(); });
        // This is the last entry. A new hero message is added as one more line of the same shape
        // and becomes known only once Initialize has run.
        PType.RegisterType("alteria.FinishHeroTalentTrailNtf", typeof(alteria.FinishHeroTalentTrailNtf), delegate () { return new alteria.FinishHeroTalentTrailNtf(); });

    }
}
