/*
 * Unity UI RectMask2D subclass that adds no behaviour of its own.
 */
using UnityEngine.UI;
namespace GARBEZO.UI {
	public class GARBEZORectMask2D : RectMask2D {
	}
}
