using GameCommon;

namespace Map
{
    /// <summary>
    /// Base of the map's scene and unit objects: an id and a logger whose lines carry mLoggerPrefix.
    /// </summary>
    public abstract class Entity : ILoggerDecorator
    {
        protected string mLoggerPrefix;

        protected Entity(long id)
        {
            ID = id;
        }

        public long ID { get; }

        public ILoggerDecorator Logger => this;

        string ILoggerDecorator.LogPrefix => mLoggerPrefix;

        public virtual void OnDestroy()
        {
        }
    }
}
