/*
 * Where a gift trigger fires; values are implicit: ClientOnly 0, ServerOnly 1, Common 2.
 */
namespace GameCommon.Gift
{
    public enum GiftTriggerScopeType
    {
        //本地、服务器都触发
        ClientOnly,

        //仅服务器触发
        ServerOnly,

        //总共触发，本机触发一次后，就不再触发了
        Common
    }
}
