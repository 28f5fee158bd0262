namespace GameState
{
    /// <summary>
    /// 表征 GsState Plugin 退出的原因
    /// </summary>
    public enum GsStatePluginExitReason
    {
        //人为主动退出
        MANUAL,
        //因为连接断开而退出
        DISCONNECTED,
        //因为重连退出
        RECONNECTED,
        //非主动退出的清理 <跨状态与状态切换之间的中枢> 不改变 GameState
        CLEANUP,
    }
}
