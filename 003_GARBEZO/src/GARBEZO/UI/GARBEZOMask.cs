/*
 * Unity UI Mask subclass that adds no behaviour of its own.
 */
using UnityEngine.UI;
namespace GARBEZO.UI {
	public class GARBEZOMask : Mask {
	}
}
