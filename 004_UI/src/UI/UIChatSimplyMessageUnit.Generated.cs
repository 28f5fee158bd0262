/*
 * Resolves the compact message unit's two alternative roots, one for player messages and one for
 * system messages, and the rich text inside each, by path from the unit's GameObject. OnLoad must
 * call OnAutoLoad before any refresh touches these fields.
 */
using UnityEngine;
using GARBEZO.UI;
using GARBEZO;

namespace UI
{
	public partial class UIChatSimplyMessageUnit : UIWidget
	{
		private GameObject mGoMessageRoot;
		private GameObject mGoSystemMessageRoot;
		private GARBEZORichText mTextMessage;
		private GARBEZORichText mGARBEZORichTextSystemMessage;

		public UIChatSimplyMessageUnit(){}

		public UIChatSimplyMessageUnit(GameObject go)
		{
			GameObject = go;
		}
		
		private void OnAutoLoad()
		{
			mGoMessageRoot = mGo.FindByFullPath("MessageRoot");
			mGoSystemMessageRoot = mGo.FindByFullPath("SystemMessageRoot");
			mTextMessage = mGo.GetComponent<GARBEZORichText>("MessageRoot/message");
			mGARBEZORichTextSystemMessage = mGo.GetComponent<GARBEZORichText>("SystemMessageRoot/SystemMessage");
		}
	}
}
