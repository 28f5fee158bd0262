/*
 * UIData payload carrying a single sticker ID in stickerId.
 */
namespace UI
{
	public class UISuccessLightData : UIData
	{
		public int stickerId; //当前点亮的贴纸ID
	}
}
