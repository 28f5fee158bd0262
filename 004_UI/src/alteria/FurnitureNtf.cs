/*
 * Message carrying a list of Furniture, each as its own tag-10 entry (field 1, length-delimited).
 * Decode clears the list and appends one item per entry, in input order. The list object is
 * created once, and only its contents change.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class FurnitureNtf : IMessage
    {
        public List<Furniture> furnitures { get; private set; } = new List<Furniture>();
        public void Encode(CodedOutputStream writer)
        {
            foreach (Furniture element in furnitures)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null element still gets a tag and an empty body, so the decoder creates a new
                // Furniture for it rather than null.
                if (element != null)
                {
                    element.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            this.furnitures.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0U)
            {
                if (num != 10U)
                {
                    reader.SkipLastField();
                }
                else
                {
                    // The item is added to the list even when ReadMessageStart returns false.
                    Furniture item = null;
                    item = new Furniture();
                    if (reader.ReadMessageStart())
                    {
                        item.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    this.furnitures.Add(item);
                }
            }
        }
        public void Reset()
        {
            this.furnitures.Clear();
        }
    }
}
