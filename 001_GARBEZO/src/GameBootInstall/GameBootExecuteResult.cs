namespace GameBootInstall
{
    /// <summary>
    /// How a boot run ended.
    /// </summary>
    public enum GameBootExecuteResult
    {
        /// <summary>The game logic has been started.</summary>
        Success,
        /// <summary>The boot failed after all its tries; it may be run again.</summary>
        Failure,
        /// <summary>The boot was given up for an app update or restart; it is not run again.</summary>
        CancelReBoot,
    }
}
