/*
 * Models one tagged trigger as a square of half-width TriggerRadius around its master entity, kept
 * as a left and a right sentinel node on each of the X and Z lists. All four sentinels' enter and
 * leave events land in OnEnterEvent and OnLeaveEvent here. Those look up the crossing entity's
 * proxy and pass it on through OnAddNode or OnLeaveNode only when the tag matches, the two-axis
 * test agrees and CheckVisible allows it. Crossing one axis bound says nothing about the other
 * axis, hence the full test on every event.
 */
using System;
using UnityEngine;

namespace MapCommon.AOI
{
    public class TriggerNode
    {
        public Node XLeftNode;
        public Node XRightNode;
        public Node ZLeftNode;
        public Node ZRightNode;
        public long EntityID { get; private set; }
        public ulong TriggerTag { get; private set; }
        public Action<ulong, AOIProxy> OnAddNode;
        public Action<ulong, AOIProxy> OnLeaveNode;
        public float TriggerRadius { get; private set; }

        private EntityRangeListNode mMaster;

        /// <summary>
        /// The four sentinels are appended to the master's node lists here; linking them into the
        /// shared lists is done by EntityRangeListNode.Enter, which walks those lists.
        /// </summary>
        public TriggerNode(EntityRangeListNode master, Vector3 pos, ulong tag, float radius)
        {
            mMaster = master;
            EntityID = mMaster.EntityID;
            TriggerTag = tag;
            TriggerRadius = radius;

            XLeftNode = AOIManager.InitNode(EntityID, pos.x - radius, NodeTypeEnum.LeftSentinel);
            mMaster.XNodeLists.Add(XLeftNode);
            XRightNode = AOIManager.InitNode(EntityID, pos.x + radius, NodeTypeEnum.RightSentinel);
            mMaster.XNodeLists.Add(XRightNode);
            ZLeftNode = AOIManager.InitNode(EntityID, pos.z - radius, NodeTypeEnum.LeftSentinel);
            mMaster.ZNodeLists.Add(ZLeftNode);
            ZRightNode = AOIManager.InitNode(EntityID, pos.z + radius, NodeTypeEnum.RightSentinel);
            mMaster.ZNodeLists.Add(ZRightNode);

            XLeftNode.OnEnterEvent += OnEnterEvent;
            XRightNode.OnEnterEvent += OnEnterEvent;
            ZLeftNode.OnEnterEvent += OnEnterEvent;
            ZRightNode.OnEnterEvent += OnEnterEvent;

            XLeftNode.OnLeaveEvent += OnLeaveEvent;
            XRightNode.OnLeaveEvent += OnLeaveEvent;
            ZLeftNode.OnLeaveEvent += OnLeaveEvent;
            ZRightNode.OnLeaveEvent += OnLeaveEvent;
        }

        public void SetTriggerRadius(float radius)
        {
            TriggerRadius = radius;
            UpdatePosition(mMaster.CurPos);
        }

        /// <summary>
        /// Only rewrites sentinel positions; relinking them happens in
        /// EntityRangeListNode.UpdateNodes, which walks each node on from its current link.
        /// </summary>
        public void UpdatePosition(Vector3 pos)
        {
            XLeftNode.Pos = pos.x - TriggerRadius;
            XRightNode.Pos = pos.x + TriggerRadius;
            ZLeftNode.Pos = pos.z - TriggerRadius;
            ZRightNode.Pos = pos.z + TriggerRadius;
        }

        /// <summary>
        /// The sentinels leave the master's lists first so a later UpdateNodes no longer walks
        /// them; the callbacks are cleared last.
        /// </summary>
        public void Remove()
        {
            mMaster.XNodeLists.Remove(XLeftNode);
            mMaster.XNodeLists.Remove(XRightNode);
            XLeftNode.Remove();
            XRightNode.Remove();

            mMaster.ZNodeLists.Remove(ZLeftNode);
            mMaster.ZNodeLists.Remove(ZRightNode);
            ZLeftNode.Remove();
            ZRightNode.Remove();

            XLeftNode.OnEnterEvent -= OnEnterEvent;
            XRightNode.OnEnterEvent -= OnEnterEvent;
            ZLeftNode.OnEnterEvent -= OnEnterEvent;
            ZRightNode.OnEnterEvent -= OnEnterEvent;

            XLeftNode.OnLeaveEvent -= OnLeaveEvent;
            XRightNode.OnLeaveEvent -= OnLeaveEvent;
            ZLeftNode.OnLeaveEvent -= OnLeaveEvent;
            ZRightNode.OnLeaveEvent -= OnLeaveEvent;
            OnAddNode = null;
            OnLeaveNode = null;
        }

        /// <summary>
        /// Square test, inclusive on both axes, using the entities' current node positions: with
        /// radius 100, offsets (70, 90) count as inside although the straight-line distance is
        /// about 114.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private bool InAOIRadius(AOIProxy proxy)
        {
            return Mathf.Abs(proxy.PosX - mMaster.PosX) <= TriggerRadius && Mathf.Abs(proxy.PosZ - mMaster.PosZ) <= TriggerRadius;
        }

        /// <summary>
        /// Tags are bit masks: trigger tag 2 matches AOITag 3 (2 &amp; 3 = 2) but not AOITag 4 (2
        /// &amp; 4 = 0).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private bool CheckTriggerTag(AOIProxy proxy)
        {
            return (TriggerTag & proxy.AOITag) != 0;
        }

        /// <summary>
        /// A crossing entity without a proxy is ignored. With radius 100 around (0,0), an entity
        /// moving along z=150 across x=-100 crosses the X left sentinel but gets no AddNode, since
        /// its Z offset of 150 exceeds 100.
        /// </summary>
        private void OnEnterEvent(Node node)
        {
            var targetProxy = mMaster.GetProxy(node.EntityID);
            if (targetProxy == null)
                return;
            if (CheckTriggerTag(targetProxy) && InAOIRadius(targetProxy) && mMaster.Proxy.CheckVisible(targetProxy))
            {
                OnAddNode?.Invoke(TriggerTag, targetProxy);
            }
        }

        /// <summary>
        /// A leave is reported only when the entity is outside on at least one axis; if
        /// CheckVisible now fails, no leave is sent either.
        /// </summary>
        private void OnLeaveEvent(Node node)
        {
            var targetProxy = mMaster.GetProxy(node.EntityID);
            if (targetProxy == null)
                return;
            if (CheckTriggerTag(targetProxy) && !InAOIRadius(targetProxy) && mMaster.Proxy.CheckVisible(targetProxy))
            {
                OnLeaveNode?.Invoke(TriggerTag, targetProxy);
            }
        }
    }
}
