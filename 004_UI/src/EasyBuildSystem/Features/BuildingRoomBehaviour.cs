/*
 * Defines an axis-aligned rectangular edit area for a room, flattened to the XZ plane. It is
 * anchored at the object's world position plus a serialized offset and spans the serialized size;
 * the object's rotation is not applied. Other objects are tested against this rectangle either by
 * their pivot point or by their collider's bounds, and random points can be sampled inside it. The
 * class also exposes the room's ID and state, an outline object hidden on Awake, and a lazily
 * created child transform for UI placement.
 */
using UnityEngine;

namespace EasyBuildSystem.Features
{
    /// <summary>
    /// 这等同于是区域块，允许和已存在的墙壁范围进行检测，这样可以满足只能在对应区域摆放道具。
    /// 墙壁范围=房间范围
    /// 
    /// 会去判断编辑区域 不是判断摆放区域!
    /// 
    /// /// </summary>
    public class RoomBehaviour : BuildBehaviour
    {
        Transform uiRoot;
        public RoomState mRoomState;
        public GameObject mRangeStroke;
        
        public Transform UIFollowRoot
        {
            get
            {
                // Reuses an existing child named UIRoot. Only when none exists is one created,
                // placed at the centre of the edit area in local coordinates.
                if (uiRoot==null)
                {
                    uiRoot = transform.Find("UIRoot");
                    if (uiRoot==null)
                    {
                        uiRoot = new GameObject("UIRoot").transform;
                        uiRoot.SetParent(transform);
                        uiRoot.localRotation = Quaternion.identity;
                        uiRoot.localScale = Vector3.one;
                        uiRoot.localPosition = mRoomEditAreaData.size * 0.5f+mRoomEditAreaData.offset;
                    }
                }
                return uiRoot;
            }
        }

        public void SetRangeStrokeVisible(bool visible)
        {
            if (mRangeStroke == null)
            {
                return;
            }
            mRangeStroke.SetActive(visible);
        }

        [SerializeField]
        RoomEditAreaData mRoomEditAreaData;

        public RoomIDParser RoomID = new RoomIDParser();
        public override IDStaticParser StaticID { get { return RoomID; } }

        /// <summary>
        /// The parser's ID is cast to int.
        /// </summary>
        public int roomID
        {
            get
            {
                return (int)RoomID.ID;
            }
        }

        private void Awake()
        {
            SetRangeStrokeVisible(false);
        }

        public override int GetStaticTypeID()
        {
            return 0;
        }

        protected override void DrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireCube(transform.position + mRoomEditAreaData.size / 2f + mRoomEditAreaData.offset, mRoomEditAreaData.size);
        }

        /// <summary>
        /// World-space centre of the edit area is the anchor corner plus half the size: a position
        /// of (0,0,0), an offset of (1,0,1) and a size of (4,3,6) give (3,1.5,4).
        /// </summary>
        public Vector3 Center {
            get {
                return transform.position+mRoomEditAreaData.offset+mRoomEditAreaData.size /2;
            }
        }

        /// <summary>
        /// The parameter shadows the component's own transform, so both branches test the passed
        /// object. ContainsCenter uses only its pivot's X and Z, while IntersectsOrContainsRect
        /// needs a Collider on it. Any other value returns false.
        /// </summary>
        public bool BelongRoom(Transform transform,CheckRoomType checkRoomType)
        {
            switch (checkRoomType)
            {
                case CheckRoomType.ContainsCenter:
                    return IsInEditRect(transform.position);
                case CheckRoomType.IntersectsOrContainsRect:
                    return IsEditOverlap(transform.GetComponent<Collider>());
                default:
                    return false;
            }
            
        }

        /// <summary>
        /// Height is ignored; only X and Z are tested.
        /// </summary>
        public bool IsInEditRect(Vector3 point)
        {
            return GetEditRectangle().Contains(point.x, point.z);
        }

        /// <summary>
        /// 获取随机位置
        /// </summary>
        /// <returns></returns>
        public Vector3 RandomPosition()
        {
            // Samples uniformly inside the rectangle and sets Y to 0. For example, X=10, Y=4, W=6,
            // H=2 with ratios 0.5 and 0.25 gives (13, 0, 4.5).
            var rect = GetEditRectangle();
            float ratioX = UnityEngine.Random.Range(0f, 1f);
            float ratioZ = UnityEngine.Random.Range(0f, 1f);
            return new Vector3((float)(ratioX* rect.Width+ rect.X),0,(float)(ratioZ * rect.Height + rect.Y));
        }

        /// <summary>
        /// The rectangle starts at the anchor corner and extends size.x along +X and size.z along
        /// +Z, with world Z mapped to the rectangle's Y.
        /// </summary>
        TriangleNet.Geometry.Rectangle GetEditRectangle()
        {
            var editStartPoint =  transform.position+mRoomEditAreaData.offset;
            return new TriangleNet.Geometry.Rectangle(editStartPoint.x, editStartPoint.z, mRoomEditAreaData.size.x, mRoomEditAreaData.size.z);
        }

        /// <summary>
        /// The collider bounds are flattened to XZ. Overlap counts when the rectangles intersect or
        /// when either one fully contains the other.
        /// </summary>
        bool IsEditOverlap(Collider  collider)
        {
            var rectangle = GetEditRectangle();
            var bound = collider.bounds;
            var rect = new TriangleNet.Geometry.Rectangle(bound.min.x, bound.min.z, bound.size.x, bound.size.z);
            return rectangle.Intersects(rect)|| rectangle.Contains(rect) || rect.Contains(rectangle);
        }
    }
}
