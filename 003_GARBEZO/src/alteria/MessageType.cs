namespace alteria
{
    /// <summary>
    /// Explicit values keep each kind's number fixed if members are reordered.
    /// </summary>
    public enum MessageType
    {
        /// <summary>
        /// 客户端下行消息
        /// </summary>
        ClientMsg = 0,

        /// <summary>
        /// Body广播消息。
        /// </summary>
        BodyMsg = 1,

        /// <summary>
        /// WS给GS的透传消息
        /// </summary>
        SoulMsg = 2,

        /// <summary>
        /// ws服务器给客户端的消息
        /// </summary>
        ServerMsg = 3,

        /// <summary>
        /// A client entity's message to the game server, wrapped in EntityMessageNtf.
        /// </summary>
        Game = 4,

        /// <summary>
        /// A server message dispatched to a client entity.
        /// </summary>
        Entity = 5,

        /// <summary>
        /// A scene or unit request, wrapped in SceneMessageNtf.
        /// </summary>
        Request = 6,

        /// <summary>
        /// A scene or unit notification, wrapped in SceneMessageNtf.
        /// </summary>
        Notification = 7,
    }
}
