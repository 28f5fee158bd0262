/*
 * Binds the seven widgets that the new-memory popup fills on show, looking each up by its path
 * under the window root. No click listeners are added here. If a prefab node is renamed, its path
 * here must be updated.
 */
using System;
using DG.Tweening;
using GameCommon;
using UnityEngine;
using Logic;
using GARBEZO;
using GARBEZO.UI;

namespace UI
{
    public partial class UIMemoryNew : UIBase<UIMemoryNewData>
    {
        // auto generate start
        
        #region AutoGenUIMemberProperty Defination

        protected GameObject mGoAttribute;
        protected GameObject mGoTips;
        protected GARBEZOText mTextBuffValue;
        protected GARBEZOText mTextBuffName;
        protected GARBEZOText mTextName;
        protected GARBEZOImage mImageBig;
        protected GARBEZOText mTextTips;

        #endregion

        #region AutoGenUIMemberProperty Binding

        private void OnAutoLoad()
        {
            // OnShown toggles the Attribute and Tips containers as whole blocks.
            mGoAttribute = GameObject.FindByFullPath("Root/Attribute");
            mGoTips = GameObject.FindByFullPath("Root/Tips");
            mTextBuffValue = GameObject.GetComponent<GARBEZOText>("Root/Attribute/buff/BuffValue");
            mTextBuffName = GameObject.GetComponent<GARBEZOText>("Root/Attribute/buff/BuffName");
            mTextName = GameObject.GetComponent<GARBEZOText>("Root/Image/NameBG/Name");
            mImageBig = GameObject.GetComponent<GARBEZOImage>("Root/Image/BigImage");
            mTextTips = GameObject.GetComponent<GARBEZOText>("Root/Tips/TextTips");
            
            
        }

        #endregion
        // auto generate end
        
    }
}
