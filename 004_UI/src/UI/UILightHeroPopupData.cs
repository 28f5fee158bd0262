/*
 * UIData payload with an index and a list of sticker config IDs, initially empty.
 */
using System.Collections.Generic;

namespace UI
{
	public class UILightHeroPopupData : UIData
	{
        public int index; //英雄序号
        public List<int> heroStickerCfgIds = new List<int>(); //需要点亮的贴纸cfgID集合
	}
}
