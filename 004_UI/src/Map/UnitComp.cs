/*
 * Base class for unit components: the owning unit is bound through OnBindMaster, and the helpers
 * reach sibling components and scene systems through it. The lifecycle methods are empty virtuals
 * for subclasses to override. Master and Logger carry CopyIgnore, so they are left out when a
 * component's data is copied.
 */
using GameCommon;
using System.Runtime.CompilerServices;
using alteria;
using GameCommon.Pool;
using GARBEZO;
using ILoggerDecorator = GameCommon.ILoggerDecorator;

namespace Map
{
    public abstract class UnitComp : IScannable, IRecyclableObject, IMasterBindable
    {
        [CopyIgnore]
        protected Unit Master { get; private set; }

        [CopyIgnore]
        protected ILoggerDecorator Logger => Master.Logger;

        public void OnBindMaster(object master)
        {
            // The cast throws if the master is not a Unit.
            Master = (Unit) master;
        }

        public virtual void Initialize()
        {

        }

        public virtual void Reset()
        {

        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected T GetComponent<T>() where T:UnitComp
        {
            // Gives null while no master is bound.
            return Master?.GetComponent<T>();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected T GetSystem<T>() where T:SceneSystem
        {
            // Uses Master without a null check, so it must only be called after binding.
            return Master.BelongScene?.GetSystem<T>();
        }

        public virtual void InitFromData(UnitInfo unitInfo){}
        public virtual void GetUnitInfo(UnitInfo unitInfo, bool isPersistent = false){}
        public virtual void PostInit(){}
        public virtual void EnterScene(){}
        public virtual void ExitScene(){}
        public virtual void Destroy(){}
        public virtual void OnMigrationFinished() { }
    }
}
