/*
 * Maps positions to wall sockets under this manager and steps through them in a stored order. A
 * grid position here is not a coordinate: the socket ID is packed into the y component.
 * GetGridPosition, NextSocketPosition and ForeSocketPosition write it, and GetWorldPos and
 * GetFillVector read it back with an int cast. ResetSortID writes the mSortID values that
 * GetSmapSocketList sorts by, so it must run first for stepping to follow a chosen order. The next
 * and previous lookups wrap around the ends of that filtered list.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon.Pool;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class BuildSocketManager : BuildManagerBase
    {
        [SerializeField] GameObject mSocketRoot;

        [System.NonSerialized] List<SocketBehaviour> _socketBehaviours;

        /// <summary>
        /// Passes the backing field to the helper by reference; ResetSortID writes the same field.
        /// </summary>
        List<SocketBehaviour> Sockets => this.GetBehavioursInChild(ref _socketBehaviours);

        public Vector3 GetGridPosition(Vector3 pos, string category)
        {
            var socket = GetNearest(pos, category);
            
            // The ID goes into y; for example socket ID 12 gives (0, 12, 0), and GetWorldPos casts
            // 12 back out.
            return new Vector3(0, socket.ID, 0);
        }

        public int GetNearestWallID(Vector3 pos, string category)
        {
            return GetNearest(pos, category).IDParser.wallID;
        }

        public Vector3 GetWorldPos(Vector3 gridPos)
        {
            var behaviour = GetSocketByID((int) gridPos.y);

            if (behaviour != null)
            {
                return behaviour.Center;
            }

            // An ID with no matching socket falls back to the world origin.
            return Vector3.zero;
        }
        
        public Vector3 GetFillVector(Vector3 gridPos)
        {
            var behaviour = GetSocketByID((int) gridPos.y);

            if (behaviour != null)
            {
                return behaviour.Back;
            }

            // An ID with no matching socket falls back to a forward fill direction.
            return Vector3.forward;
        }

        public SocketBehaviour GetSocketByID(long id)
        {
            return Sockets.FirstOrDefault(socketBehaviour => socketBehaviour.ID == id);
        }
        
        
        public SocketBehaviour GetNearest(Vector3 position, string category)
        {
            var min = float.MaxValue;
            SocketBehaviour result = null;
            // Linear scan that skips invalid sockets and sockets that refuse the category. The
            // strict less-than keeps the first of equally near sockets, and the result is null
            // when nothing qualifies.
            foreach (var socket in Sockets)
            {
                if (!socket.IsValidate)
                {
                    continue;
                }
                if (socket.IsAllowCategory(category))
                {
                    var dis = Vector3.Distance(position, socket.Center);

                    if (dis < min)
                    {
                        result = socket;
                        min = dis;
                    }
                }
            }

            return result;
        }



        public void ResetSortID(List<SocketBehaviour> datas)
        {
            if (_socketBehaviours == null)
                _socketBehaviours = new List<SocketBehaviour>();
            // Replaces the cached socket list with the given order and numbers each socket by its
            // index. For datas [A, B, C] the sort IDs become 0, 1, 2, which is the order that next
            // and previous steps follow.
            _socketBehaviours.Clear();
            _socketBehaviours.AddRange(datas);
            for (var index = 0; index < datas.Count; index++)
            {
                var socket = datas[index];
                socket.mSortID = index;
            }
        }

        public Vector3 NextSocketPosition(Vector3 pos, string category)
        {
            var posSocket = GetNearest(pos, category);

            // With no eligible socket the input position is returned unchanged; it is a world
            // position, not an encoded one.
            if (posSocket == null)
                return pos;

            var socket = FindNextSocket(posSocket.ID, category);
            return new Vector3(0, socket.ID, 0);
        }

        public Vector3 ForeSocketPosition(Vector3 pos, string category)
        {
            var posSocket = GetNearest(pos, category);

            if (posSocket == null)
                return pos;

            var socket = FindForeSocket(posSocket.ID, category);

            return new Vector3(0, socket.ID, 0);
        }

        public SocketBehaviour FindNextSocket(long id, string category)
        {
            if (GetSocketByID(id) == null)
            {
                return null;
            }

            // The pooled list goes back to the pool when the using scope ends, so it must not
            // escape this method; only an element of it is returned.
            using var temp = ListPool<SocketBehaviour>.Get(out var areas);
            GetSmapSocketList(category, areas);
            // The index is taken in the filtered, sorted list; with sort IDs 0, 1, 2 for A, B, C,
            // the next socket after C wraps to A.
            var index = areas.FindIndex(p => p.ID == id);
            return index == areas.Count - 1 ? areas[0] : areas[index + 1];
        }

        public SocketBehaviour FindForeSocket(long id, string category)
        {
            if (GetSocketByID(id) == null)
            {
                return null;
            }

            using var temp = ListPool<SocketBehaviour>.Get(out var areas);
            GetSmapSocketList(category, areas);
            var index = areas.FindIndex(p => p.ID == id);
            // From the first entry the previous step wraps to the last one, using the
            // index-from-end operator.
            return index == 0 ? areas[^1] : areas[index - 1];
        }
        
        public void GetSmapSocketList(string category, List<SocketBehaviour> areas)
        {
            // Only valid sockets that allow the category are added. The list is appended to, not
            // cleared, so callers pass an empty pooled list.
            areas.AddRange(Sockets.Where(area => area.IsValidate && area.IsAllowCategory(category)));
            areas.Sort((a, b) => a.mSortID.CompareTo(b.mSortID));
        }
        
        public Vector3 GetDefaultGridPoint(out Vector3 forward)
        {
            var socket = Sockets[1];
            forward = socket.Back;
            if (!socket)
                return default;
            return new Vector3(0f, socket.ID, 0f);
        }
    }
}
