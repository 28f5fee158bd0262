// Stand-in for the APT performance SDK plug-in (SDKAPT): the game tells it the render quality level; there is no
// performance service here, so the level is only kept.
public static class SDKAPT
{
    public static int QualityLevel { get; private set; }

    public static void OnQualityLevelChanged(int prevLevel, int curLevel)
    {
        QualityLevel = curLevel;
    }
}
