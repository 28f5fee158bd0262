namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// A bundle that is downloaded (or read from the cache) by a web request before it loads.
    /// </summary>
    public class BundleAsync : Bundle
    {
        private WebRequest m_WebRequest;

        public BundleAsync(string name, WebRequest webRequest)
        {
            this.name = name;
            m_WebRequest = webRequest;
        }

        public override bool isDone => base.isDone || m_WebRequest is { IsDone: true };
    }
}
