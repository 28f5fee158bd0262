/*
 * MAIN_CAMERA is Unity's built-in tag; UICamera must exist as a project tag.
 */
namespace Global
{
    public static class UnityTags
    {
        public const string MAIN_CAMERA = "MainCamera";
        public const string UI_CAMERA = "UICamera";
    }
}
