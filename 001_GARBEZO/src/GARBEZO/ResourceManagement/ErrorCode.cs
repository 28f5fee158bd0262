namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// Why retrieving a bundle failed.
    /// </summary>
    public enum ErrorCode
    {
        None,
        DownloadError,
        LoadFromDiskError,
        CreateDirectoryError,
        INSUFFICIENT_STORAGE,
    }
}
