/*
 * Registers the one resource batch notification type with ProtoBuf.PType at startup, pairing its
 * qualified name with a factory that builds empty instances.
 */
using UnityEngine;

public class ILRuntime_Hotfix_res
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ResBatchUpdatedNtf", typeof(alteria.ResBatchUpdatedNtf), () => { return new alteria.ResBatchUpdatedNtf(); });
    }

}
