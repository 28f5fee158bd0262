
/*
 * UIData subclass that passes a single AttrType value to a window.
 */
namespace UI
{
	public class UIAttributeAllData : UIData
	{
		public AttrType attrType;
	}
}
