namespace GameCommon
{
    /// <summary>
    /// Called once a fixed step by the Updater it is added to.
    /// </summary>
    public interface IFixedUpdate
    {
        void FixedUpdate(float fixedDeltaTime);
    }

    /// <summary>
    /// Called once a frame by the Updater it is added to.
    /// </summary>
    public interface IUpdate
    {
        void Update(float deltaTime);
    }

    /// <summary>
    /// Called once a frame, after the updates, by the Updater it is added to.
    /// </summary>
    public interface ILateUpdate
    {
        void LateUpdate(float deltaTime);
    }

    /// <summary>
    /// A set of per-frame objects: an object is added to each update group whose interface it
    /// implements.
    /// </summary>
    public interface IUpdatesCollection
    {
        void Add<T>(T obj) where T : class;

        void Remove<T>(T obj) where T : class;
    }
}
