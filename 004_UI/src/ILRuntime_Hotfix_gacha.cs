/*
 * Registers the GachaReq and GachaAck messages with PType by qualified name, type and factory;
 * Unity runs it after the first scene loads.
 */
using UnityEngine;
using ProtoBuf;
using alteria;
using GARBEZO.Google.Protobuf;

public class ILRuntime_Hotfix_gacha
{
[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)] private static  void ILRuntime_Initialize(){
		Initialize();
	}
	public static void Initialize()
	{
					PType.RegisterType("alteria.GachaReq", typeof(GachaReq), () => { return new GachaReq();});
			PType.RegisterType("alteria.GachaAck", typeof(GachaAck), () => { return new GachaAck();});
			}

}
