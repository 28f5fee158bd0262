/*
 * Owns all list nodes of one entity in the AOI manager's X and Z sorted lists: one normal node at
 * the entity's own coordinate per axis, plus a left and a right sentinel per axis for each trigger
 * tag. XNodeLists and ZNodeLists gather these per axis, and TriggerNode appends its sentinels
 * there when it is created. Enter sorts them and links each into the shared list from a landmark
 * node, UpdatePosition rewrites their positions and walks them to their new places, and Leave
 * unlinks them. Crossings along the way fire the sentinels' events, which end in the proxy's
 * AddNode and LeaveNode.
 */
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using UnityEngine;

namespace MapCommon.AOI
{
    public class EntityRangeListNode
    {
        private AOIManager mAOIManager;

        public Node XNode { get; private set; }
        public Node ZNode { get; private set; }
        public List<Node> XNodeLists { get; private set; }
        public List<Node> ZNodeLists { get; private set; }
        public AOIProxy Proxy { get; private set; }
        public long EntityID { get; private set; }
        public Dictionary<ulong, TriggerNode> TriggerNodes { get; private set; }
        /// <summary>
        /// Position the nodes were last placed at; during UpdatePosition it still holds the old
        /// position until the walks end, and TriggerNode.SetTriggerRadius reads it.
        /// </summary>
        public Vector3 CurPos { get; private set; }

        /// <summary>
        /// Read from the list nodes, so inside UpdatePosition these already return the new
        /// coordinates while the nodes are still being walked.
        /// </summary>
        public float PosX => XNode.Pos;
        public float PosZ => ZNode.Pos;

        public EntityRangeListNode(AOIManager mgr, AOIProxy proxy, Vector3 pos)
        {
            Proxy = proxy;
            mAOIManager = mgr;
            EntityID = proxy.EntityID;
            TriggerNodes = new Dictionary<ulong, TriggerNode>();
            CurPos = pos;

            XNodeLists = new List<Node>();
            ZNodeLists = new List<Node>();
            XNode = AOIManager.InitNode(EntityID, pos.x, NodeTypeEnum.NormalNode);
            XNodeLists.Add(XNode);
            ZNode = AOIManager.InitNode(EntityID, pos.z, NodeTypeEnum.NormalNode);
            ZNodeLists.Add(ZNode);
        }

        /// <summary>
        /// A duplicate tag is logged and ignored, keeping the existing radius; the new trigger's
        /// callbacks go straight to the proxy's AddNode and LeaveNode.
        /// </summary>
        public void AddTrigger(ulong tag, float radius)
        {
            if (TriggerNodes.ContainsKey(tag))
            {
                D.I?.Error($"EntityID: {EntityID} tag: {tag}, radius: {radius} found same tag");
                return;
            }

            var trigger = new TriggerNode(this, CurPos, tag, radius);
            trigger.OnAddNode += Proxy.AddNode;
            trigger.OnLeaveNode += Proxy.LeaveNode;
            TriggerNodes[tag] = trigger;
        }

        /// <summary>
        /// Unsubscribes the proxy, unlinks and drops the four sentinels through TriggerNode.Remove,
        /// then forgets the tag; a missing tag is only logged.
        /// </summary>
        public void RemoveTrigger(ulong tag)
        {
            if (!TriggerNodes.TryGetValue(tag, out var trigger))
            {
                D.I?.Error($"EntityID: {EntityID} tag: {tag} is not existed");
                return;
            }
            trigger.OnAddNode -= Proxy.AddNode;
            trigger.OnLeaveNode -= Proxy.LeaveNode;
            trigger.Remove();
            TriggerNodes.Remove(tag);
        }

        /// <summary>
        /// An unknown tag falls back to AddTrigger; otherwise only the sentinel positions are
        /// recomputed from CurPos with the new radius.
        /// </summary>
        public void UpdateTrigger(ulong tag, float radius)
        {
            if (!TriggerNodes.TryGetValue(tag, out var trigger))
            {
                AddTrigger(tag, radius);
                return;
            }
            trigger.SetTriggerRadius(radius);
        }

        /// <summary>
        /// Sorting first lets the nodes be inserted in ascending order from the same landmark, e.g.
        /// with radius 10 at x=50 the X nodes go in as 40, 50, 60.
        /// </summary>
        public void Enter()
        {
            SortNodeList();
            var xStartNode = mAOIManager.GetLandMarkNode(CurPos.x, DirectionEnum.XDirect);
            NodeEnter(xStartNode, DirectionEnum.XDirect);
            var zStartNode = mAOIManager.GetLandMarkNode(CurPos.z, DirectionEnum.ZDirect);
            NodeEnter(zStartNode, DirectionEnum.ZDirect);
        }

        /// <summary>
        /// 目前实现是从自身节点向后遍历，直到新位置大于遍历节点位置，并移除，重新插入链表 触发trigger的回调
        /// </summary>
        public void UpdatePosition(Vector3 pos)
        {
            // Only the sign of each delta is used: it picks which way UpdateNodes walks that axis,
            // and a zero delta leaves that axis untouched. Moving from (0,0,0) to (5,0,-3) walks X
            // forward and Z back.
            float xDir = pos.x - CurPos.x;
            float zDir = pos.z - CurPos.z;

            // All positions, sentinels included, are written before any node is relinked, so every
            // walk compares against final values.
            XNode.Pos = pos.x;
            ZNode.Pos = pos.z;

            foreach (var kv in TriggerNodes)
            {
                kv.Value.UpdatePosition(pos);
            }

            UpdateNodes(DirectionEnum.XDirect, xDir);
            UpdateNodes(DirectionEnum.ZDirect, zDir);
            CurPos = pos;
        }

        public void Leave()
        {
            // The two normal nodes are unlinked but stay in XNodeLists and ZNodeLists, unlike the
            // sentinels.
            XNode.Remove();
            ZNode.Remove();

            // Iterates over a copy of the keys because RemoveTrigger deletes from TriggerNodes,
            // which would break a live enumeration.
            var tags = TriggerNodes.Keys.ToArray();
            foreach (var tag in tags)
            {
                RemoveTrigger(tag);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public AOIProxy GetProxy(long entityID)
        {
            return mAOIManager.GetProxy(entityID);
        }

        /// <summary>
        /// Only drops references and clears the per-axis lists; unlinking from the shared lists is
        /// Leave's job, so Leave has to run before this.
        /// </summary>
        public void Destroy()
        {
            XNodeLists.Clear();
            ZNodeLists.Clear();
            XNode = null;
            ZNode = null;
            EntityID = 0;
            Proxy = null;
            mAOIManager = null;
        }

        private void SortNodeList()
        {
            XNodeLists.Sort((a, b) =>
            {
                return a.Pos.CompareTo(b.Pos);
            });

            ZNodeLists.Sort((a, b) =>
            {
                return a.Pos.CompareTo(b.Pos);
            });
        }

        /// <summary>
        /// Forward moves relink the highest node first and back moves the lowest first, so the node
        /// leading in the direction of travel moves before the ones behind it; this relies on the
        /// order set by SortNodeList.
        /// </summary>
        private void UpdateNodes(DirectionEnum direction, float dir)
        {
            var nodeLists = direction == DirectionEnum.XDirect ? XNodeLists : ZNodeLists;
            if (dir > 0)
            {
                int count = nodeLists.Count;
                for (int i = 0; i < count; i++)
                {
                    nodeLists[count - 1 - i].ForwardNode();
                }
            }
            else if (dir < 0)
            {
                int count = nodeLists.Count;
                for (int i = 0; i < count; i++)
                {
                    nodeLists[i].BackNode();
                }
            }
        }

        /// <summary>
        /// 里面有插入出重新插入 出现2次插入自己的情况，所以把预测之后节点的插入和当前节点的插入时机分开
        /// </summary>
        /// <param name="startNode"></param>
        /// <param name="direction"></param>
        private void NodeEnter(Node startNode, DirectionEnum direction)
        {
            var nodeLists = direction == DirectionEnum.XDirect ? XNodeLists : ZNodeLists;
            foreach (var node in nodeLists)
            {
                node.Insert(startNode);
            }
        }
    }
}
