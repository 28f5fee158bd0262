/*
 * Registers the five title message types with PType, pairing each full name with its Type and a
 * factory that creates a new instance; Unity runs it after the first scene loads through the
 * private hook.
 */
using UnityEngine;
using alteria;
using ProtoBuf;
using UnityEngine.SceneManagement;
using System.Runtime.CompilerServices;

public class ILRuntime_Hotfix_title
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize() { Initialize(); }
    public static void Initialize()
    {
        // The name string, the typeof and the new expression in one call must all name the same
        // type.
        PType.RegisterType("alteria.UnlockTitleNtf", typeof(alteria.UnlockTitleNtf), () => { return new alteria.UnlockTitleNtf(); });
        PType.RegisterType("alteria.TakeOnTitleReq", typeof(alteria.TakeOnTitleReq), () => { return new alteria.TakeOnTitleReq(); });
        PType.RegisterType("alteria.TakeOnTitleAck", typeof(alteria.TakeOnTitleAck), () => { return new alteria.TakeOnTitleAck(); });
        PType.RegisterType("alteria.TakeOffTitleReq", typeof(alteria.TakeOffTitleReq), () => { return new alteria.TakeOffTitleReq(); });
        PType.RegisterType("alteria.TakeOffTitleAck", typeof(alteria.TakeOffTitleAck), () => { return new alteria.TakeOffTitleAck(); });
    }
}
