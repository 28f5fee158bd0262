// ------------------------------------------------------------
// This file is generated automatically, please do not modify it
// Generation time: 2024/07/16 20:02:38
// ------------------------------------------------------------
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
	/// <summary>
	/// Row for one attribute showing its name, icon, current value and value after a change.
	/// </summary>
	public class UIAttrDiffUnit : UIWidget
	{
		private GARBEZOImage mImageIcon;
		private GARBEZOText mTextName;
		private GARBEZOText mTextValue;
		private GARBEZOText mTextValueAfter;
		
		public UIAttrDiffUnit() {}
		public UIAttrDiffUnit(GameObject go)
		{
			GameObject = go;
		}
		#region 组件自动创建代码
		private void OnAutoLoad()
		{
			mImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
			mTextName = mGo.GetComponent<GARBEZOText>("text_name");
			mTextValue = mGo.GetComponent<GARBEZOText>("Num/text_value");
			mTextValueAfter = mGo.GetComponent<GARBEZOText>("Num/text_value_after");
		}
		#endregion
		protected override void OnLoad()
		{
			OnAutoLoad();
		}
		
		/// <summary>
		/// All values arrive as finished strings; nothing is formatted here, and the icon is set by
		/// display key.
		/// </summary>
		public void Refresh(UIAttrDiffUnitData data)
		{
			mTextName.text = data.Name;
			UIHelper.SetImageWithDisplayKey(mImageIcon, data.Icon);
			mTextValue.text = data.Value;
			mTextValueAfter.text = data.DiffValue;
		}
	}
}

// Tabs = 2, start at Line = 54, TableCount = 4
// All Fields:
// GARBEZOImage	mImageIcon	Icon
// GARBEZOText	mTextName	text_name
// GARBEZOText	mTextValue	Num/text_value
// GARBEZOText	mTextValueAfter	Num/text_value_after
// end
