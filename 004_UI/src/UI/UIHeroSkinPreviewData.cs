/*
 * UIData payload that exposes a skin ID as an auto property.
 */
namespace UI
{
    public class UIHeroSkinPreviewData : UIData
    {
        public int SkinID { get; set; }
    }
}
