// Stand-in for the Spine runtime's Spine.Attachment: an image or mesh that a slot can show.
namespace Spine
{
    public abstract class Attachment
    {
        protected Attachment(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
