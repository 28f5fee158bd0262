// Stand-in for Unity's UnityEngine.NetworkReachability (the engine is the host and is not rebuilt here).
namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
}
