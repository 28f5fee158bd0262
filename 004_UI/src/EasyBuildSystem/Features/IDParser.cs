/*
 * Builds numeric IDs for pieces, rooms, walls and sockets by packing parts in decimal as belong
 * times 100000 plus type times 1000 plus own. PieceIDParser, WallIDParser and SocketIDParser keep
 * the parts beside the packed ID and return ownID from Get. RoomIDParser stores its index as the
 * ID itself, and only SocketIDParser splits an ID back into parts.
 */
using System;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class IDParserBase
    {
        protected const int TYPE_MAGIC_NUMBER = 1000;
        protected const int TYPE_BELONG_MAGIC_NUMBER = 100000;
        public long ID;
    }

    [Serializable]
    public class PieceIDParser : IDParserBase, IDStaticParser
    {
        public int typeID;
        public int ownID;
        public int belongId;

        public int Get()
        {
            return ownID;
        }

        public void Set(int typeID, int ownID, int belongID = 0)
        {
            this.typeID = typeID;
            this.ownID = ownID;
            belongId = belongID;
            //belongId * magic100000 + typeID * magic1000 + ownID
            ID = belongID * TYPE_BELONG_MAGIC_NUMBER + typeID * TYPE_MAGIC_NUMBER + ownID;
        }

        /// <summary>
        /// Replaces only ID; typeID, ownID and belongId keep their old values, so Get still returns
        /// the old ownID.
        /// </summary>
        public void SetServerID(long id)
        {
            ID = id;
        }
    }

    [Serializable]
    public class RoomIDParser : IDParserBase, IDStaticParser
    {
        public void Set(int typID, int index, int belongId = 0)
        {
            // The type and belong arguments are ignored, and the ID is just the index.
            ID = index;
        }

        public int Get()
        {
            return (int)ID;
        }
    }

    [Serializable]
    public class WallIDParser : IDParserBase, IDStaticParser
    {
        public int typeID;
        public int ownID;

        /// <summary>
        /// The type is fixed at 1, so ownID 7 gives ID 1007.
        /// </summary>
        public void Set(int ownID)
        {
            typeID = 1;
            this.ownID = ownID;
            //typeID * magic1000 + ownID
            ID = typeID * TYPE_MAGIC_NUMBER + ownID;
        }

        public void Set(int typeID, int index, int belongID = 0)
        {
            this.typeID = typeID;
            ownID = index;
            //belongId * magic100000 + typeID * magic1000 + ownID
            ID = belongID * TYPE_BELONG_MAGIC_NUMBER + typeID * TYPE_MAGIC_NUMBER + ownID;
        }

        public int Get()
        {
            return ownID;
        }
    }

    [Serializable]
    public class SocketIDParser : IDParserBase, IDStaticParser
    {
        public int typID;
        public int wallID;
        public int ownID;

        public void Set(int typeID, int index, int belongID = 0)
        {
            typID = typeID;
            ownID = index;
            wallID = belongID;
            //belongId * magic100000 + typeID * magic1000 + ownID
            ID = belongID * TYPE_BELONG_MAGIC_NUMBER + typeID * TYPE_MAGIC_NUMBER + ownID;
        }

        /// <summary>
        /// Reverses Set, so 302015 splits into wallID 3, typID 2 and ownID 15. It round-trips only
        /// while ownID is below 1000 and typID below 100, so that no part spills into the next.
        /// </summary>
        public void Set(long id)
        {
            ID = id;
            wallID = (int)(id / TYPE_BELONG_MAGIC_NUMBER);
            typID = (int)((id - wallID * TYPE_BELONG_MAGIC_NUMBER) / TYPE_MAGIC_NUMBER);
            ownID = (int)(id - wallID * TYPE_BELONG_MAGIC_NUMBER - typID * TYPE_MAGIC_NUMBER);
        }

        public int Get()
        {
            return ownID;
        }
    }
}
