namespace GARBEZO
{
    /// <summary>
    /// Errors meant for the people who can fix them: developers (code misuse) or designers
    /// (configuration gaps). Both go to the error log, marked with their audience.
    /// </summary>
    public static class LogMonitor
    {
        public static void MonitorErrorToDeveloper(string message)
        {
            D.I?.Error("[Developer] " + message);
        }

        public static void MonitorErrorToDesigner(string message)
        {
            D.I?.Error("[Designer] " + message);
        }
    }
}
