/*
 * Registers the gift, pack, growth fund, currency and donation messages with PType. Each entry
 * pairs a package-qualified name with its Type and a factory lambda that creates a new instance on
 * every call. Unity's AfterSceneLoad hook calls ILRuntime_Initialize once at startup, and it
 * forwards to the public Initialize. Because Initialize is public, earlier startup code can also
 * register these names directly.
 */
using UnityEngine;
using ProtoBuf;
using alteria;
using GARBEZO.Google.Protobuf;

public class ILRuntime_Hotfix_gift
{
/// <summary>
/// Runs once per launch, after the first scene has loaded and its Awake calls have finished. It
/// holds no logic beyond the forward, so registration changes belong in Initialize.
/// </summary>
[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)] private static  void ILRuntime_Initialize(){
		Initialize();
	}
	/// <summary>
	/// Each line stands alone: adding a message means one more RegisterType call with the same
	/// class named in the string, typeof and lambda.
	/// </summary>
	public static void Initialize()
	{
					PType.RegisterType("alteria.NewGiftInfoNtf", typeof(NewGiftInfoNtf), () => { return new NewGiftInfoNtf();});
			PType.RegisterType("alteria.RemoveGiftInfosNtf", typeof(RemoveGiftInfosNtf), () => { return new RemoveGiftInfosNtf();});
			// BuyGift has a Req and Ack pair, followed by BuyGiftSuccessNtf; the two gift-info Ntf
			// messages above have no Req or Ack.
			PType.RegisterType("alteria.BuyGiftReq", typeof(BuyGiftReq), () => { return new BuyGiftReq();});
			PType.RegisterType("alteria.BuyGiftAck", typeof(BuyGiftAck), () => { return new BuyGiftAck();});
			PType.RegisterType("alteria.BuyGiftSuccessNtf", typeof(BuyGiftSuccessNtf), () => { return new BuyGiftSuccessNtf();});
			PType.RegisterType("alteria.ReceiveSpecialGiftRewardReq", typeof(ReceiveSpecialGiftRewardReq), () => { return new ReceiveSpecialGiftRewardReq();});
			PType.RegisterType("alteria.ReceiveSpecialGiftRewardAck", typeof(ReceiveSpecialGiftRewardAck), () => { return new ReceiveSpecialGiftRewardAck();});
			// The single-item and ReceiveAll reward operations register separately, so each needs
			// its own pair of lines.
			PType.RegisterType("alteria.ReceiveAllSpecialGiftRewardReq", typeof(ReceiveAllSpecialGiftRewardReq), () => { return new ReceiveAllSpecialGiftRewardReq();});
			PType.RegisterType("alteria.ReceiveAllSpecialGiftRewardAck", typeof(ReceiveAllSpecialGiftRewardAck), () => { return new ReceiveAllSpecialGiftRewardAck();});
			PType.RegisterType("alteria.ReceiveDailyGiftRewardReq", typeof(ReceiveDailyGiftRewardReq), () => { return new ReceiveDailyGiftRewardReq();});
			PType.RegisterType("alteria.ReceiveDailyGiftRewardAck", typeof(ReceiveDailyGiftRewardAck), () => { return new ReceiveDailyGiftRewardAck();});
			// InnerCurrencyChangeNtf and TotalPayMoneyChangeNtf stand alone without Req or Ack
			// entries.
			PType.RegisterType("alteria.InnerCurrencyChangeNtf", typeof(InnerCurrencyChangeNtf), () => { return new InnerCurrencyChangeNtf();});
			PType.RegisterType("alteria.TotalPayMoneyChangeNtf", typeof(TotalPayMoneyChangeNtf), () => { return new TotalPayMoneyChangeNtf();});
			PType.RegisterType("alteria.ChangeDailyPackHeroReq", typeof(ChangeDailyPackHeroReq), () => { return new ChangeDailyPackHeroReq();});
			PType.RegisterType("alteria.ChangeDailyPackHeroAck", typeof(ChangeDailyPackHeroAck), () => { return new ChangeDailyPackHeroAck();});
			// The growth fund names keep the spelling "Found" exactly; a lookup with any other
			// spelling will not match these keys.
			PType.RegisterType("alteria.ReceiveFreeGrowthFoundRewardReq", typeof(ReceiveFreeGrowthFoundRewardReq), () => { return new ReceiveFreeGrowthFoundRewardReq();});
			PType.RegisterType("alteria.ReceiveFreeGrowthFoundRewardAck", typeof(ReceiveFreeGrowthFoundRewardAck), () => { return new ReceiveFreeGrowthFoundRewardAck();});
			PType.RegisterType("alteria.ReceiveAllGrowthFoundRewardReq", typeof(ReceiveAllGrowthFoundRewardReq), () => { return new ReceiveAllGrowthFoundRewardReq();});
			PType.RegisterType("alteria.ReceiveAllGrowthFoundRewardAck", typeof(ReceiveAllGrowthFoundRewardAck), () => { return new ReceiveAllGrowthFoundRewardAck();});
			PType.RegisterType("alteria.CreatePackRallyNtf", typeof(CreatePackRallyNtf), () => { return new CreatePackRallyNtf();});
			// The Update…Ntf entries from here to UpdateShipGiftNtf are standalone messages; none
			// has a Req or Ack registered in this method.
			PType.RegisterType("alteria.UpdateArkGiftDataNtf", typeof(UpdateArkGiftDataNtf), () => { return new UpdateArkGiftDataNtf();});
			PType.RegisterType("alteria.UpdateOfflineGiftDataNtf", typeof(UpdateOfflineGiftDataNtf), () => { return new UpdateOfflineGiftDataNtf();});
			PType.RegisterType("alteria.UpdateArkGiftTemplateDataNtf", typeof(UpdateArkGiftTemplateDataNtf), () => { return new UpdateArkGiftTemplateDataNtf();});
			PType.RegisterType("alteria.UpdateStallGiftNtf", typeof(UpdateStallGiftNtf), () => { return new UpdateStallGiftNtf();});
			PType.RegisterType("alteria.UpdateWeekGiftNtf", typeof(UpdateWeekGiftNtf), () => { return new UpdateWeekGiftNtf();});
			PType.RegisterType("alteria.UpdateShipGiftNtf", typeof(UpdateShipGiftNtf), () => { return new UpdateShipGiftNtf();});
			PType.RegisterType("alteria.ReceiveRecommendGiftFreeRewardReq", typeof(ReceiveRecommendGiftFreeRewardReq), () => { return new ReceiveRecommendGiftFreeRewardReq();});
			PType.RegisterType("alteria.ReceiveRecommendGiftFreeRewardAck", typeof(ReceiveRecommendGiftFreeRewardAck), () => { return new ReceiveRecommendGiftFreeRewardAck();});
			PType.RegisterType("alteria.UpdateGiftTaskProgressNtf", typeof(UpdateGiftTaskProgressNtf), () => { return new UpdateGiftTaskProgressNtf();});
			PType.RegisterType("alteria.ReceiveTaskGiftRewardReq", typeof(ReceiveTaskGiftRewardReq), () => { return new ReceiveTaskGiftRewardReq();});
			PType.RegisterType("alteria.ReceiveTaskGiftRewardAck", typeof(ReceiveTaskGiftRewardAck), () => { return new ReceiveTaskGiftRewardAck();});
			// The two donate Ntf messages come before the PlayerDonateGift Req and Ack pair that
			// ends the list.
			PType.RegisterType("alteria.UpdateDonateGiftCountNtf", typeof(UpdateDonateGiftCountNtf), () => { return new UpdateDonateGiftCountNtf();});
			PType.RegisterType("alteria.UpdateBeDonateGiftNtf", typeof(UpdateBeDonateGiftNtf), () => { return new UpdateBeDonateGiftNtf();});
			PType.RegisterType("alteria.PlayerDonateGiftReq", typeof(PlayerDonateGiftReq), () => { return new PlayerDonateGiftReq();});
			PType.RegisterType("alteria.PlayerDonateGiftAck", typeof(PlayerDonateGiftAck), () => { return new PlayerDonateGiftAck();});
			}

}
