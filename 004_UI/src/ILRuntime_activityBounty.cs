/*
 * Registers two message types with ProtoBuf.PType, each with a factory lambda, through the
 * ILRuntime_Initialize wrapper that Unity calls after the first scene loads.
 */
using GARBEZO.Google.Protobuf;
public class ILRuntime_activityBounty
{
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.AfterSceneLoad)]
    static void ILRuntime_Initialize() { Initialize(); }

    public static void Initialize()
    {
        ProtoBuf.PType.RegisterType("alteria.ActivityBountyData", typeof(alteria.ActivityBountyData), () =>
        {
            return new alteria.ActivityBountyData();
        });
        ProtoBuf.PType.RegisterType("alteria.ActivityBountyTaskData", typeof(alteria.ActivityBountyTaskData), () =>
        {
            return new alteria.ActivityBountyTaskData();
        });
    }
}
