/*
 * Groups colliders by integer type, giving each type its own CollisionUpdater. An updater is
 * created on the first collider of its type and updated every frame. Type 1 also gets a
 * MovableCollisionUpdater initialised with that type's updater. On destroy the movable updater is
 * deinitialised before every updater is cleared.
 */
using GARBEZO.Collections;
using GameCommon;
using Render.Collision;

namespace Render.Scene
{
    public class CollisionSystem : SceneSystem, IUpdate
    {
        /// <summary>
        /// The ordered dictionary makes the per-frame update order follow the order in which types
        /// were first added.
        /// </summary>
        private readonly OrderedDictionary<int, CollisionUpdater> CollisionUpdaters = new();
        private MovableCollisionUpdater mMovableCollisionUpdater;

        public override void OnDestroy()
        {
            base.OnDestroy();

            mMovableCollisionUpdater?.DeInit();
            
            foreach (var updater in CollisionUpdaters.Values)
            {
                updater.Clear();
            }

            CollisionUpdaters.Clear();
        }

        public void Update(float deltaTime)
        {
            foreach (var updater in CollisionUpdaters.Values)
            {
                updater.Update();
            }
        }
        
        public void AddCollider(int type, ICollider collider)
        {
            if (!CollisionUpdaters.TryGetValue(type, out var updater))
            {
                updater = new CollisionUpdater();
                CollisionUpdaters.Add(type, updater);

                // The movable updater is created once, at the moment the type 1 updater is first
                // made.
                if (type == 1)
                {
                    mMovableCollisionUpdater = new MovableCollisionUpdater();
                    mMovableCollisionUpdater.Init(updater);
                }
            }
            
            updater.AddCollider(collider);
        }
        public void RemoveCollider(int type, ICollider collider)
        {
            // Removing from a type never added is ignored, and emptied updaters stay registered.
            if (CollisionUpdaters.TryGetValue(type, out var updater))
            {
                updater.RemoveCollider(collider);
            }
        }
    }
}
