/*
 * Gathers the shared ErrorCode values in one place. Each is made by casting a distinct integer
 * from 0 through 28: 0 stands for success and every other value for a failure. Code elsewhere
 * compares results against these fields, so a value's number must not change once it is in use.
 */
namespace GameCommon
{
    /// <summary>
    /// The fields are static readonly rather than const, so they cannot be used as switch case
    /// labels or attribute arguments; compare them with == or if chains instead.
    /// </summary>
    public class ErrCodeCommon
    {
        /// <summary>
        /// Success is the only zero value here, so comparing a result with this field separates
        /// success from every failure code below.
        /// </summary>
        public static readonly ErrorCode ErrCodeSuccess = (ErrorCode)0;
        public static readonly ErrorCode ErrCodeFramework = (ErrorCode)1;
        public static readonly ErrorCode ErrCodeServerData = (ErrorCode)2;
        public static readonly ErrorCode ErrCodeEntityIsNotBelongToYou = (ErrorCode)3;
        public static readonly ErrorCode ErrCodeAsyncCallEntityNotExisted = (ErrorCode)4;
        public static readonly ErrorCode ErrCodeAsyncCallTimeout = (ErrorCode)5;
        public static readonly ErrorCode ErrCodeAsyncCallMethodNotExisted = (ErrorCode)6;
        public static readonly ErrorCode ErrCodeAsyncCallTraceback = (ErrorCode)7;
        public static readonly ErrorCode ErrCodeServerNotFound = (ErrorCode)8;
        public static readonly ErrorCode ErrCodeServerMaintaining = (ErrorCode)9;
        public static readonly ErrorCode ErrCodeParamError = (ErrorCode)10;
        public static readonly ErrorCode ErrCodeTraceback = (ErrorCode)11;
        public static readonly ErrorCode ErrCodeGetPlayerUIDFailed = (ErrorCode)12;
        public static readonly ErrorCode ErrCodeServerBusy = (ErrorCode)13;
        public static readonly ErrorCode ErrCodeDuplicateConnect = (ErrorCode)14;
        public static readonly ErrorCode ErrCodeAsyncCallNotAccessible = (ErrorCode)15;
        public static readonly ErrorCode ErrCodeAsyncCallRequiresLogin = (ErrorCode)16;
        public static readonly ErrorCode ErrCodeInsertDB = (ErrorCode)17;
        public static readonly ErrorCode ErrCodeResponseIsNone = (ErrorCode)18;
        public static readonly ErrorCode ErrCodeAsyncCallInvalidMsg = (ErrorCode)19;
        public static readonly ErrorCode ErrCodeReliableMessageNotSupported = (ErrorCode)20;
        public static readonly ErrorCode ErrCodeEntityNotFound = (ErrorCode)21;
        public static readonly ErrorCode ErrCodeCenterServiceNotAvailable = (ErrorCode)22;
        public static readonly ErrorCode ErrCodeServerLoginForbidden = (ErrorCode)23;
        public static readonly ErrorCode ErrCodeCreateSceneFailed = (ErrorCode)24;
        /// <summary>
        /// The numbers run without gaps from 0. A new code should take the next free integer rather
        /// than reuse one, or two names would compare equal.
        /// </summary>
        public static readonly ErrorCode ErrCodeAllSeaAreaNotOpened = (ErrorCode)25;
        
        /// <summary>
        /// center节点未找到
        /// 跨服时指定某个center时可能发生
        /// </summary>
        public static readonly ErrorCode ErrCodeCenterNotExisted = (ErrorCode)26;
        
        /// <summary>
        /// center节点掉线等，暂时不能提供服务
        /// </summary>
        public static readonly ErrorCode ErrCodeCenterNotReady = (ErrorCode)27;

        /// <summary>
        /// 无效的邮箱掉调用
        /// 一般指向玩家、角色发送邮件发生
        /// </summary>
        public static readonly ErrorCode ErrCodeInvalidMailbox = (ErrorCode)28;
    }
}
