namespace GameCommon
{
    /// <summary>
    /// Version constants that must match what the server and the packaged data expect.
    /// </summary>
    public static class VersionControl
    {
        /// <summary>
        /// 最小支持的lua脚本，可以避免app已经启动忘记重启的情况
        /// </summary>
        public const int MIN_SCRIPT_VERSION = 7;

        /// <summary>
        /// messages的版本，已经废弃，不需要修改
        /// </summary>
        public const int MESSAGE_VERSION = 2578;


        /// <summary>
        /// messages的MD5，,已经废弃，不需要修改
        /// </summary>
        public const string MESSAGE_FILE_MD5 = "35AC093D322A081558FA29423DA2F253";


        /// <summary>
        /// 这个是tables的版本，和之前的TABLE URL一致
        /// 建议git log后7位作为版本号，对应csv的git版本
        /// 后端和客户端需要保持一致
        /// </summary>
        public const int TABLE_DATA_VERSION = 17021;
    }
}
