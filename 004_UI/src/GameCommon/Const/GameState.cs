namespace GameCommon.Const
{
    /// <summary>
    /// Game state ids the guide tasks check with GameStateModule.IsAlreadyOrWillEnterState. No
    /// state of GSID stands for them and the code gives no values, so they follow StateID.Login
    /// in order.
    /// </summary>
    public enum GameState
    {
        UI = 2,
        NewGuide = 3,
    }
}
