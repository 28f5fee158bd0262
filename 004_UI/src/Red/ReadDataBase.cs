/*
 * Base class for the per-red-point read-state objects. Every hook is an empty virtual, so a
 * subclass overrides only what it needs, and CheckRedCount answers None by default without
 * touching the count.
 */
namespace Red
{
    public class ReadDataBase : IRedPointCondition
    {
        /// <summary>
        /// 是否脏标记，主要是结算的时候，主动切时间使用
        /// </summary>
        public bool BDirty { get; set; }
        
        /// <summary>
        /// RedPointFinalCondition assigns this right after construction and before Init.
        /// </summary>
        public RedPointType RedType { get; set; }

        public virtual void Init()
        {
            
        }

        public virtual void DeInit()
        {
            
        }

        public virtual void Read(RedPointParamBase param)
        {
            
        }

        public virtual void Record(RedPointParamBase param)
        {
            
        }

        public virtual void Clear(RedPointParamBase param)
        {
            
        }

        public virtual ConditionResult CheckRedCount(RedPointType redPointType, RedPointParamBase paramBase,
            ref int redCount)
        {
            return ConditionResult.None;
        }
    }
}
