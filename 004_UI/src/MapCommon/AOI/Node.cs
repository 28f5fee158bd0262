/*
 * One element of a doubly linked list sorted by Pos along one axis and shared by all entities.
 * Normal nodes mark an entity's coordinate and sentinel nodes mark a trigger's lower and upper
 * bound; when a normal node and another entity's sentinel pass each other during Insert,
 * ForwardNode or BackNode, the sentinel's OnEnterEvent or OnLeaveEvent is raised with the normal
 * node. Nodes with the same EntityID are passed over without events. Callers change Pos first and
 * then call ForwardNode or BackNode to restore the order.
 */
using System;

namespace MapCommon.AOI
{
    public class Node
    {
        public long EntityID;
        public Node PreNode;
        public Node NextNode;
        public float Pos;
        public NodeTypeEnum NodeType;
        public Action<Node> OnEnterEvent;
        public Action<Node> OnLeaveEvent;

        /// <summary>
        /// 从起始节点遍历直到自身节点位置，新增插入链表 加入到trigger的回调
        /// </summary>
        /// <param name="startNode"></param>
        /// <returns></returns>
        public Node Insert(Node startNode)
        {
            Node lastNode = null;
            while (startNode != null)
            {
                // Walks forward past every node with a smaller Pos; a node with equal Pos stops
                // the walk and this node goes in front of it. The walk never goes back, so
                // startNode must not lie beyond the target position.
                if (startNode.Pos < Pos)
                {
                    lastNode = startNode;
                    if (startNode.EntityID == EntityID)
                    {
                        startNode = startNode.NextNode;
                        continue;
                    }
                    // A right sentinel passing another entity's normal node raises its own enter
                    // event, and a normal node passing a left sentinel raises that sentinel's; the
                    // trigger then checks both axes itself.
                    if (startNode.NodeType == NodeTypeEnum.NormalNode && NodeType == NodeTypeEnum.RightSentinel)
                    {
                        OnEnterEvent?.Invoke(startNode);
                    }
                    if (startNode.NodeType == NodeTypeEnum.LeftSentinel && NodeType == NodeTypeEnum.NormalNode)
                    {
                        startNode.OnEnterEvent?.Invoke(this);
                    }
                    startNode = startNode.NextNode;
                }
                else
                {
                    // Despite its name, InsertAfter links this node immediately before startNode.
                    InsertAfter(startNode);
                    break;
                }
            }
            // If the whole list is smaller than Pos the node is linked after the last node; the
            // caller gets null back.
            if (startNode == null && lastNode != null)
                InsertBefore(lastNode);
            return startNode;
        }

        /// <summary>
        /// 从自身节点向后遍历，直到新位置大于遍历节点位置，并移除，重新插入链表 触发trigger的回调
        /// </summary>
        public void ForwardNode()
        {
            // Runs after Pos was raised; nodes with Pos less than or equal to the new Pos are
            // passed, so ties end up behind this node, and if NextNode is already null nothing
            // changes.
            var curNode = NextNode;
            Node lastNode = null;
            var id = EntityID;
            while (true)
            {
                // Reaching the tail relinks the node after the last node of the list.
                if (curNode == null)
                {
                    if (lastNode == null)
                        return;
                    Remove();
                    InsertBefore(lastNode);
                    return;
                }
                // E.g. a normal node moved from 85 to 95 passes another entity's left sentinel at
                // 90 and raises that sentinel's enter event.
                if (Pos < curNode.Pos)
                    break;
                lastNode = curNode;
                if (curNode.EntityID == id)
                {
                    curNode = curNode.NextNode;
                    continue;
                }
                //在新位置之前的触发节点是移到新位置之后的 发送离开事件
                if (NodeType == NodeTypeEnum.NormalNode)
                {
                    if (curNode.NodeType == NodeTypeEnum.LeftSentinel)
                    {
                        curNode.OnEnterEvent?.Invoke(this);
                    }
                    if (curNode.NodeType == NodeTypeEnum.RightSentinel)
                    {
                        curNode.OnLeaveEvent?.Invoke(this);
                    }
                }
                //移动的单位离开新位置之前的触发节点 发送进入事件
                if (curNode.NodeType == NodeTypeEnum.NormalNode)
                {
                    if (NodeType == NodeTypeEnum.LeftSentinel)
                    {
                        OnLeaveEvent?.Invoke(curNode);
                    }
                    if (NodeType == NodeTypeEnum.RightSentinel)
                    {
                        OnEnterEvent?.Invoke(curNode);
                    }
                }
                curNode = curNode.NextNode;
            }

            // Links this node just before the first node whose Pos is larger.
            Remove();
            InsertAfter(curNode);
        }

        public void BackNode()
        {
            // Mirror of ForwardNode for a lowered Pos, passing nodes with Pos greater than or
            // equal; e.g. a normal node moved from 115 to 105 passes a right sentinel at 110 and
            // raises that sentinel's enter event.
            var curNode = PreNode;
            Node lastNode = null;
            var id = EntityID;
            while (true)
            {
                // Reaching the head relinks the node before the first node of the list.
                if (curNode == null)
                {
                    if (lastNode == null)
                        return;
                    Remove();
                    InsertAfter(lastNode);
                    return;
                }
                if (Pos > curNode.Pos)
                    break;
                lastNode = curNode;
                if (curNode.EntityID == id)
                {
                    curNode = curNode.PreNode;
                    continue;
                }
                //在新位置之后的触发节点是移到新位置之前的 发送离开事件
                if (NodeType == NodeTypeEnum.NormalNode)
                {
                    if (curNode.NodeType == NodeTypeEnum.LeftSentinel)
                    {
                        curNode.OnLeaveEvent?.Invoke(this);
                    }
                    if (curNode.NodeType == NodeTypeEnum.RightSentinel)
                    {
                        curNode.OnEnterEvent?.Invoke(this);
                    }
                }
                //移动的单位进入新位置之前的触发节点 发送进入事件
                if (curNode.NodeType == NodeTypeEnum.NormalNode)
                {
                    if (NodeType == NodeTypeEnum.LeftSentinel)
                    {
                        OnEnterEvent?.Invoke(curNode);
                    }
                    if (NodeType == NodeTypeEnum.RightSentinel)
                    {
                        OnLeaveEvent?.Invoke(curNode);
                    }
                }
                curNode = curNode.PreNode;
            }

            // Links this node just after the first node whose Pos is smaller.
            Remove();
            InsertBefore(curNode);
        }

        /// <summary>
        /// Joins the neighbours and clears both links; on a node that is not linked it changes
        /// nothing.
        /// </summary>
        public void Remove()
        {
            if (PreNode != null)
            {
                PreNode.NextNode = NextNode;
            }
            if (NextNode != null)
            {
                NextNode.PreNode = PreNode;
            }
            PreNode = null;
            NextNode = null;
        }

        /// <summary>
        /// Despite its name, this links the node immediately after preNode; the walks use it when
        /// they run past the tail.
        /// </summary>
        private void InsertBefore(Node preNode)
        {
            NextNode = preNode.NextNode;
            PreNode = preNode;
            if (preNode.NextNode != null)
                preNode.NextNode.PreNode = this;
            preNode.NextNode = this;
        }

        /// <summary>
        /// Despite its name, this links the node immediately before nextNode.
        /// </summary>
        private void InsertAfter(Node nextNode)
        {
            NextNode = nextNode;
            PreNode = nextNode.PreNode;
            if (nextNode.PreNode != null)
                nextNode.PreNode.NextNode = this;
            nextNode.PreNode = this;
        }
    }
}
