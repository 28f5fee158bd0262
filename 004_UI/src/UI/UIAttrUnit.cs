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
	/// Attribute row with name, icon and value; the getters let UIHelper.SetNumericUnitAttr fill
	/// the parts.
	/// </summary>
	public class UIAttrUnit : UIWidget
	{
		private GARBEZOText mTextName;
		private GARBEZOImage mImageIcon;
		private GARBEZOText mTextValue;
		
		public UIAttrUnit() {}
		public UIAttrUnit(GameObject go)
		{
			GameObject = go;
		}
		#region 组件自动创建代码
		private void OnAutoLoad()
		{
			mTextName = mGo.GetComponent<GARBEZOText>("text_name");
			mImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
			mTextValue = mGo.GetComponent<GARBEZOText>("text_value");
		}
		#endregion
		protected override void OnLoad()
		{
			OnAutoLoad();
		}
		
		public GARBEZOText TextName
		{
			get { return mTextName; }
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
		/// Formatting is left to the shared helper, which also fills UIAttrUnit1 from the same data
		/// type.
		/// </summary>
		public void SetData(UIAttrUnitData data)
		{
			UIHelper.SetNumericUnitAttr(this, data);
		}
	}
}

// Tabs = 2, start at Line = 64, TableCount = 4
// All Fields:
// GARBEZOText	mTextName	text_name
// GARBEZOImage	mImageIcon	Icon
// GARBEZOText	mTextValue	text_value
// end
