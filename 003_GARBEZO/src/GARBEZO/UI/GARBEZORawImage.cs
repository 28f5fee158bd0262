using UnityEngine.UI;
namespace GARBEZO.UI {
	/// <summary>
	/// Empty subclass of RawImage; GARBEZOSpriteRawImage adds async texture loading on top of it.
	/// </summary>
	public class GARBEZORawImage : RawImage {
	}
}
