/*
 * Keeps up to Capacity released objects on a stack linked through each object's own Next field.
 * Get pops the head, or constructs a new T when the stack is empty. Release pushes an object
 * unless the pool is full, in which case the object is only unlinked and dropped.
 */
namespace Services.Pool
{
    public class LinkedObjectPool<T> where T : class, ILinkedObject<T>, new()
    {
        public LinkedObjectPool(int capacity)
        {
            Capacity = capacity;
        }
        public int Capacity { get; }
        public int Count { get; private set; }
        private T mHead;

        public T Get()
        {
            if (mHead == null)
            {
                return new T();
            }

            T ret = mHead;
            mHead = ret.Next;
            ret.Next = null;
            Count--;
            return ret;
        }

        public void Release(T obj)
        {
            if (Count >= Capacity)
            {
                obj.Next = null;
                return;
            }
            obj.Next = mHead;
            mHead = obj;
            Count++;
        }

        public void Clear()
        {
            mHead = null;
            Count = 0;
        }
    }
}
