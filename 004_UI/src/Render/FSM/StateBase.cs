/*
 * Base FSM state holding a fixed name, the Unit it works on, and an exit flag that subclasses
 * raise once the state may be left.
 */
namespace Render.FSM
{
    using Render.Scene;

    /// <summary>
    /// 状态类，由复合条件驱动， 通常不直接处理事件与命令， 而是仅驱动loop状态
    /// 的转换， 事件和命令由条件节点处理
    /// </summary>
    public abstract class StateBase
    {
        protected StateBase(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Unit Agent { get; set; }

        public virtual bool CanExit { get; protected set; }

        public virtual void OnEnter()
        {
            // Every entry starts non-exitable, and subclasses must set CanExit to true themselves,
            // or the state is never left.
            CanExit = false;
        }

        public virtual void OnUpdate(float deltaTime)
        {
        }

        public virtual void OnExit()
        {
        }
    }
}
