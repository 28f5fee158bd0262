/*
 * MeshInfo holds vertex, UV, color and triangle lists taken from list pools. Clear empties the
 * lists and first re-acquires any that are missing. Release returns the lists to their pools and
 * then the instance to the generic MeshInfo pool. TreeViewItemCountData keeps index bookkeeping
 * for a tree item whose own row is mBeginIndex, with child rows counted after it.
 */
using System.Collections.Generic;
using UnityEngine;


namespace GARBEZO.UI

{
    /// <summary>
    /// geometry details
    /// 几何信息
    /// </summary>
    public class MeshInfo
    {
        /// <summary>
        /// Each new instance takes four lists from the pools.
        /// </summary>
        public List<Vector3> Vertices = GARBEZO.Utility.ListPool<Vector3>.Get();
        public List<Vector2> UVs = GARBEZO.Utility.ListPool<Vector2>.Get();
        public List<Color> Colors = GARBEZO.Utility.ListPool<Color>.Get();
        public List<int> Triangles = GARBEZO.Utility.ListPool<int>.Get();

        public void Clear()
        {
            // After Release the fields are null, so Clear re-acquires them and a reused instance
            // becomes usable again.
            if (Vertices == null)
            {
                Vertices = GARBEZO.Utility.ListPool<Vector3>.Get();
            }

            if (UVs == null)
            {
                UVs = GARBEZO.Utility.ListPool<Vector2>.Get();
            }

            if (Colors == null)
            {
                Colors = GARBEZO.Utility.ListPool<Color>.Get();
            }

            if (Triangles == null)
            {
                Triangles = GARBEZO.Utility.ListPool<int>.Get();
            }

            Vertices.Clear();
            UVs.Clear();
            Colors.Clear();
            Triangles.Clear();
        }

        public void Release()
        {
            GARBEZO.Utility.ListPool<Vector3>.Release(Vertices);
            GARBEZO.Utility.ListPool<Vector2>.Release(UVs);
            GARBEZO.Utility.ListPool<Color>.Release(Colors);
            GARBEZO.Utility.ListPool<int>.Release(Triangles);

            // Nulled so the instance cannot keep writing to lists that are now back in the pools.
            Vertices = null;
            UVs = null;
            Colors = null;
            Triangles = null;
            
            GameCommon.Pool.GenericPool<MeshInfo>.Release(this);
        }
    }

    /// <summary>
    /// tree view data 
    /// </summary>
    public class TreeViewItemCountData
    {
        public int mTreeItemIndex = 0;
        public int mChildCount = 0;
        public int mBeginIndex = 0; //Effective for children
        public int mEndIndex = 0; //Effective for children
        public bool mIsExpand = true;

        public bool IsChild(int index)
        {
            // Any index other than mBeginIndex counts as a child; mEndIndex is not checked.
            return index != mBeginIndex;
        }

        public int GetChildIndex(int index)
        {
            if (!IsChild(index))
            {
                return -1;
            }

            // With mBeginIndex 5, index 7 gives child 1 and index 5 gives -1.
            return index - mBeginIndex - 1;
        }
    }
}
