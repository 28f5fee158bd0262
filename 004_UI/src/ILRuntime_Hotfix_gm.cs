/*
 * Registers the single RemoteGmCmdNtf message with PType by qualified name, type and factory after
 * the first scene loads.
 */
using UnityEngine;
using ProtoBuf;
using alteria;
using GARBEZO.Google.Protobuf;

public class ILRuntime_Hotfix_gm
{
[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)] private static  void ILRuntime_Initialize(){
		Initialize();
	}
	public static void Initialize()
	{
					PType.RegisterType("alteria.RemoteGmCmdNtf", typeof(RemoteGmCmdNtf), () => { return new RemoteGmCmdNtf();});
			}

}
