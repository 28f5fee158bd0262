/*
 * Scene name strings for home, fishing, town and the first-time showcase scene.
 */
namespace GameState
{
    public static class UnitySceneNames
    {
        public const string HOME = "Home"; //除各种house和boat之外的其他场景
        public const string FISHING = "Fish";
        public const string TOWN = "City";
        public const string FIRST_TIME_SHOWCASE = "FirstTimeShowcase";
    }
}
