namespace GameCommon
{
    /// <summary>
    /// A part that is handed the object it belongs to (its scene, unit or player) before it is used.
    /// </summary>
    public interface IMasterBindable
    {
        void OnBindMaster(object master);
    }
}
