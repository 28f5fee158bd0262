// Stand-in for the Spine runtime's Spine.Skin: attachments by slot index and name.
using System.Collections.Generic;

namespace Spine
{
    public class Skin
    {
        readonly Dictionary<(int, string), SkinEntry> mAttachments = new Dictionary<(int, string), SkinEntry>();

        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public ICollection<SkinEntry> Attachments => mAttachments.Values;

        public void SetAttachment(int slotIndex, string name, Attachment attachment)
        {
            // Unlike the Spine runtime's Skin.SetAttachment, which throws on a null attachment,
            // this stub stores a null attachment as an entry.
            mAttachments[(slotIndex, name)] = new SkinEntry(slotIndex, name, attachment);
        }

        public Attachment GetAttachment(int slotIndex, string name)
        {
            return mAttachments.TryGetValue((slotIndex, name), out var entry) ? entry.Attachment : null;
        }

        // Adds the entries of one slot to the list.
        public void GetAttachments(int slotIndex, List<SkinEntry> attachments)
        {
            foreach (var entry in mAttachments.Values)
            {
                if (entry.SlotIndex == slotIndex) attachments.Add(entry);
            }
        }

        public readonly struct SkinEntry
        {
            public SkinEntry(int slotIndex, string name, Attachment attachment)
            {
                SlotIndex = slotIndex;
                Name = name;
                Attachment = attachment;
            }

            public int SlotIndex { get; }

            public string Name { get; }

            public Attachment Attachment { get; }
        }
    }
}
