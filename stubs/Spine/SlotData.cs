// Stand-in for the Spine runtime's Spine.SlotData: a slot's setup (name, index, attachment shown at setup).
namespace Spine
{
    public class SlotData
    {
        public SlotData(int index, string name)
        {
            Index = index;
            Name = name;
        }

        public int Index { get; }

        public string Name { get; }

        public string AttachmentName { get; set; }
    }
}
