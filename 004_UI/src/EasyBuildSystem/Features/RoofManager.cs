/*
 * Shows or hides roof objects according to room state. Awake collects every direct child of
 * MgrRoot into mRoofs in child order, and the ISceneLayer calls then walk that array: Activate
 * shows a roof only when its matching room exists and is in RoomState.Room, and Deactivate hides
 * them all.
 */
using System;
using Render.LOD;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    /// <summary>
    /// Represent the manager for the roof.
    /// </summary>
    public class RoofManager : BuildManagerBase, ISceneLayer
    {
        #region Fields
        /// <summary>
        /// Filled by Awake and null until then, so Activate and Deactivate must not run before
        /// Awake.
        /// </summary>
        private GameObject[] mRoofs = null;
        #endregion
        
        #region Interface

        public string LayerName => "roof";

        public void Activate()
        {
            // 房间的mgr
            var roomMgr = GetManager<RoomManager>();
            
            //遍历是否存在房间，若是，置为显示状态
            for (int i = 0; i < mRoofs.Length; i++)
            {
                // Roof index i maps to room id i + 1, so the first child pairs with room 1.
                RoomBehaviour room = roomMgr.GetRoom(i + 1);
                if (room != null && room.mRoomState == RoomState.Room)
                {
                    mRoofs[i].SetActive(true);
                }
                else
                {
                    mRoofs[i].SetActive(false);
                }
            }
        }
        
        public void Deactivate()
        {
            Array.ForEach(mRoofs, (roof) => roof.SetActive(false));
        }
        
        #endregion
        
        #region Implementation
        
        protected override void Awake()
        {
            base.Awake();
            mRoofs = new GameObject[MgrRoot.transform.childCount];
            for (int i = 0; i < MgrRoot.transform.childCount; i++)
            {
                mRoofs[i] = MgrRoot.transform.GetChild(i).gameObject;
            }
        }

        #endregion
    }
}
