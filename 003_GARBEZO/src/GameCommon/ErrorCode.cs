namespace GameCommon
{
    /// <summary>
    /// An error code as it travels in messages (an int); the named codes are the static fields of
    /// ErrCodeCommon and ErrCode. Zero is success.
    /// </summary>
    public enum ErrorCode
    {
        Success = 0,
    }
}
