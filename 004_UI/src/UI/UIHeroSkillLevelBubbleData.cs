/*
 * UIData payload with a skill config ID, two levels, an arrow direction, a RectTransform and a
 * position.
 */
using UnityEngine;

namespace UI
{
	public class UIHeroSkillLevelBubbleData :UIData
	{
		public int skillCfgID;
		public int skillLevel;
		public int skillExtraLevel;
		public ArrowDir arrowDir;

		public RectTransform rectTransform;
		public Vector3 pos;
	}
}
