using System;
using System.Collections.Generic;

namespace Map
{
    /// <summary>
    /// An entity made of components: mComponents keeps them by alias name in the order they were
    /// added, mTypeComponents by their concrete type.
    /// </summary>
    public abstract class ComponentBasedEntity<TComponent> : Entity where TComponent : class
    {
        protected readonly GARBEZO.Collections.OrderedDictionary<string, TComponent> mComponents = new GARBEZO.Collections.OrderedDictionary<string, TComponent>();
        protected readonly Dictionary<Type, TComponent> mTypeComponents = new Dictionary<Type, TComponent>();

        protected ComponentBasedEntity(long id) : base(id)
        {
        }

        protected ComponentBasedEntity(long id, bool isPersistent) : base(id)
        {
        }

        public T GetComponent<T>() where T : class, TComponent
        {
            if (mTypeComponents.TryGetValue(typeof(T), out var component))
                return component as T;
            // T may be a base type or an interface of the component that was added.
            foreach (var pair in mComponents)
            {
                if (pair.Value is T found)
                    return found;
            }
            return null;
        }

        public TComponent GetComponent(string name)
        {
            return mComponents.TryGetValue(name, out var component) ? component : null;
        }

        public override void OnDestroy()
        {
            mComponents.Clear();
            mTypeComponents.Clear();
            base.OnDestroy();
        }
    }
}
