/*
 * Tag names for the main camera and the UI camera.
 */
namespace Global
{
    public static class GameObjectTagConst
    {
        public const string MAIN_CAMERA = "MainCamera";
        public const string UI_CAMERA = "UICamera";
    }
}
