using UnityEngine;

namespace GARBEZO.DataPipe
{
    /// <summary>
    /// A Texture DataPipe that can be created as an asset from the Create menu.
    /// </summary>
    [CreateAssetMenu(fileName = "TexturePipe", menuName = "Assets/X3/TexturePipe")]
    public class TexturePipe : DataPipe<Texture>
    {
    }
}
