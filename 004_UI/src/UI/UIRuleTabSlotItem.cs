/*
 * A tab label widget that shows a rule config's Tab text, or nothing when the config or its Tab is
 * missing.
 */
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
	public class UIRuleTabSlotItem : UIWidget
	{
		private GARBEZOText mGARBEZOTextText;

		public UIRuleTabSlotItem() { }

		public UIRuleTabSlotItem(GameObject go)
		{
			this.GameObject = go;
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		public void ShowTabInfo(int ruleId)
		{
			var ruleCfg = CRuleTips.I(ruleId);
			if (ruleCfg == null)
			{
				mGARBEZOTextText.text = string.Empty;
				return;
			}

			// A null Tab becomes empty text rather than leaving the old label.
			mGARBEZOTextText.text = ruleCfg.Tab ?? string.Empty;
		}

		private void OnAutoLoad()
		{
			mGARBEZOTextText = mGo.GetComponent<GARBEZOText>("Text");
		}
	}
}
