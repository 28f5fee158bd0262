/*
 * Draws an HP bar as a row of segments, one child slider for each point of max HP. The HPSlider
 * ChildGroupController clones the segment children, and each child is bound to a nested UIHPSlider
 * widget. Set resizes the group to maxHp and fills the first curHp segments while emptying the
 * rest.
 */
using System;
using GARBEZO;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;
using UnityEngine;
using UI;
using alteria;
using GameEvent;
using GameCommon;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;

namespace UI
{
    [UINodeDescribe((System.Type) null, "Assets/Res/UI/Prefab/HUD/UIBloodUnit.prefab")]
    public class UIBloodUnit : UIWidget
    {
        [UINodeDescribe(typeof(UIBloodUnit), "HPSlider/HPSlider")]
        private class UIHPSlider : UIWidget
        {
            #region 自动生成
                private Slider mHPSlider;
                public Slider HPSlider { get{return mHPSlider;} }
                private void OnAutoLoad()
                {
                    mHPSlider = mGo.GetComponent<Slider>("");
                }
            #endregion

            #region Engine Extend

            public UIHPSlider() { }
            public UIHPSlider(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void SetValue(float value)
            {
                mHPSlider.value = value;
            }

            #endregion
        }

        #region 自动生成
                private GameObject mGoHPSlider;
                private GameObject mGoHPSlider1;

                private ChildGroupController mChildGroupControllerHPSlider;

                private void OnAutoLoad()
                {
                    mGoHPSlider = mGo.FindByFullPath("HPSlider");
                    mGoHPSlider1 = mGo.FindByFullPath("HPSlider/HPSlider");
                    mChildGroupControllerHPSlider = mGo.GetComponent<ChildGroupController>("HPSlider");
                }
        #endregion

        #region Engine Extend

        public UIBloodUnit() { }
        public UIBloodUnit(GameObject go)
        {
            GameObject = go;
        }    
        protected override void OnLoad()
        { 
            OnAutoLoad();
            // Registers RefreshBar as the group's per-child refresh callback, with UIHPSlider as
            // the type bound to each child.
            mChildGroupControllerHPSlider.AddRefreshBarEvent<UIHPSlider>(RefreshBar);
        }
        
        private void RefreshBar(int index,UIHPSlider sliderUnit)
        {
            
        }

        public void Set(int curHp, int maxHp)
        {
            // Makes the widget visible before the segments are updated.
            Show();
            // One child per max HP point. With maxHp 0, the group is resized to zero children and
            // the loop does not run.
            mChildGroupControllerHPSlider.RefreshChildCount(maxHp);
            
            for (int i = 0; i < maxHp; i++)
            {
                var sliderUnit = mChildGroupControllerHPSlider.GetChildBindObject<UIHPSlider>(i);
                // With curHp 3 and maxHp 5, the values are 1, 1, 1, 0, 0. A curHp at or above
                // maxHp fills every segment. A child with no bound widget is skipped by the
                // null-conditional call.
                sliderUnit?.SetValue(i < curHp? 1 : 0);
            }
        }
        
        #endregion
    }
}
