namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// How a patch pull ended.
    /// </summary>
    public enum UpdateResult
    {
        Success,
        NoUpdate,
        NotFoundRemoteFile,
        DownloadFailed,
    }
}
