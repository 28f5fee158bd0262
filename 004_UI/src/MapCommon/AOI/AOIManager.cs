/*
 * Tracks area-of-interest proxies on a rectangular map and indexes the X and Z axes with evenly
 * spaced landmark nodes. The constructor stores the map bounds. For each axis it builds a doubly
 * linked chain of landmarks spaced MAX_AOI_RADIUS apart, running from one radius before the map to
 * one radius past it, and keeps each landmark in a list for binary search. Proxies are held by
 * entity ID in a dictionary. Changes are flagged with NotifyProxyChanged and delivered later in a
 * batch by HandleChangeProxies, and Destroy tears down every proxy and drops both chains.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Collections.Generic;
using GARBEZO;
using alteria;

namespace MapCommon.AOI
{
    public class AOIManager
    {
        public float Width { get; private set; }
        public float Length { get; private set; }

        private Node mXNodeList;
        private Node mZNodeList;
        /// <summary>
        /// Landmarks in ascending position order, the order GetLandMarkNode's binary search relies
        /// on.
        /// </summary>
        private List<Node> mXLandMarkList = new List<Node>();
        private List<Node> mZLandMarkList = new List<Node>();

        private const float MAX_AOI_RADIUS = MapConst.MAX_AOI_RADIUS;
        private Dictionary<long, AOIProxy> mProxyManager = new Dictionary<long, AOIProxy>();
        private float mXLeft;
        private float mXRight;
        private float mZLeft;
        private float mZRight;
        private HashSet<long> mCacheChangeEntityIDs = new HashSet<long>();

        public AOIManager(float width, float length, Vector3 center)
        {
            Width = width;
            Length = length;

            mXLeft = center.x - width / 2;
            mXRight = center.x + width / 2;
            mZLeft = center.z - length / 2;
            mZRight = center.z + length / 2;

            // The chain starts one MAX_AOI_RADIUS before the left edge and, through
            // InitLandMarkList, runs to one radius past the right edge.
            mXNodeList = InitNode(0, center.x - width / 2 - MAX_AOI_RADIUS, NodeTypeEnum.LandMark);
            mZNodeList = InitNode(0, center.z - length / 2 - MAX_AOI_RADIUS, NodeTypeEnum.LandMark);

            InitLandMarkList(DirectionEnum.XDirect);
            InitLandMarkList(DirectionEnum.ZDirect);
        }

        public static Node InitNode(long entityID, float Pos, NodeTypeEnum nodeType)
        {
            Node node = new Node();
            node.EntityID = entityID;
            node.Pos = Pos;
            node.NodeType = nodeType;
            return node;
        }

        private void InitLandMarkList(DirectionEnum direction)
        {
            Node curNode = null;
            List<Node> nodeList = null;
            float pos = 0;
            float length = 0;
            if (direction == DirectionEnum.XDirect)
            {
                curNode = mXNodeList;
                mXLandMarkList.Add(curNode);
                nodeList = mXLandMarkList;
                pos = curNode.Pos;
                length = mXRight + MAX_AOI_RADIUS;
            } else if (direction == DirectionEnum.ZDirect)
            {
                curNode = mZNodeList;
                mZLandMarkList.Add(curNode);
                nodeList = mZLandMarkList;
                pos = curNode.Pos;
                length = mZRight + MAX_AOI_RADIUS;
            }
            else
            {
                D.I?.Assert(false, "material is null.");
            }

            // Example: center.x 0, width 800 and radius 400 give a head at -800 and landmarks at
            // -400, 0, 400 and 800. The 800 is kept because only positions strictly above the
            // limit of 800 stop the loop.
            while (true)
            {
                pos += MAX_AOI_RADIUS;
                if (pos > length)
                {
                    break;
                }

                Node node = InitNode(0, pos, NodeTypeEnum.LandMark);
                curNode.NextNode = node;
                node.PreNode = curNode;
                curNode = node;
                nodeList.Add(curNode);
            }
        }

        /// <summary>
        /// Binary-searches for the largest landmark at or below pos, counting a match within 0.001
        /// as equal. It then steps back one more landmark unless already at index 0. With the
        /// landmarks above, pos 100 ends the search at index 2 (position 0) and returns index 1
        /// (position -400), while pos -800 matches index 0 and returns it.
        /// </summary>
        public Node GetLandMarkNode(float pos, DirectionEnum direction)
        {
            List<Node> landMarkList = direction == DirectionEnum.XDirect ? mXLandMarkList : mZLandMarkList;

            var left = 0;
            var right = landMarkList.Count - 1;

            while (left <= right)
            {
                var middle = (left + right) / 2;
                Node node = landMarkList[middle];
                if (System.Math.Abs(node.Pos - pos) < 0.001)
                {
                    right = middle;
                    break;
                }

                if (node.Pos < pos)
                {
                    left = middle + 1;
                }
                else
                {
                    right = middle - 1;
                }
            }

            if (right > 0)
                right--;

            return landMarkList[right];
        }

        public void Leave(AOIProxy proxy)
        {
            // Only removes the proxy from the table; unlike Destroy, it does not call the proxy's
            // Destroy.
            DelProxy(proxy.EntityID);
        }

        public bool CheckInMap(Vector3 pos)
        {
            // Bounds are inclusive and use the map edges only, not the padded landmark range.
            if (pos.x >= mXLeft && pos.x <= mXRight
                                && pos.z >= mZLeft && pos.z <= mZRight)
            {
                return true;
            }

            return false;
        }

        public void NotifyProxyChanged(long entityID)
        {
            // The set drops duplicates, so many notifications for one entity between flushes
            // produce one delivery.
            mCacheChangeEntityIDs.Add(entityID);
        }

        /// <summary>
        /// Delivers each flagged proxy's pending enter set, then its leave set, to the proxy's
        /// events and clears both. IDs with no proxy are skipped, and the flag set is emptied at
        /// the end.
        /// </summary>
        public void HandleChangeProxies(long entityID)
        {
            foreach (long id in mCacheChangeEntityIDs)
            {
                AOIProxy proxy = GetProxy(id);
                if (proxy == null)
                    continue;
                if (proxy.EnterSet.Count > 0)
                {
                    // Handlers receive the live set, which is cleared right after, so they must
                    // copy anything they keep.
                    proxy.OnUnitsEnterAOIEvent?.Invoke(proxy.EnterSet);
                    proxy.EnterSet.Clear();
                }

                if (proxy.LeaveSet.Count > 0)
                {
                    proxy.OnUnitsLeaveAOIEvent?.Invoke(proxy.LeaveSet);
                    proxy.LeaveSet.Clear();
                }
            }

            mCacheChangeEntityIDs.Clear();
        }

        public void PrintNodeInfo()
        {
            Node cur = mXNodeList;
            while (cur != null)
            {
                D.I?.Info($"XNodeList: EntityID:{cur.EntityID}, Pos: {cur.Pos}, Type: {cur.NodeType}");
                cur = cur.NextNode;
            }
            D.I?.Info("XNodeList end");

            cur = mZNodeList;
            while (cur != null)
            {
                D.I?.Info($"mZNodeList: EntityID:{cur.EntityID}, Pos: {cur.Pos}, Type: {cur.NodeType}");
                cur = cur.NextNode;
            }
            D.I?.Info("ZNodeList end");
        }

        public void Destroy()
        {
            foreach (AOIProxy proxy in mProxyManager.Values)
            {
                proxy.Destroy();
            }
            mProxyManager.Clear();
            mXLandMarkList.Clear();
            mZLandMarkList.Clear();
            mCacheChangeEntityIDs.Clear();
            mXNodeList = null;
            mZNodeList = null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public AOIProxy GetProxy(long id)
        {
            // A missing ID leaves proxy at its default, so the method returns null.
            mProxyManager.TryGetValue(id, out var proxy);
            return proxy;
        }

        public AOIProxy AddProxy(long id)
        {
            var proxy = new AOIProxy(this, id);
            // Dictionary.Add throws if the ID is already registered.
            mProxyManager.Add(id, proxy);
            return proxy;
        }

        public void DelProxy(long id)
        {
            mProxyManager?.Remove(id);
        }
    }
}
