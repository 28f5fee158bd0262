/*
 * Unity UI Scrollbar subclass that adds no behaviour of its own.
 */
using UnityEngine.UI;
namespace GARBEZO.UI {
	public class GARBEZOScrollBar : Scrollbar {
	}
}
