// Stand-in for the Spine runtime's Spine.SkeletonData: a skeleton's setup (its slots and skins).
using System.Collections.Generic;

namespace Spine
{
    public class SkeletonData
    {
        public List<SlotData> Slots { get; } = new List<SlotData>();

        public List<Skin> Skins { get; } = new List<Skin>();

        public Skin DefaultSkin { get; set; }

        public Skin FindSkin(string skinName)
        {
            foreach (var skin in Skins)
            {
                if (skin.Name == skinName) return skin;
            }
            return null;
        }
    }
}
