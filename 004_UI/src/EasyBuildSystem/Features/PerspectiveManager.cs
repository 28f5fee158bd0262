/*
 * Periodically hides furniture-layer objects in front of the camera and updates the visible range
 * of each auto-updating perspective object. It also tracks which other perspective objects depend
 * on which parent. Objects register by Unity instance ID: auto-updating ones join a list that
 * Update scans, while the rest are linked through mBelongTo to the nearest PerspectiveBindData
 * above them, so the owner's dependency list follows re-linking and removal. UpdateRoomRange fills
 * the unlocked-room rectangles and the room and furniture ranges from AreaManager, which Update
 * then hands out. Update runs only while BuildManager.CanPerspective is set (Awake clears it) and
 * ends each pass by letting PillarManager copy wall visibility onto pillars.
 */
using System.Collections.Generic;
using Global;
using Logic;
using TriangleNet;
using TriangleNet.Geometry;
using UnityEngine;
using UnityEngine.Serialization;

namespace EasyBuildSystem.Features
{
    public class PerspectiveManager : BuildManagerBase
    {
        private const float RAY_MAX_DISTANCE = 100f;
        /// <summary>
        /// Holds one rectangle per unlocked room cell, each shrunk to its central 90%.
        /// </summary>
        private List<Rectangle> mRoomUnlockRange = new();
        private Rectangle mRoomRange = new();
        private Rectangle mFurnitureRange = new();

        [FormerlySerializedAs("CheckIntervalTime")]
        public float mCheckIntervalTime = 0.5f;

        /// <summary>
        /// Holds the time accumulated since the last check; with the default interval of 0.5 it
        /// starts full, so the first enabled frame runs a check at once.
        /// </summary>
        private float mCheckInterval = 0.5f;

        private readonly List<PerspectiveBindData> mPerspectiveComps =
            new();

        private readonly Dictionary<int, PerspectiveBindData>
            mPerspectiveDic = new();

        /// <summary>
        /// Maps a dependent object's instance ID to the instance ID of the object it is registered
        /// under.
        /// </summary>
        private readonly Dictionary<int, int> mBelongTo =
            new();

        /// <summary>
        /// TryAdd ignores a second registration of the same instance. Auto-updating objects are
        /// only listed for Update and never linked. Others are linked to the closest
        /// PerspectiveBindData from their parent upward, inactive ones included, and stay unlinked
        /// when they have no parent or none is found.
        /// </summary>
        public void AddPerspectiveBindData(PerspectiveBindData perspectiveBindData)
        {
            var instanceID = perspectiveBindData.GetInstanceID();
            if (!mPerspectiveDic.TryAdd(instanceID, perspectiveBindData)) return;

            if (perspectiveBindData.AutoUpdate)
            {
                mPerspectiveComps.Add(perspectiveBindData);
                return;
            }

            if (perspectiveBindData.transform.parent == null) return;
            var parentPerspectiveBindData =
                perspectiveBindData.transform.parent.GetComponentInParent<PerspectiveBindData>(true);
            if (parentPerspectiveBindData != null)
                CheckBelongTo(perspectiveBindData, parentPerspectiveBindData);
        }

        /// <summary>
        /// Moving a dependent to a new owner first detaches it from the owner recorded in
        /// mBelongTo, then attaches it and records the new owner. Calling again with the same owner
        /// changes nothing.
        /// </summary>
        public void CheckBelongTo(PerspectiveBindData perspectiveBindData, PerspectiveBindData belongTo)
        {
            var instanceID = perspectiveBindData.GetInstanceID();
            var targetID = belongTo.GetInstanceID();
            if (mBelongTo.TryGetValue(instanceID, out var realBindDataInstanceID))
            {
                if (realBindDataInstanceID == targetID) return;
                // The earlier owner is looked up by its ID, which may be negative for runtime
                // objects; it may already be gone from the dictionary.
                if (realBindDataInstanceID != 0)
                    if (mPerspectiveDic.TryGetValue(realBindDataInstanceID, out var belongPerspectiveBindData) &&
                        belongPerspectiveBindData != null)
                        belongPerspectiveBindData.RemoveDependOnBindData(perspectiveBindData);

                mBelongTo.Remove(instanceID);
            }

            belongTo.AddDependOnBindData(perspectiveBindData);
            mBelongTo.Add(instanceID, targetID);
        }

        /// <summary>
        /// Drops the object from the update list and the ID map. If it was a dependent, it is also
        /// removed from its recorded owner's list, provided that owner is still registered.
        /// </summary>
        public void RemovePerspectiveBindData(PerspectiveBindData perspectiveBindData)
        {
            mPerspectiveComps.Remove(perspectiveBindData);
            var instanceID = perspectiveBindData.GetInstanceID();
            mPerspectiveDic.Remove(instanceID);
            if (mBelongTo.Remove(instanceID, out var realBindDataInstanceID))
                if (mPerspectiveDic.TryGetValue(realBindDataInstanceID, out var belongPerspectiveBindData) &&
                    belongPerspectiveBindData != null)
                    belongPerspectiveBindData.RemoveDependOnBindData(perspectiveBindData);
        }

        protected override void Awake()
        {
            // CanPerspective is cleared before base setup, so Update does nothing until other code
            // sets it.
            BuildManager.CanPerspective = false;
            base.Awake();
        }

        /// <summary>
        /// Rebuilds rectangles from the room area's cells whose bound room is in the Room state. A
        /// cell's origin is Min plus StartPos times perSize on x and z; the rectangle is inset by
        /// 5% on each side and keeps 90% of each length. Example: perSize (2,2), StartPos (1,3) and
        /// Size (4,2) give sides of 8 by 4 and a rectangle at Min.x+2.4, Min.z+6.2 measuring 7.2 by
        /// 3.6.
        /// </summary>
        public void UpdateRoomRange()
        {
            // Cleared first so rooms that are no longer unlocked drop out; if the room area is
            // missing, the list stays empty.
            mRoomUnlockRange.Clear();
            var am = this.GetManager<AreaManager>();
            var mainArea = am.GetAreaByID(AreaFunctionType.Room);
            //房屋区域(已解锁）
            if (mainArea != null)
            {
                foreach (var data in mainArea.editAreaRectDatas)
                    if (this.GetManager<RoomManager>().GetRoom(data.bindRoomID).mRoomState == RoomState.Room)
                    {
                        var pos = mainArea.Min + new Vector3(data.StartPos.x * mainArea.perSize.x, 0,
                            data.StartPos.y * mainArea.perSize.y);
                        var xLength = data.Size.x * mainArea.perSize.x;
                        var zLength = data.Size.y * mainArea.perSize.y;
                        var offsetPos = pos + new Vector3(xLength * 0.05f,
                            0, zLength * 0.05f);
                        mRoomUnlockRange.Add(new Rectangle(offsetPos.x,offsetPos.z, xLength * 0.9f, zLength * 0.9f));
                    }
            }

            CalculateRange();
        }

        /// <summary>
        /// A missing area leaves the previous rectangle in place rather than clearing it.
        /// </summary>
        void CalculateRange()
        {
            var am = this.GetManager<AreaManager>();

            var mainArea = am.GetAreaByID(AreaFunctionType.Main);
            //家具范围
            if (mainArea != null)
            {
                mFurnitureRange = new Rectangle(mainArea.Min.x,mainArea.Min.z, mainArea.length,
                    mainArea.width);
            }
            
            var roomArea = am.GetAreaByID(AreaFunctionType.Room);
            //房屋范围
            if (roomArea != null)
            {
                // The room range is built from the room area's bounds.
                mRoomRange = new Rectangle(roomArea.Min.x,roomArea.Min.z, roomArea.length,
                    roomArea.width);
            }
        }

        /// <summary>
        /// Casts one ray along the camera's forward, starting half a unit in front of it, against
        /// the furniture layer only. Each hit object whose PerspectiveBindData has a type other
        /// than None is hidden, and its ID is recorded so Update skips it this pass.
        /// </summary>
        private void CheckHandleBehaviour()
        {
            // The cache lasts one pass; clearing it lets objects no longer on the ray go back to
            // their range.
            perspectiveBindDatasCache.Clear();
            var camTran = Logic.G.MainCamera.transform;
            var camForward = camTran.forward;
            var rayPoint = camTran.position + camForward * 0.5f;
            var count = Physics.RaycastNonAlloc(new Ray(rayPoint, camForward),
                PhysicsConst.RaycastHits, RAY_MAX_DISTANCE,
                UnityLayers.GetMask(UnityLayers.Furniture));

            if (count > 0)
            {
                for (var i = 0; i < count; i++)
                {
                    var hit = PhysicsConst.RaycastHits[i];
                    if (hit.collider != null)
                    {
                        // The search goes downward from the hit collider, so only bind data on the
                        // hit object or its children is found.
                        var perspectiveBindData = hit.collider.GetComponentInChildren<PerspectiveBindData>();

                        if (perspectiveBindData != null && perspectiveBindData.perspectiveType != PerspectiveType.None)
                        {
                            perspectiveBindDatasCache.Add(perspectiveBindData.GetInstanceID());
                            perspectiveBindData.RenderVisible = false;
                        }
                    }
                }
            }
        }

        private readonly List<int> perspectiveBindDatasCache = new();

        /// <summary>
        /// Runs at most one check per frame. Subtracting the interval instead of resetting keeps
        /// leftover time: a 0.7 s frame with a 0.5 s interval leaves 0.2 s toward the next check.
        /// </summary>
        private void Update()
        {
            if (!BuildManager.CanPerspective) return;
            mCheckInterval += Time.deltaTime;
            if (mCheckInterval < mCheckIntervalTime) return;
            mCheckInterval -= mCheckIntervalTime;

            CheckHandleBehaviour();
            // Objects hidden by the ray keep RenderVisible false this pass; every other
            // auto-updating object gets the range matching its type, and types other than these
            // three are left alone.
            foreach (var perspectiveBindData in mPerspectiveComps)
                if (!perspectiveBindDatasCache.Contains(perspectiveBindData.GetInstanceID()))
                    switch (perspectiveBindData.perspectiveType)
                    {
                        case PerspectiveType.UnlockRoom:
                        {
                            perspectiveBindData.UpdateRange(mRoomUnlockRange);
                        }
                            break;
                        case PerspectiveType.AllRoom:
                        {
                            perspectiveBindData.UpdateRange(mRoomRange);
                        }
                            break;
                        case PerspectiveType.FurnitureRange:
                        {
                            perspectiveBindData.UpdateRange(mFurnitureRange);
                        }
                            break;
                    }

            // Runs after the perspective objects are updated, because pillars copy visibility from
            // the bind data on their walls.
            this.GetManager<PillarManager>().CheckRenderVisible();
        }
    }
}
