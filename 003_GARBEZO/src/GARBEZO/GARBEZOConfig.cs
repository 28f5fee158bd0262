namespace GARBEZO
{
    /// <summary>
    /// Project paths of the game's configuration assets.
    /// </summary>
    public static class GARBEZOConfig
    {
        public static class GameConfig
        {
            /// <summary>
            /// Where ShaderVariantMgr reads its warm-up groups (the settings-asset folder that
            /// ScriptableObjectSingleton uses).
            /// </summary>
            public const string ShaderVariantWarmUpConfig = "Assets/Res/Config/ShaderVariantWarmUpConfig.asset";
        }
    }
}
