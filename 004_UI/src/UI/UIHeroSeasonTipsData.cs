/*
 * UIData payload pairing a HeroData with an int season ID.
 */
using alteria;
using GARBEZO;
using GARBEZO.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	public class UIHeroSeasonTipsData:UIData
	{ 
		public HeroData heroData;
		public int seasonID; //英雄赛季ID
		
	}
}
