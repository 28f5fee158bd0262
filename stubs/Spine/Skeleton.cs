// Stand-in for the Spine runtime's Spine.Skeleton: a posed instance of skeleton data (slots and the skin they show).
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            Data = data;
            foreach (var slotData in data.Slots)
                Slots.Add(new Slot(slotData));
        }

        public SkeletonData Data { get; }

        public List<Slot> Slots { get; } = new List<Slot>();

        public Skin Skin { get; private set; }

        // Shows the new skin's attachments where the old skin's were shown (or the setup ones when there was none).
        public void SetSkin(Skin newSkin)
        {
            if (newSkin == Skin) return;
            if (newSkin != null)
            {
                foreach (var slot in Slots)
                {
                    string name = slot.Data.AttachmentName;
                    if (name == null) continue;
                    var attachment = newSkin.GetAttachment(slot.Data.Index, name);
                    if (attachment != null || Skin != null) slot.Attachment = attachment;
                }
            }
            Skin = newSkin;
        }

        // Nothing is cached by the stand-in.
        public void UpdateCache()
        {
        }

        public void SetSlotsToSetupPose()
        {
            foreach (var slot in Slots)
            {
                string name = slot.Data.AttachmentName;
                slot.Attachment = name == null ? null : GetAttachment(slot.Data.Index, name);
            }
        }

        public Attachment GetAttachment(int slotIndex, string attachmentName)
        {
            var attachment = Skin?.GetAttachment(slotIndex, attachmentName);
            return attachment ?? Data.DefaultSkin?.GetAttachment(slotIndex, attachmentName);
        }
    }
}
