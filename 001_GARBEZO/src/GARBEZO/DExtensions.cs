namespace GARBEZO
{
    /// <summary>
    /// The logger's calls in the static form (DExtensions.DebugFormat(logger, ...)).
    /// </summary>
    public static class DExtensions
    {
        public static void DebugFormat(this D.Logger logger, string format, params object[] args)
        {
            logger.DebugFormat(format, args);
        }
    }
}
