// Stand-in for the Spine runtime's Spine.Slot: a slot of a skeleton and the attachment it shows.
namespace Spine
{
    public class Slot
    {
        public Slot(SlotData data)
        {
            Data = data;
        }

        public SlotData Data { get; }

        public Attachment Attachment { get; set; }
    }
}
