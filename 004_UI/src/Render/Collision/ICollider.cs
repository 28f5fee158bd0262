/*
 * Contracts for colliders described by a position and a radius that receive enter, stay and exit
 * callbacks naming the other collider. IMovableCollider adds facing vectors, movement state, a
 * destination query and a switch to refuse outside move commands.
 */
using UnityEngine;

namespace Render.Collision
{
    public interface ICollider
    {
        float Radius { get; }
        Vector3 Position { get; }
        
        void OnCollierEnter(ICollider other);
        void OnCollierStay(ICollider other);
        void OnCollierExit(ICollider other);
    }

    public interface IMovableCollider : ICollider
    {
        public Vector3 Forward { get; }
        public Vector3 Right { get; }

        public bool IsMoving { get; }
        public bool IsBannedMove { get; set; }

        /// <summary>
        /// The bool result says whether the out destination can be used, so check it before reading
        /// the value.
        /// </summary>
        public bool TryGetDestination(out Vector3 destination);
        /// <summary>
        /// 禁止被操作Layer，无法接受外部指令改变位置及目的地（不影响当前移动，仅影响接收外部指令）
        /// </summary>
        public void BanMove();
        /// <summary>
        /// 接触被操作Layer
        /// </summary>
        public void UnbanMove();

    }
}
