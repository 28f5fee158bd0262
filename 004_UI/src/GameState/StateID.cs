namespace GameState
{
    /// <summary>
    /// Game state ids that the guide names as an enum; GSID holds the states this client enters,
    /// and the code gives Login no value.
    /// </summary>
    public enum StateID
    {
        Login = 1,
    }
}
