/*
 * A grid rectangle in cells, optionally tied to a room, with a height offset.
 */
using UnityEngine;

namespace EasyBuildSystem.Features{

    [System.Serializable]
    public class BuildAreaRectData
    {
        public Vector2Int StartPos;
        public Vector2Int Size;
        public int bindRoomID;
        public float heightOffset;
    }
}
