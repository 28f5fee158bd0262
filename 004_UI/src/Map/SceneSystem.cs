/*
 * Base for scene components: each one is bound to its Scene through OnBindMaster and then receives
 * the scene's lifecycle, per-frame, unit enter and exit, and teardown calls as virtual hooks that
 * do nothing by default. The generic variant uses reflection to find its own slice of MapSceneData
 * and passes it to a typed InitFromData, and it closes off the untyped one.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Pool;
using System;
using System.Linq;
using System.Reflection;

namespace Map
{
    public abstract class SceneSystem : IScannable, IRecyclableObject, IMasterBindable
    {
        public void OnBindMaster(object master)
        {
            // Scene stays null until this runs, so before binding GetSystem returns null and
            // reading Logger throws.
            Scene = (Scene)master;
        }
        public virtual void Initialize() { }

        public virtual void Reset() { }
        [CopyIgnore]
        protected Scene Scene { get; private set; }
        [CopyIgnore]
        protected ILoggerDecorator Logger => Scene.Logger;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected T GetSystem<T>() where T : SceneSystem
        {
            return Scene?.GetSystem<T>();
        }

        /// <summary>
        /// Scene calls this entry point; the base version ignores the data and defers to the
        /// parameterless overload, which succeeds by default.
        /// </summary>
        internal virtual Task<bool> InitFromData(MapSceneData data)
        {
            return InitFromData();
        }

        protected virtual Task<bool> InitFromData()
        {
            return Task.FromResult(true);
        }

        public virtual void OnPostInit()
        {
        }

        public virtual void OnSceneLoaded()
        {
        }

        /// <summary>
        /// Override this to write the system's current state into the scene data before
        /// Scene.GetSceneData returns it.
        /// </summary>
        public virtual void GetSceneData(MapSceneData data)
        {
        }

        #region 更新

        public virtual void PreFixedUpdate(float fixedDeltaTime)
        {
        }
        public virtual void FixedUpdate(float fixedDeltaTime)
        {

        }

        public virtual void PostFixedUpdate(float fixedDeltaTime)
        {
        }
        public virtual void PreUpdate(float deltaTime)
        {
        }

        public virtual void Update(float deltaTime)
        {

        }

        public virtual void PostUpdate(float deltaTime)
        {
        }

        public virtual void LateUpdate(float deltaTime)
        {
        }
        #endregion

        #region 销毁

        public virtual Task PreDestroy(bool removeFromDB)
        {
            return Task.CompletedTask;
        }
        public virtual Task Destroy(bool removeFromDB)
        {
            return Task.CompletedTask;
        }
        #endregion


        #region 单位进出视野
        public virtual void OnUnitEnter(Unit unit)
        {
        }

        public virtual void OnUnitExit(Unit unit)
        {
        }
        #endregion
    }

    public abstract class SceneSystem<T> : SceneSystem where T : class
    {
        internal override Task<bool> InitFromData(MapSceneData data)
        {
            // Picks the first instance field, public or not, whose declared type is exactly T. A
            // field of a derived or base type does not match, and if several fields have type T,
            // whichever one reflection lists first is used.
            var field = data.GetType()
                .GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(f => f.FieldType == typeof(T));
            if (field == null)
            {
                GARBEZO.D.I?.ErrorFormatWithoutStackTrace("{0} InitFromData Error: can not find field of type {1} in data {2}",
                              GetType().Name, typeof(T).Name, data);
                // A missing field fails this system's initialization, which also stops
                // Scene.InitFromData for the systems after it.
                return Task.FromResult(false);
            }
            // The field's value is passed to the typed overload unchanged, even when it is null.
            T subData = (T)field.GetValue(data);
            return InitFromData(subData);
        }

        protected virtual Task<bool> InitFromData(T data)
        {
            return Task.FromResult(true);
        }

        protected sealed override Task<bool> InitFromData()
        {
            // Subclasses must override InitFromData(T) instead; the data-taking override above
            // never calls this one.
            throw new NotSupportedException("InitFromData() is not supported for SceneSystem<T>, please use InitFromData(T data) instead.");
        }
    }
}
