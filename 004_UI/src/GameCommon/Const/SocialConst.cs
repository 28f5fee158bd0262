namespace GameCommon.Const
{
    /// <summary>
    /// Chat limits. 280 caps the characters typed into a channel.
    /// </summary>
    public class SocialConst
    {
        /// <summary>
        /// 聊天频道输入字数上限
        /// </summary>
        public const int ChatChannelInputLimit = 280;

        /// <summary>
        /// 私聊单日创建聊天室上限
        /// </summary>
        public const int PrivateChatCreateChatRoomCountLimit = 10;

        /// <summary>
        /// 聊天表情格式
        /// </summary>
        public const string EmoticonFormat = "<quad gif=[{0}] />";
    }
}
