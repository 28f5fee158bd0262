/*
 * Registers the guide, guide task, guide reward, dialogue, customer and round guide messages with
 * PType. Each entry pairs a package-qualified name with its Type and a new-instance factory.
 * Unity's AfterSceneLoad hook calls ILRuntime_Initialize, which only forwards to the public
 * Initialize.
 */
using UnityEngine;
using ProtoBuf;
using alteria;
using GARBEZO.Google.Protobuf;

public class ILRuntime_Hotfix_guide
{
/// <summary>
/// Runs once per launch after the first scene's Awake calls; code that needs these names earlier
/// must call Initialize itself.
/// </summary>
[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)] private static  void ILRuntime_Initialize(){
		Initialize();
	}
	public static void Initialize()
	{
					// GuideNtf has no Req or Ack of the same name; FinishGuide follows as a pair.
					PType.RegisterType("alteria.GuideNtf", typeof(GuideNtf), () => { return new GuideNtf();});
			PType.RegisterType("alteria.FinishGuideReq", typeof(FinishGuideReq), () => { return new FinishGuideReq();});
			PType.RegisterType("alteria.FinishGuideAck", typeof(FinishGuideAck), () => { return new FinishGuideAck();});
			// TriggerGuideTask registers a Req, an Ack and an Ntf, while FinishGuideTask below
			// registers only an Ntf.
			PType.RegisterType("alteria.TriggerGuideTaskReq", typeof(TriggerGuideTaskReq), () => { return new TriggerGuideTaskReq();});
			PType.RegisterType("alteria.TriggerGuideTaskAck", typeof(TriggerGuideTaskAck), () => { return new TriggerGuideTaskAck();});
			PType.RegisterType("alteria.TriggerGuideTaskNtf", typeof(TriggerGuideTaskNtf), () => { return new TriggerGuideTaskNtf();});
			PType.RegisterType("alteria.FinishGuideTaskNtf", typeof(FinishGuideTaskNtf), () => { return new FinishGuideTaskNtf();});
			PType.RegisterType("alteria.TriggerGuideRewardReq", typeof(TriggerGuideRewardReq), () => { return new TriggerGuideRewardReq();});
			PType.RegisterType("alteria.TriggerGuideRewardAck", typeof(TriggerGuideRewardAck), () => { return new TriggerGuideRewardAck();});
			PType.RegisterType("alteria.FinishGuideDialogueReq", typeof(FinishGuideDialogueReq), () => { return new FinishGuideDialogueReq();});
			PType.RegisterType("alteria.FinishGuideDialogueAck", typeof(FinishGuideDialogueAck), () => { return new FinishGuideDialogueAck();});
			// The customer messages are registered in this guide list, so this class must run
			// before they can be looked up.
			PType.RegisterType("alteria.CreateCustomerReq", typeof(CreateCustomerReq), () => { return new CreateCustomerReq();});
			PType.RegisterType("alteria.CreateCustomerAck", typeof(CreateCustomerAck), () => { return new CreateCustomerAck();});
			PType.RegisterType("alteria.OpenRefreshCustomerReq", typeof(OpenRefreshCustomerReq), () => { return new OpenRefreshCustomerReq();});
			PType.RegisterType("alteria.OpenRefreshCustomerAck", typeof(OpenRefreshCustomerAck), () => { return new OpenRefreshCustomerAck();});
			PType.RegisterType("alteria.TriggerRoundGuideReq", typeof(TriggerRoundGuideReq), () => { return new TriggerRoundGuideReq();});
			PType.RegisterType("alteria.TriggerRoundGuideAck", typeof(TriggerRoundGuideAck), () => { return new TriggerRoundGuideAck();});
			// SkipAllGuideNtf is standalone and is the last entry.
			PType.RegisterType("alteria.SkipAllGuideNtf", typeof(SkipAllGuideNtf), () => { return new SkipAllGuideNtf();});
			}

}
