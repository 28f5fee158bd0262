/*
 * Exposes the unit's movement to other code by binding a UnitMovement component on the display
 * model when the unit enters the scene. Every other method forwards to that component, so those
 * calls are only valid between OnEnterScene and OnExitScene. The nested interfaces and MoveParam
 * define the handles and settings for NavMesh moves and rotations. The static masks combine named
 * NavMesh areas into bit masks.
 */
using EasyBuildSystem.Features;
using UnityEngine;
using UnityEngine.AI;
using GARBEZO;
using UnityEngine.UI.Extensions;

namespace Render.Scene
{
    public class MovementComp : UnitComp
    {
        public interface IMoveHandle
        {
            /// <summary>
            /// Also false before any move starts and after Cancel.
            /// </summary>
            bool IsMoving { get; }          //没有执行移动行走就会返回false，执行过Cancel返回false
            /// <summary>
            /// True once the planned destination is reached.
            /// </summary>
            bool IsArrived { get; }         //是到达了预定点
            bool IsPaused { get; }
            void Pause(bool changeAnim);
            void Resume();
            void Cancel();
        }

        public interface IRotateHandle
        {
            bool IsRotating { get; }
            event System.Action<bool> OnEnd;
            void Cancel();
        }

        public struct MoveParam
        {
            public Vector3 destination;         //目的地
            /// <summary>
            /// Area mask tried first when sampling the start and destination points.
            /// </summary>
            public int? priorAreaMask;          //优先area
            public int? reserveAreaMask;        //如果start或者destination在priorAreaMask中没有找到最近的点，就匹配这个
            /// <summary>
            /// Squared distance compared against, so no square root is needed.
            /// </summary>
            public float? sqrCheckDistance;     //距离平方
            public int delayFrame;              //需要延迟的帧数

            /// <summary>
            /// 默认为false，true就是结束的时候依然让导航系统跳转到终点后停止
            /// 适用于会继续移动的情况（因为只要设置过destination进行过移动就需要至少一次的带导航的移动）
            /// </summary>
            public bool dontStopNavMeshAgentWhenEnd;

            public string moveAnimName;             //播放动效名字
            public float? moveSpeed;                //移动速度，null就是默认速度
        }

        /// <summary>
        /// Each area index becomes one bit. For example, area indexes 0 and 3 give 1 | 8 = 9.
        /// NormalAreaMask allows "RoomPlace", and UnblockedAreaMask allows "RoomLeave" instead.
        /// </summary>
        public static int NormalAreaMask { get; } = (1 << NavMesh.GetAreaFromName("Walkable")) | (1 << NavMesh.GetAreaFromName("RoomPlace"));
        public static int UnblockedAreaMask { get; } = (1 << NavMesh.GetAreaFromName("Walkable")) | (1 << NavMesh.GetAreaFromName("RoomLeave"));

        /// <summary>
        /// Set in OnEnterScene and unbound in OnExitScene. The same component is reused because
        /// GetOrAddComponent returns an existing one.
        /// </summary>
        private UnitMovement mMovement;

        public override void OnEnterScene()
        {
            base.OnEnterScene();
            var obj = this.GetComponent<DisplayComp>().GameObject;
            mMovement = obj.GetOrAddComponent<UnitMovement>();
            mMovement.BindUnit((LocalUnitHandle)Master);
        }

        public override void OnExitScene()
        {
            base.OnExitScene();
            mMovement.UnbindUnit();
        }

        public void SetNavigateEnable(bool enable)
        {
            mMovement.SetNavigateEnable(enable);
        }

        public bool CheckArrive(Vector3 position)
        {
            return mMovement.CheckArrive(position);
        }

        public IMoveHandle MoveTo(MoveParam param)
        {
            return mMovement.MoveTo(param);
        }

        public IRotateHandle RotateTo(float angleY, float speed)
        {
            return mMovement.RotateTo(angleY, speed);
        }

        public IRotateHandle RotateTo(Vector3 position, float speed)
        {
            return mMovement.RotateTo(position, speed);
        }

        public void WarpPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            mMovement.WarpPositionAndRotation(position, rotation);
        }

        public void WarpPositionAndLookAt(Vector3 position, Vector3 lookPosition)
        {
            mMovement.WarpPositionAndLookAt(position, lookPosition);
        }
    }
}
