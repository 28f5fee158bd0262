using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
#if !UNITY_5_3_OR_NEWER || NETFX_CORE
using StringWriter = System.IO.StringWriter;
#else
using StringWriter = System.IO.StringWriter;
#endif

public class ILRuntime_vip 
{
    
[UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void ILRuntime_Initialize()
    {
        Initialize();
    }

    public static void Initialize()
    {
    }
}
