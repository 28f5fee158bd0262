/*
 * Pools sets of distinct subject strings. Get reuses an instance from a static concurrent queue or
 * allocates one, and Create also fills it. Release empties the set and queues it again, so a list
 * must not be touched after Release.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace GameCommon.Msg
{
    public sealed class SubjectList
    {
        public static SubjectList Create(params string[] subjects)
        {
            var result = Get();
            result.AddRange(subjects);
            return result;
        }
        
        public static SubjectList Get()
        {
            if (!sPoolQueue.TryDequeue(out var result))
            {
                return new SubjectList();
            }

            return result;
        }
        
        public int Count => mSubjects.Count;
        
        public bool Empty => mSubjects.Count == 0;

        public void Release()
        {
            mSubjects.Clear();
            sPoolQueue.Enqueue(this);
        }
        
        public void Add(string subject)
        {
            mSubjects.Add(subject);
        }
        
        public void AddRange(IEnumerable<string> subjects)
        {
            // UnionWith drops duplicates, so adding "a" twice leaves Count at 1.
            mSubjects.UnionWith(subjects);
        }

        /// <summary>
        /// Lets foreach iterate the subjects directly; HashSet iteration order is not insertion
        /// order.
        /// </summary>
        public IEnumerator<string> GetEnumerator()
        {
            return mSubjects.GetEnumerator();
        }

        [PublicAPI]
        [System.Diagnostics.Conditional("DEBUG")]
        public void Freeze()
        {
        }

        private HashSet<string> mSubjects = new HashSet<string>();
        private static ConcurrentQueue<SubjectList> sPoolQueue = new ConcurrentQueue<SubjectList>();
        
        private SubjectList()
        {
        }
    }
}
