namespace GARBEZO
{
    /// <summary>
    /// What the SDK helper asks the game about the current player: the pay token for purchases.
    /// </summary>
    public interface ISdkInfoProvider
    {
        string PayToken { get; }
    }
}
