using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO.UI
{
    /// <summary>
    /// An atlas of inline sprites for rich text: its texture and its sprite groups, each found by
    /// its Tag under the asset's Id (the id a &lt;quad&gt; tag names).
    /// </summary>
    public class GARBEZOSpriteAsset : ScriptableObject
    {
        public int Id;
        public Texture TexSource;
        public List<SpriteInforGroup> ListSpriteGroup = new List<SpriteInforGroup>();
    }
}
