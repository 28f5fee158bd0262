using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO.UI
{
    /// <summary>
    /// One inline sprite. Index is character position * 4. Pos holds the four world corners
    /// captured when the mesh is built.
    /// </summary>
    public class SpriteTagInfo
    {
        public int Index;
        public int Id;
        public int XOffset;
        public int YOffset;
        public UnityEngine.Vector3[] Pos = new UnityEngine.Vector3[4];
        public UnityEngine.Vector2[] UVs = new UnityEngine.Vector2[4];
    }

    /// <summary>
    /// A link span. StartIndex and EndIndex are vertex indices (character position * 4). Boxes
    /// holds one local rect per line and is rebuilt on each mesh fill.
    /// </summary>
    public class HrefInfo
    {
        public int Id;
        public int StartIndex;
        public int EndIndex;
        public string Name;
        public readonly List<Rect> Boxes = new List<Rect>();
    }

    /// <summary>
    /// 图标数据
    /// </summary>
    [System.Serializable]
    public class SpriteInfor
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 锚点
        /// </summary>
        public Vector2 Pivot;
        /// <summary>
        /// 数据
        /// </summary>
        public Rect Rect;
        /// <summary>
        /// 位图资源
        /// </summary>
        public UnityEngine.Sprite Sprite;
        /// <summary>
        /// 标记
        /// </summary>
        public string Tag;
        /// <summary>
        /// 纹理坐标
        /// </summary>
        public Vector2[] Uv;
    }
}
