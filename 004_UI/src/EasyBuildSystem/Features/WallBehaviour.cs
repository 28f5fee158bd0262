/*
 * Represents a wall whose ID comes from a parser and whose footprint is a serialized box relative
 * to its position. Its sockets and wallpaper pieces are gathered from child objects and sorted by
 * ID. Room membership is delegated to a child BelongBindBehaviour, which computes it lazily on the
 * first query. LookAtUnlockRoom uses that membership to turn the child named Root toward the first
 * adjoining room in the Room state, then resets the bounds of child PerspectiveBindData
 * components.
 */
using System.Collections.Generic;
using System.Linq;

using GameCommon;
using GARBEZO;
using UnityEngine;
using UnityEngine.Serialization;

namespace EasyBuildSystem.Features
{

    public class WallBehaviour : BuildBehaviour
    {
        [System.NonSerialized]
        List<SocketBehaviour> mSocketPieces = null;
        
        public WallIDParser IDParser = new WallIDParser();
        public override IDStaticParser StaticID { get { return IDParser; } }
        public int ID { get { return IDParser.ownID; } }

        public bool DefaultWall;

        public Vector3 OutDirection = Vector3.forward;
        /// <summary>
        /// An offset from the wall's position with no rotation or scale applied: the gizmo and
        /// IsEditOverlap add it to transform.position directly.
        /// </summary>
        [UnityEngine.SerializeField]
        public Bounds boxBounds;

        private BelongBindBehaviour mdata;
        private Transform mRoot;

        public List<SocketBehaviour> SocketPiece
        {
            get { return this.GetBehavioursInChild<SocketBehaviour>(ref mSocketPieces, false); }
        }

        public Bounds BoxBounds
        {
            get { return boxBounds; }
        }
        
        /// <summary>
        /// Uses activeSelf, so a wall under an inactive parent still counts as valid.
        /// </summary>
        public bool IsValidate
        {
            get
            {
                return gameObject.activeSelf;
            }
        }

        public BelongBindBehaviour Data
        {
            get
            {
                return this.GetBehaviourInChild<BelongBindBehaviour>(ref mdata);
            }
        }

        /// <summary>
        /// May make RoomManager compute membership on the first call.
        /// </summary>
        public bool BelongRoom(int roomID)
        {
            return Data.Contains(roomID);
        }
        
        public void LookAtUnlockRoom()
        {
            if(Data == null)
                return;

            // Without a child named Root there is nothing to rotate.
            Transform root = Root;
            if (root == null)
            {
                return;
            }
            var roomids = Data.belongRoomIDs ;
            // Only the first listed room that exists and is in the Room state is used; the loop
            // breaks after it.
            foreach (var roomid in roomids)
            {
                var room = this.GetManager<RoomManager>().GetRoom(roomid);
                if (room != null && room.mRoomState==RoomState.Room)
                {
                    var pos = room.Center;
                    var direct = root.rotation*OutDirection;
                    // The room centre is flattened to the wall's height, so only the horizontal
                    // angle matters. If that angle exceeds 90 degrees, the room lies behind the
                    // rotated OutDirection, and Root turns 180 degrees about Y so that direction
                    // faces the room. A centre directly behind gives 180 degrees and flips; one
                    // straight ahead gives 0 and does not.
                    if (Mathf.Abs( Vector3.SignedAngle(new Vector3(pos.x, transform.position.y, pos.z)-transform.position, direct,Vector3.up)) > 90)
                    {
                        Vector3 euler = root.localRotation.eulerAngles;
                        root.localRotation = Quaternion.Euler(euler.x, euler.y + 180, euler.z);
                    }

                    // Built fresh on every call; bounds are reset only after a room has matched.
                    List<PerspectiveBindData> pList = new List<PerspectiveBindData>();
                    this.GetBehavioursInChild<PerspectiveBindData>(ref pList,false);
                    foreach (var data in pList)
                    {
                        data.ResetBounds();
                    }
                    
                    break;
                }
            }
            
        }
        
        /// <summary>
        /// Cached once found; while no child named Root exists, the lookup repeats on each access.
        /// </summary>
        private Transform Root
        {
            get
            {
                if (mRoot == null)
                {
                    mRoot = transform.Find("Root");
                }

                return mRoot;
            }
        }

        protected override void DrawGizmos()
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireCube(boxBounds.center +transform.position, boxBounds.size);
        }

        /// <summary>
        /// Orders sockets by ascending ID.
        /// </summary>
        class CompareByDistance : IComparer<SocketBehaviour>
        {
            public int Compare(SocketBehaviour x, SocketBehaviour y)
            {
                return x.ID.CompareTo(y.ID);
            }
        }

        /// <summary>
        /// Sorts the list returned by SocketPiece in place, so any holder of that list sees the new
        /// order. An empty list is returned unsorted.
        /// </summary>
        public List<SocketBehaviour> GetSockets()
        {
            var ret = SocketPiece;
            if (ret.Count==0)
            {
                return ret;
            }
            ret.Sort(mSocketByDistance);
            return ret;
        }
        private readonly CompareByDistance mSocketByDistance = new CompareByDistance();


        class PieceBehaviourByDistance : IComparer<PieceBehaviour>
        {
            public int Compare(PieceBehaviour x, PieceBehaviour y)
            {
                return x.ID.CompareTo(y.ID);
            }
        }
        
        /// <summary>
        /// Collects child pieces into a new list, keeps only wallpaper and sorts it by ascending
        /// piece ID.
        /// </summary>
        public List<PieceBehaviour> GetWallPaper()
        {
            var ret = new List<PieceBehaviour>();
            this.GetBehavioursInChild<PieceBehaviour>(ref ret, false);
            ret.RemoveAll( x => (CategoryName)x.category != FurnitureCategory.wallpaper);
            if (ret.Count==0)
            {
                return ret;
            }
            ret.Sort(mPieceByDistance);
            return ret;
        }
        private readonly PieceBehaviourByDistance mPieceByDistance = new PieceBehaviourByDistance();
        /// <summary>
        /// Builds the wall's XZ rectangle from its position plus the box minimum: a position of
        /// (10,0,5), a min of (-1,0,-0.1) and a size of (2,3,0.2) give a rectangle at (9, 4.9) with
        /// width 2 and height 0.2. Only Intersects is tested against the given rectangle.
        /// </summary>
        public bool IsEditOverlap(TriangleNet.Geometry.Rectangle rectangle1)
        {
            var thisPos = transform.position;
            var bounds = boxBounds;
            var rectangle2 = new TriangleNet.Geometry.Rectangle(thisPos.x+bounds.min.x,thisPos.z+bounds.min.z, bounds.size.x, bounds.size.z);
            return rectangle1.Intersects(rectangle2) ;
        }

        public override int GetStaticTypeID()
        {
            return 1;
        }
    }
}
