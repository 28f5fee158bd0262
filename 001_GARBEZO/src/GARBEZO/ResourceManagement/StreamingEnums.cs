namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// Where a streaming group's download stands.
    /// </summary>
    public enum RetrieveStatus
    {
        NONE,
        RETRIEVING,
        SUSPENDED,
        READY,
    }

    /// <summary>
    /// When a group's download starts.
    /// </summary>
    public enum RetrieveTiming
    {
        IMMEDIATELY,
    }

    /// <summary>
    /// Which of a group's bundles are downloaded: those not in the cache yet.
    /// </summary>
    public enum RetrieveType
    {
        NEW_ONLY,
    }

    /// <summary>
    /// What the download does with a bundle that failed: IGNORE goes on without it.
    /// </summary>
    public enum DownloadErrorHandleStrategy
    {
        IGNORE,
    }
}
