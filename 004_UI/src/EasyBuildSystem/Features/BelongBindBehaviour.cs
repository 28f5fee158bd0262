/*
 * Records which rooms and walls a placed object belongs to, and fills these lists lazily. A
 * Contains query first runs CheckBelong, which asks RoomManager or WallManager to populate an
 * empty list, and those managers can add entries through AddRoomID and AddWallID. Reset empties
 * only the room list, so the next Contains query recomputes room membership. The class also
 * supplies the category's room data and an enlarged footprint rectangle used for edit-area tests.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace EasyBuildSystem.Features
{
    public class BelongBindBehaviour : BuildBehaviour
    {
        [SerializeField]
        bool checkRoomRange = true;
        [SerializeField]
        bool isCustom = false;
        public FurnitureCategory category;
        RoomBelongData mData;
        [UnityEngine.Serialization.FormerlySerializedAs("belongBehaviourIDs")]
        public List<int> belongRoomIDs = null;
        [SerializeField]
        bool checkWallRange = false;
        public List<int> belongWallIDs = null;

        /// <summary>
        /// Creates the list on first use and ignores an id already present, so repeated membership
        /// passes never add duplicates.
        /// </summary>
        public void AddRoomID(int id)
        {
            if (belongRoomIDs == null)
            {
                belongRoomIDs = new List<int>();
            }
            if (belongRoomIDs.Contains(id))
            {
                return;
            }
            belongRoomIDs.Add(id);
        }

        public void AddWallID(int id)
        {
            if (belongWallIDs == null)
            {
                belongWallIDs = new List<int>();
            }
            if (belongWallIDs.Contains(id))
            {
                return;
            }
            belongWallIDs.Add(id);
        }

        /// <summary>
        /// Returns false when the list is still null or empty after the lazy check, for instance
        /// when checkRoomRange is off.
        /// </summary>
        public bool Contains(int roomID)
        {
            CheckBelong();
            return belongRoomIDs != null && belongRoomIDs.Contains(roomID);
        }

        /// <summary>
        /// Wall IDs are kept. Unity also calls a public Reset method when the component is reset in
        /// the editor.
        /// </summary>
        public void Reset()
        {
            belongRoomIDs?.Clear();
        }

        /// <summary>
        /// When isCustom is false, the data comes from BuildConst for the category cast to
        /// CategoryName; otherwise the mData field is returned.
        /// </summary>
        public RoomBelongData BelongData
        {
            get
            {
                if (isCustom==false)
                {
                    return BuildConst.GetRoomData((CategoryName)category);
                }
                return mData;
            }
        }

        /// <summary>
        /// A manager is consulted only while its list is null or empty, so a filled list is never
        /// recomputed here.
        /// </summary>
        public void CheckBelong() {
            if (checkRoomRange)
            {
                if ((belongRoomIDs == null || belongRoomIDs.Count == 0))
                {
                    this.GetManager<RoomManager>().CheckBelong(this);
                }
            }
            if (checkWallRange)
            {
                if ((belongWallIDs == null || belongWallIDs.Count == 0))
                {
                    this.GetManager<WallManager>().CheckBelong(this);
                }
            }
        }

        public void SetVisible(bool ret)
        {
            gameObject.SetActive(ret);
        }

        /// <summary>
        /// Needs a Collider on the same GameObject. The bounds are scaled by 1.4 about their centre
        /// and flattened to XZ: a centre of (5,?,3) and a size of (2,?,1) give a size of 2.8 by 1.4
        /// and a rectangle at (3.6, 2.3).
        /// </summary>
        public TriangleNet.Geometry.Rectangle  GetEditRectangle()
        {
            var bounds = GetComponent<Collider>().bounds;
            var offsetSize = bounds.size*1.4f;
            return new TriangleNet.Geometry.Rectangle(bounds.center.x-offsetSize.x/2, bounds.center.z-offsetSize.z/2, offsetSize.x, offsetSize.z);
        }
    }
}
