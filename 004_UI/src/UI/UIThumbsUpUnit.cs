/*
 * A thumbs-up button that shows the state for one type, the total count, and a short floating
 * animation on each click. Set binds a UIThumbsUpHelper and a VisitThumbsUpType, then draws. The
 * helper holds all counts and limits, and Refresh reads them back after each click or total-count
 * event. Animation objects come from a pool cloned from a template and go back to it when their
 * tween ends.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using GameCommon;
using GameCommon.Const;
using Logic;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;
using alteria;
using GameEvent;
using Network;
using GARBEZO.ResourceManagement;
using Tween;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    public class UIThumbsUpUnit : UIWidget
    {
        private GameObject mGoNot;
        private GameObject mGoAlready;
        private GameObject mGoAnimationRoot;
        private GameObject mGoMax;
        private GameObject mGoAnimationTemplate;
        private GARBEZOText mGARBEZOTextThumbsUpNum;
        private GameObject mBtnRoot;
        /// <summary>
        /// Pool of animation copies under the animation root; emptied in UnregisterEvent.
        /// </summary>
        private GameObjectCachePool mCachePool;

        private UIThumbsUpHelper mHelper;
        private VisitThumbsUpType mType;
        private int mAddCount;
        
        /// <summary>
        /// Image keys cycled by AddThumbsUp through mAddCount. With three keys, clicks 0, 1, 2 and
        /// 3 use entries 0, 1, 2 and 0.
        /// </summary>
        List<string> ThunmbsUpDk = new List<string>()
        {
            "DK_img_dz_icon_dizan2",
            "DK_img_dz_icon_dizan3",
            "DK_img_dz_icon_dizan4"
        };
        
        public UIThumbsUpUnit()
        {
        }

        public UIThumbsUpUnit(GameObject go)
        {
            this.GameObject = go;
        }

        #region 自动生成代码

        private void OnAutoLoad()
        {
            mGoNot = this.mGo.FindByFullPath("Root/Not");
            mGoAlready = this.mGo.FindByFullPath("Root/Already");
            mGoAnimationRoot = this.mGo.FindByFullPath("Root/AnimationRoot");
            mGoMax = this.mGo.FindByFullPath("Root/Max");
            mGoAnimationTemplate = this.mGo.FindByFullPath("Root/AnimationRoot/AnimationTemplate");
            mGARBEZOTextThumbsUpNum = this.mGo.GetComponent<GARBEZOText>("Root/ThumbsUpNum");
            mBtnRoot = this.mGo.FindByFullPath("Root");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }

        #endregion

        protected override void OnLoad()
        {
            //所有自动生成代码只能在OnAutoLoad中添加
            OnAutoLoad();
            mCachePool = new GameObjectCachePool(mGoAnimationTemplate, mGoAnimationRoot.transform);
        }

        /// <summary>
        /// Returns every pooled animation object, then drops this unit's event handlers.
        /// </summary>
        protected override void UnregisterEvent()
        {
            mCachePool.ReleaseAll();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<long>(TEventType.OnVisitThumbsUpTotalNumChange, OnVisitThumbsUpTotalNumChange,this);
        }

        public void Set(UIThumbsUpHelper helper, VisitThumbsUpType typ)
        {
            Show();
            mHelper = helper;
            mType = typ;
            Refresh();
        }

        /// <summary>
        /// The count argument is not used; Refresh reads every value from the helper.
        /// </summary>
        void OnVisitThumbsUpTotalNumChange(long count)
        {
            Refresh();
        }
        /// <summary>
        /// Not and Already depend on whether this type's count is above zero. Max shows when the
        /// helper reports the limit, and the total is written with comma grouping.
        /// </summary>
        private void Refresh()
        {
            var count=mHelper.GetThumbsUpCount(mType);
            this.mGoMax.SetActive(mHelper.IsMaxThumbsUpCount(mType));
            mGoNot.SetActive(count<=0);
            mGoAlready.SetActive(count>0);
            mGARBEZOTextThumbsUpNum.text =  UIHelper.ThreeDigitsCommaSeparated(mHelper.GetTotalThumbsUpCount()) ;
        }

        /// <summary>
        /// Pooled objects keep their last transform, so position, scale and rotation are reset on
        /// each use. The x position is random within -30 to 30 so that repeated clicks spread out.
        /// </summary>
        void AddThumbsUp()
        {
            var obj = mCachePool.Get();
            obj.SetActive(true);
            obj.transform.localPosition = new Vector3(GameCommon.Random.RandomUtils.Range(-30f,30f),0,0);
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.identity;
            UIHelper.SetImageWithDisplayKey(obj.GetComponentInChildren<GARBEZOImage>(),ThunmbsUpDk[mAddCount++%ThunmbsUpDk.Count]);
            TweenCurveMethod.ResetAndPlay(obj, true, true, p =>
            {
                mCachePool.Release(obj);
            });
        }
        /// <summary>
        /// At the limit only a tip is shown. Otherwise the helper's count goes up, the animation
        /// plays, and the view is redrawn.
        /// </summary>
        private void OnBtnRootTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (mHelper.IsMaxThumbsUpCount(mType))
            {
                UIHelper.PopTips("Text_Like_Num_Max");
                return;
            }
            mHelper.AddThumbsUpCount(mType);   
            AddThumbsUp();
            Refresh();
        }
    }
}
