namespace GameCommon
{
    /// <summary>
    /// Where a message handler may be reached from. HandlerManager treats Server (only server
    /// messages reach it) and Client (only client messages, optionally after login) specially; the
    /// other scopes name the receiving side and pass both checks.
    /// </summary>
    public enum MsgScopeType
    {
        Activity,
        AreaObserver,
        Border,
        C,
        Character,
        Client,
        DataCommon,
        Friend,
        FRONT,
        Game,
        GameMsgLogicScope,
        GameServer,
        GameWorld,
        Gate,
        Global,
        Gs,
        INETWORK,
        Instance,
        Lobby,
        Local,
        Logic,
        Map,
        Master,
        MST_Player,
        Player,
        PLAYER,
        PlayerSelf,
        Request,
        Role,
        Scene,
        SceneServer,
        Self,
        server,
        Server,
        Union,
        UNIT,
        User,
        World,
    }
}
