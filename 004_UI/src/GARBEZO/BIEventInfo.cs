namespace GARBEZO
{
    /// <summary>
    /// A BI event kind, named as the tracker knows it; SdkManager.TraceBIEvent reports an event under this name.
    /// </summary>
    public sealed class BIEventInfo
    {
        public string Name { get; }

        public BIEventInfo(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
