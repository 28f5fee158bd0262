/*
 * Hosts one upper-right tip that switches between a Cap panel and a worker panel and drives the
 * tip's in and out DOTween animations. On load it binds both child panels and picks the tween
 * components by id, hooking the "out" tween's completion to OnFinished. Show routes the data to
 * the panel that matches TipType. If the tip is hidden, Show starts both tweens; if it is already
 * showing, it only rewinds and replays the out tween. When the out tween completes, mIsShowing
 * resets and OnHideAction receives this instance.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using GARBEZO;

namespace UI
{
    public class UIUpperRightTip : UIWidget
    {
        private GameObject mGoCap;
        private GameObject mGoWorker;
        private GameObject mGoAnim;

        // 界面走向动画后的回掉
        public Action<UIUpperRightTip> OnHideAction;

        //提示CAP界面
        private UIUpperRightCapTip mUpperRightCapTip;
        //提示工作单元界面
        private UIUpperRightWorkerTip mUpperRightWorkerTip;

        // 当前活跃中的数据
        private UIUpperRightTipData mData;

        // 入场动画
        private DOTweenAnimation mAnimIn;
        // 退场动画
        private DOTweenAnimation mAnimOut;

        //当前是否显示中
        private bool mIsShowing;


        public UIUpperRightTip()
        {
        }

        public UIUpperRightTip(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoCap = mGo.FindByFullPath("Anim/Cap");
            mGoWorker = mGo.FindByFullPath("Anim/Discount");
            mGoAnim = mGo.FindByFullPath("Anim");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The child panels wrap the Anim/Cap and Anim/Discount nodes found by OnAutoLoad, so
            // OnAutoLoad must run before this.
            mUpperRightCapTip = new UIUpperRightCapTip(mGoCap);
            mUpperRightWorkerTip = new UIUpperRightWorkerTip(mGoWorker);

            var animComponentList = mGoAnim.GetComponents<DOTweenAnimation>();
            foreach (var animComponent in animComponentList)
            {
                // Components with ids other than "in" or "out" are ignored; if several share an
                // id, the field keeps the last one seen.
                switch (animComponent.id)
                {
                    case "in":
                        mAnimIn = animComponent;
                        break;

                    case "out":
                        // onComplete can be null on a component with no editor-assigned event, so
                        // one is created before adding the listener, and hasOnComplete is set so
                        // the tween uses it.
                        if (animComponent.onComplete == null)
                        {
                            animComponent.onComplete = new UnityEvent();
                        }
                        animComponent.onComplete.AddListener(OnFinished);
                        animComponent.hasOnComplete = true;
                        mAnimOut = animComponent;
                        break;
                }
            }
        }

        public int TipID
        {
            get { return mData.TipID; }
        }

        public void Show(UIUpperRightTipData data)
        {
            mData = data;
            // Other TipType values leave both panels as they were, but the animation handling
            // below still runs.
            switch (data.TipType)
            {
                //cap  资源展示
                case ChangeTipType.Cap:
                    mUpperRightCapTip.Show(data);
                    mUpperRightWorkerTip.Hide();
                    break;

                //工作单元
                case ChangeTipType.Building:
                    mUpperRightWorkerTip.Show(data);
                    mUpperRightCapTip.Hide();
                    break;

                default:
                    break;
            }

            //处理动画
            if (!mIsShowing)
            {
                // First show: the tip is marked as showing before it becomes visible, then both
                // tweens are rebuilt and restarted from the beginning.
                mIsShowing = true;
                Show();
                if (mAnimIn != null)
                {
                    mAnimIn.CreateTween();
                    mAnimIn.DORestart();
                }

                if (mAnimOut != null)
                {
                    mAnimOut.CreateTween();
                    mAnimOut.DORestart();
                }

            }
            else
            {
                // Already visible: only the out tween restarts from its start, so OnFinished and
                // OnHideAction come later for each new piece of data.
                if (mAnimOut != null)
                {
                    mAnimOut.DORewind();
                    mAnimOut.DOPlayForward();
                }
            }

        }

        private void OnFinished()
        {
            // Cleared here so the next Show plays the entry tween again instead of only replaying
            // the out tween.
            mIsShowing = false;

            OnHideAction?.Invoke(this);
        }

        protected override void OnHide()
        {
            // Hiding also resets mIsShowing, so a later Show replays the in tween even if the out
            // tween never completed.
            mIsShowing = false;
            mUpperRightWorkerTip.Hide();
            mUpperRightCapTip.Hide();
        }

    }
}
