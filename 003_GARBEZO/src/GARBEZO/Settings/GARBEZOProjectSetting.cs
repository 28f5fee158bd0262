namespace GARBEZO.Settings
{
    /// <summary>
    /// A project-wide settings asset (such as QualityConfig), read through ProjectSettings.Get.
    /// </summary>
    public class GARBEZOProjectSetting<T> : ScriptableObjectSingleton<T> where T : GARBEZOProjectSetting<T>
    {
    }

    public static class ProjectSettings
    {
        public static T Get<T>() where T : GARBEZOProjectSetting<T>
        {
            return GARBEZOProjectSetting<T>.Instance;
        }
    }
}
