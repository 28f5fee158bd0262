/*
 * Holds the panel's child references: the item row template, the countdown text and slider, the
 * row group controller and the top tips text.
 */
using alteria;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
namespace UI
{
    public partial class UIItemGroupUsePanel
    {
        protected GameObject mGoUIItemUseUnit;
  
        protected GARBEZOText mtimeText;
        
        protected Slider mTimeSlider;
        
        protected ChildGroupController mControllerContent;
        
        protected GARBEZOText mTextTopTips;
    }
}
