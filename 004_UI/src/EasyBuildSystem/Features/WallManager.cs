/*
 * Manages the walls among its children. It builds an ordered loop of valid walls that starts at
 * the default wall, then repeatedly chains to the valid wall whose endpoint lies nearest the
 * previous far end. UpdateValidateWall fills validateWalls, and UpdateWallArea reads it to
 * re-number sockets and wallpapers in loop order, so the first must run before the second. The
 * class also turns valid walls, plays a rising animation for a room's walls, finds walls by ID and
 * records which walls overlap a piece.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class WallManager : BuildManagerBase
    {
        [System.NonSerialized]
        private List<WallBehaviour> mWalls;
        public bool bClockwise = false;
        /// <summary>
        /// Built by GetBehavioursInChild, which receives mWalls by reference.
        /// </summary>
        public List<WallBehaviour> Walls => GetBehavioursInChild(ref mWalls);

        /// <summary>
        /// Holds the ordered loop; the default wall is always the first entry after a successful
        /// update.
        /// </summary>
        public List<ValidateWallData> validateWalls = new List<ValidateWallData>();
        /// <summary>
        /// One wall segment in the loop, snapped to an axis and paired with its inward direction.
        /// </summary>
        public struct ValidateWallData
        {
            public UnityEngine.Vector3 mStart;
            public UnityEngine.Vector3 mEnd;
            public UnityEngine.Vector3 mInDoorDir;
            public WallBehaviour mWall;

            public ValidateWallData(UnityEngine.Vector3 start, UnityEngine.Vector3 end, WallBehaviour wall, bool bClockwise = false)
            {
                // Snaps the segment onto an axis. For example, start (0,0,0.2) and end (4,0,-0.2)
                // run mostly along x, so both z values become 0.
                if (Mathf.Abs(start.x - end.x) > Mathf.Abs(start.z - end.z))
                {
                    start.z = end.z = (end.z + start.z) / 2;
                }
                else
                {
                    start.x = end.x = (end.x + start.x) / 2;
                }
                mStart = start;
                mEnd = end;
                mWall = wall;
                // Up is turned 90° about the segment direction, or -90° when clockwise. For a
                // counter-clockwise segment along +x, this gives (0,0,1).
                mInDoorDir = Quaternion.AngleAxis(bClockwise ? -90 : 90, mEnd - mStart) * Vector3.up;
            }
        }
        public void UpdateValidateWall()
        {
            WallBehaviour defaultWall = null;
            foreach (var selectWall in Walls)
            {
                // The first wall flagged DefaultWall wins. With none, an error is logged and
                // validateWalls keeps its previous contents, because the return comes before
                // Clear.
                if (selectWall.DefaultWall)
                {
                    defaultWall = selectWall;
                    break;
                }
            }
            if (defaultWall == null)
            {
                GARBEZO.D.I?.Error("WallManager.UpdateValidateWall: defaultWall is null");
                return;
            }
            validateWalls.Clear();

            var transform = defaultWall.transform;
            // The endpoints come from opposite bounds corners, both raised to the higher y.
            // Clockwise reverses the segment's direction.
            var start = transform.position + defaultWall.boxBounds.min;
            var end = transform.position + defaultWall.boxBounds.max;
            start.y = end.y = Mathf.Max(start.y, end.y);
            var oneValidateWall = bClockwise
                ? new ValidateWallData(end, start, defaultWall, bClockwise)
                : new ValidateWallData(start, end, defaultWall, bClockwise);
            validateWalls.Add(oneValidateWall);
            var next = oneValidateWall.mEnd;
            AddNextWall(defaultWall, next, validateWalls);
        }
        public void UpdateWallArea()
        {
            // Sockets and wallpapers are gathered wall by wall in loop order, so their sort IDs
            // follow the walls around the room.
            int count = validateWalls.Count;
            List<SocketBehaviour> sockets = new List<SocketBehaviour>();
            List<PieceBehaviour> wallpapers = new List<PieceBehaviour>();
            for (int i = 0; i < count; i++)
            {
                ValidateWallData data = validateWalls[i];
                var socketTmp = data.mWall.GetSockets();
                sockets.AddRange(socketTmp);
                wallpapers.AddRange(data.mWall.GetWallPaper());
            }
            this.GetManager<BuildSocketManager>().ResetSortID(sockets);
            this.GetManager<BuildWallpaperManager>().ResetSortID(wallpapers);
        }
        void AddNextWall(WallBehaviour fore, Vector3 startFindPoint, IList<ValidateWallData> list)
        {
            // The cap of Walls.Count + 2 steps ends the loop even if the chain never returns to
            // the default wall.
            var count = Walls.Count + 2;
            while (count > 0)
            {
                count--;
                // Only the wall just added is excluded from the search; the far end becomes the
                // next search point. The chain stops at no match or on reaching the first wall
                // again.
                var wall = FindNearestValidateWall(startFindPoint, fore, out var start, out var next);
                startFindPoint = next;
                if (wall == null || wall == list[0].mWall)
                {
                    break;
                }
                // Each segment runs from the near endpoint to the far one, so segment directions
                // follow the chain.
                list.Add(new ValidateWallData(start, next, wall, bClockwise));
                fore = wall;
            }
        }
        public void UpdateWallRotation()
        {
            foreach (var wall in Walls)
            {
                // Only walls marked valid are turned toward the unlocked room.
                if (wall.IsValidate)
                {
                    wall.LookAtUnlockRoom();

                }
            }
        }
        WallBehaviour FindNearestValidateWall(Vector3 findPoint, WallBehaviour searchWall, out Vector3 nearstPoint, out Vector3 farPoint)
        {
            var minDistanceSq = float.MaxValue;
            WallBehaviour minDistanceWall = null;
            farPoint = new Vector3();
            nearstPoint = new Vector3();
            foreach (var wall in Walls)
            {
                if (wall.IsValidate && wall != searchWall)
                {
                    var wallPos = wall.transform.position;
                    var start = wallPos + wall.BoxBounds.min;
                    // Both endpoints take the search point's height, so only horizontal distance
                    // counts.
                    start.y = findPoint.y;
                    var end = wallPos + wall.BoxBounds.max;
                    end.y = findPoint.y;
                    float startDistSq = Vector3.SqrMagnitude(findPoint - start);
                    float endDistSq = Vector3.SqrMagnitude(findPoint - end);

                    // The nearer endpoint of each wall is compared, with ties going to start. For
                    // a search from (0,0,0) and a wall from (1,0,0) to (5,0,0), the squared
                    // distances are 1 and 25. So (1,0,0) is the near point and (5,0,0) the far
                    // point.
                    if (startDistSq <= endDistSq && startDistSq < minDistanceSq)
                    {
                        minDistanceSq = startDistSq;
                        minDistanceWall = wall;
                        nearstPoint = start;
                        farPoint = end;
                    }
                    else if (endDistSq < minDistanceSq)
                    {
                        minDistanceSq = endDistSq;
                        minDistanceWall = wall;
                        nearstPoint = end;
                        farPoint = start;
                    }
                }
            }
            return minDistanceWall;
        }
        /// <summary>
        /// Linear scan that returns the first wall with the ID, or null.
        /// </summary>
        public WallBehaviour GetWall(int wallID)
        {
            WallBehaviour bv = null;
            foreach (var wall in Walls)
            {
                if (wall.ID == wallID)
                {
                    bv = wall;
                    break;
                }
            }
            return bv;
        }

        public void PlayRoomCompleteAnimation(int roomID, float delay)
        {
            foreach (var wall in Walls)
            {
                if (wall.BelongRoom(roomID) && wall.IsValidate)
                {
                    // Reuses an existing TweenScale or adds one, then grows the wall's height from
                    // 0 to full.
                    var tween = wall.GetComponent<Tween.TweenScale>();
                    if (tween == null)
                    {
                        tween = wall.gameObject.AddComponent<Tween.TweenScale>();
                    }
                    // A delay of 0 falls back to a 0.5-second duration; any other delay is used as
                    // the duration itself.
                    tween.duration = delay == 0 ? 0.5f : delay;
                    tween.@from = new Vector3(1f, 0, 1f);
                    tween.to = new Vector3(1f, 1f, 1f);
                    tween.ResetToBegin();
                    tween.PlayForward();
                }
            }
        }

        public void CheckBelong(BelongBindBehaviour belongBindBehaviour)
        {
            foreach (var wall in Walls)
            {
                // Every wall whose edit area overlaps the piece's rectangle has its ID added, so
                // one piece can belong to several walls.
                if (wall.IsEditOverlap(belongBindBehaviour.GetEditRectangle()))
                {
                    belongBindBehaviour.AddWallID(wall.ID);
                }
            }
        }
    }
}
