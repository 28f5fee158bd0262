// Stand-in for Unity's UnityEngine.RuntimeInitializeLoadType (the engine is the host and is not rebuilt here).
namespace UnityEngine
{
    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad = 0, BeforeSceneLoad = 1, AfterAssembliesLoaded = 2, BeforeSplashScreen = 3, SubsystemRegistration = 4
    }
}
