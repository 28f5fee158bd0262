namespace GameCommon
{
    /// <summary>
    /// Marks a class that TypeManager.ScanTypes keeps, so it can be found by base type or name.
    /// </summary>
    public interface IScannable
    {
    }
}
