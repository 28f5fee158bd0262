// Stand-in host API of the Unity player (the engine is the host and is not rebuilt here): the phases of one frame.
namespace UnityEngine.StandIn
{
    // The phases of one frame, in order; UniTask's PlayerLoopTiming values map onto these.
    public enum FramePhase { Initialization, EarlyUpdate, FixedUpdate, PreUpdate, Update, PreLateUpdate, PostLateUpdate, TimeUpdate }
}
