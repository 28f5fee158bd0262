namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// What a bundle source updates: resources, the code patch, or assets streamed on demand.
    /// The values are the entrance's bundle_source update_type.
    /// </summary>
    public enum UpdateType
    {
        Res = 0,
        Code = 1,
        STREAMING_ASSETS = 2,
    }
}
