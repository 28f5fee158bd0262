/*
 * Base for unit components: lifecycle hooks with empty defaults, plus component and system lookups
 * routed through the owning unit.
 */
namespace Render.Scene
{
    public abstract class UnitComp
    {
        /// <summary>
        /// Every lookup below dereferences Master, so it must be set before they are used.
        /// </summary>
        public Unit Master { get; internal set; }
        
        public virtual void InitFromData(UnitData data){}
        public virtual void PostInit(){}
        public virtual void OnDestroy(){}
        public virtual void OnEnterScene(){}
        public virtual void OnExitScene() { }

        public T GetComponent<T>() where T : UnitComp
        {
            return Master.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T comp)
        {
            return Master.TryGetComponent(out comp);
        }
        public T GetSystem<T>() where T : SceneSystem
        {
            return Master.GetSystem<T>();
        }
    }
    public class UnitData
    {
        public long ID { get; set; }
    }
}
