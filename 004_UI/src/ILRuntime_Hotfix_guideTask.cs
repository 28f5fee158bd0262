/*
 * Registers the guide chapter reward and guide task progress messages with PType by qualified
 * name, type and factory after the first scene loads.
 */
using UnityEngine;
using ProtoBuf;
using alteria;
using GARBEZO.Google.Protobuf;

public class ILRuntime_Hotfix_guideTask
{
[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)] private static  void ILRuntime_Initialize(){
		Initialize();
	}
	public static void Initialize()
	{
					PType.RegisterType("alteria.ReceiveGuideChapterRewardReq", typeof(ReceiveGuideChapterRewardReq), () => { return new ReceiveGuideChapterRewardReq();});
			PType.RegisterType("alteria.ReceiveGuideChapterRewardAck", typeof(ReceiveGuideChapterRewardAck), () => { return new ReceiveGuideChapterRewardAck();});
			// Both Update…Ntf entries are standalone; only ReceiveGuideChapterReward has a Req and
			// Ack pair.
			PType.RegisterType("alteria.UpdateGuideTaskCurChapterNtf", typeof(UpdateGuideTaskCurChapterNtf), () => { return new UpdateGuideTaskCurChapterNtf();});
			PType.RegisterType("alteria.UpdateGuideTaskProgressNtf", typeof(UpdateGuideTaskProgressNtf), () => { return new UpdateGuideTaskProgressNtf();});
			}

}
