/*
 * One parameter field in a command row. Refresh labels the placeholder with the parameter name and
 * type, then fills the field with the saved value or the default. GetInputValue reads the text
 * back. It can optionally store the text in the GMParamData and strips spaces unless the parameter
 * allows them.
 */
namespace UI
{
	using System;
	using UnityEngine;
	using GARBEZO;
	using GARBEZO.UI;
	using DG.Tweening;
	using UnityEngine.UI;
	using BehaviorDesigner.Runtime;
	using UnityEngine.Events;
	using UnityEngine.EventSystems;
	using GameCommon;
	using GMDebug;
	using System.Text.RegularExpressions;

	[UINodeDescribe(typeof(UIGM), "Root/Content/MissionList/scroll_view/ViewPort/Content/UIGMUnit/Content/UIGMMethondUnit/parameterList/ViewPort/Content/UIGMInputUnit")]
    public class UIGMInputUnit : UIWidget
    {
        InputField mInputField;
        Text mTextPlaceholder;
        Text mTextText;
        
        public UIGMInputUnit(){}
        public UIGMInputUnit(GameObject go) { GameObject = go; }
        
        void OnAutoLoad()
        {
            mInputField = this.mGo.GetComponent<InputField>("");
            mTextPlaceholder = this.mGo.GetComponent<Text>("Placeholder");
            mTextText = this.mGo.GetComponent<Text>("Text");
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        GMParamData mData;
        
        public void Refresh(GMParamData data)
        {
	        mData = data;
	        mTextPlaceholder.text = data.paramName + "[" + data.ParamTypeStr + "]";
	        // An empty or null saved value falls back to mDefaultParamValue, so a never-edited
	        // field shows the default.
	        mInputField.text = !string.IsNullOrEmpty(data.ParamValue) ? data.ParamValue : data.mDefaultParamValue;
        }

        public string GetInputValue(bool save)
        {
	        // The raw text, spaces included, is stored only when the parameter accepts input.
	        // Because it is stored in the GMParamData, it reappears on the next Refresh.
	        if (save && mData.CanInput)
	        {
		        mData.ParamValue = mInputField.text;
	        }
	        
	        var value = mInputField.text;
	        if (!mData.InputNeedSpace)
	        {
	        	// Removes only literal space characters, so "1 0 1" becomes "101", while tabs
	        	// remain.
	        	value = Regex.Replace(value, " ", "");
	        }
	        return value;
        }
    }
}
