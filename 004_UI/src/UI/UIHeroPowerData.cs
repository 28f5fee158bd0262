/*
 * UIData payload with a 64-bit hero ID, chat share info and an affix ID.
 */
using System;
using alteria;
using UnityEngine;

namespace UI
{
	public class UIHeroPowerData : UIData
	{
		public Int64 heroID; //当前被点击界面的英雄ID
		public ChatShareHeroInfo chatShareHeroInfo = default;
        
		public int affixId; //强化词条id
	}
}
