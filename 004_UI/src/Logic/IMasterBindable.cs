namespace GameCommon
{
    /// <summary>
    /// A part that is told the object it belongs to (a player meta its ClientPlayer, a scene system its scene, a unit
    /// component its unit) right after it is taken from the pool and before it is initialized.
    /// </summary>
    public interface IMasterBindable
    {
        void OnBindMaster(object master);
    }
}
