namespace GameCommon
{
    /// <summary>
    /// An object with an entity id, which the message log names.
    /// </summary>
    public interface IEntity
    {
        long ID { get; }
    }
}
