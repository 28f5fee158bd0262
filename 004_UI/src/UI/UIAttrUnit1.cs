// ------------------------------------------------------------
// This file is generated automatically, please do not modify it
// Generation time: 2024/06/05 17:52:27
// ------------------------------------------------------------
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
	/// <summary>
	/// Same as UIAttrUnit but without a name text; it exposes only the icon and value.
	/// </summary>
	public class UIAttrUnit1 : UIWidget
	{
		private GARBEZOText mTextValue;
		private GARBEZOImage mImageIcon;
		
		public UIAttrUnit1() {}
		public UIAttrUnit1(GameObject go)
		{
			GameObject = go;
		}
		#region 组件自动创建代码
		private void OnAutoLoad()
		{
			mTextValue = mGo.GetComponent<GARBEZOText>("text_value");
			mImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
		}
		#endregion
		protected override void OnLoad()
		{
			OnAutoLoad();
		}
		
		public GARBEZOImage ImageIcon
		{
			get { return mImageIcon; }
		}
		
		public GARBEZOText TextValue
		{
			get { return mTextValue; }
		}
		
		/// <summary>
		/// The helper gets this widget, which has no TextName, together with the same
		/// UIAttrUnitData as UIAttrUnit.
		/// </summary>
		public void SetData(UIAttrUnitData data)
		{
			UIHelper.SetNumericUnitAttr(this, data);
		}
	}
}

// Tabs = 2, start at Line = 51, TableCount = 4
// All Fields:
// GARBEZOText	mTextValue	text_value
// GARBEZOImage	mImageIcon	Icon
// end
