/*
 * Scope values under GameCommon.GM; Client is 0 and so the default value.
 */
namespace GameCommon.GM
{
    public enum GMScopeType
    {
        Client,
        Server,
        All,
        ServerPlayer,
        Kvk,
        Expd,
        GvG,
        ClientSendOnly,
        Admin,
        Lobby
    }
}
