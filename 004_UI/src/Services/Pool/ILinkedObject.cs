namespace Services.Pool
{
    /// <summary>
    /// 链表栈接口
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ILinkedObject<T> where T : class, ILinkedObject<T>, new()
    {
        /// <summary>
        /// 下一个
        /// </summary>
        T Next { get; set; }
    }
}
