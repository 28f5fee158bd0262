namespace alteria
{
    /// <summary>
    /// Why the gate closed the connection; sent as DisconnectClientNtf.reason.
    /// </summary>
    public enum DisconnectClientReason
    {
        DCR_SERVER_MAINTENANCE = 1,
        DCR_ANOTHER_CONNNECTION = 2,
        DCR_VERSION_TOO_LOW = 3,
        DCR_LOGOUT = 4,
        DCR_SWITCH_SERVICE = 5,
    }
}
