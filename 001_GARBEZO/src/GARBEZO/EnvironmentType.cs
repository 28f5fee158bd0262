namespace GARBEZO
{
    /// <summary>
    /// The server environment the app talks to. Callers name the same environments in two
    /// spellings (Dev/DEV, Beta/BETA, Gold/GOLD, and Product/Production/LIVE for Gold); the
    /// second spellings are aliases of the same values.
    /// </summary>
    public enum EnvironmentType
    {
        Dev = 0,
        Beta = 1,
        Gold = 2,
        DEV = Dev,
        BETA = Beta,
        GOLD = Gold,
        Product = Gold,
        Production = Gold,
        LIVE = Gold,
    }
}
