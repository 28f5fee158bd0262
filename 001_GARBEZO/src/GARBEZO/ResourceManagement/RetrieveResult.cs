namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// The outcome of retrieving one bundle: what was retrieved, and the failure if any.
    /// </summary>
    public class RetrieveResult
    {
        public string Target { get; set; }
        public ErrorCode Code { get; set; }
        public string Error { get; set; }
    }
}
