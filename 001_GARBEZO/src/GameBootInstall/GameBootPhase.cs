namespace GameBootInstall
{
    /// <summary>
    /// The phases of the boot in the order they run; the loading bar gives each an equal share.
    /// </summary>
    public enum GameBootPhase
    {
        FetchingVersionInfo,
        DownloadFinished,
        InstallProgress,
        DetectLang,
        PrepareDownloadConfigAssetSave,
        StartPreloadConfigAssetProgress,
        ConnectionProgress,
        Login,
        LS_Application,
    }
}
