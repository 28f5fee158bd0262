/*
 * Holds a shrink-and-fade animation for a list item, along with plain data types for the loop
 * list: start-up parameters, snap state and animation settings. Init must run first to bind the
 * item and its optional CanvasGroup; PlayShrink then arms the animation, and Update drives it each
 * frame from real time. The item scales from 1 to 0, then either finishes or, when resizing is
 * off, springs back to full size. EndPlay restores scale and alpha, tells the parent list the size
 * changed and fires the callback.
 */
using UnityEngine;

namespace GARBEZO.UI
{
    public class LoopItemShrink : MonoBehaviour
    {
        System.Action endAction;
        float playTime;
        bool isPlaying;
        public float shrinkDuration = 0.3f;
        public float reshrinkDuration = 0.1f;
        GARBEZOLoopListViewItem itemView;
        bool autoResize = true;
        CanvasGroup canvasGroup;
        float width;
        float height;
        public void Init(GARBEZOLoopListViewItem item)
        {
            itemView = item;
            canvasGroup = GetComponent<CanvasGroup>();
            width = item.CachedRectTransform.GetWidth();
            height = item.CachedRectTransform.GetHeight();
        }

        /// <summary>
        /// A call made while an animation runs is ignored entirely, including its callback.
        /// </summary>
        public void PlayShrink(System.Action action, bool resize = true)
        {
            if (isPlaying)
            {
                return;
            }
            endAction = action;
            isPlaying = true;
            autoResize = resize;
            // Real time keeps the animation moving even when Time.timeScale is zero.
            playTime = Time.realtimeSinceStartup;
        }

        void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            float curTime = Time.realtimeSinceStartup;
            if (curTime > (playTime + shrinkDuration))
            {
                // Past the shrink window, Update returns here every frame until EndPlay clears
                // isPlaying, so with resizing off ResetSize runs repeatedly as the spring-back.
                if (autoResize)
                {
                    //resize结束了，也可以直接结束
                    EndPlay();
                }
                else
                {
                    //需要重新恢复
                    ResetSize();
                }
                return;
            }

            // Scale falls linearly from 1 to 0, and Max keeps it from going negative. With
            // shrinkDuration 0.3, scale is 0.5 after 0.15 s.
            float scale = Mathf.Max(0, shrinkDuration - (curTime - playTime)) / shrinkDuration;
            SetItemNewScale(scale);
            if (autoResize)
            {
                //修改Item实际大小 会等于ItemPool.ItemDefaultWithPaddingSize * scale
                itemView.Parent.OnItemSizeChanged(itemView.ItemIndex);
            }
        }

        void EndPlay()
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            if (canvasGroup != null)
            {
                canvasGroup.alpha = 1;
            }
            itemView.Parent.OnItemSizeChanged(itemView.ItemIndex);
            // State is reset before the callback runs, so the callback sees a full-size, idle
            // item.
            isPlaying = false;
            endAction?.Invoke();
            endAction = null;
        }

        //回弹效果
        void ResetSize()
        {
            float curTime = Time.realtimeSinceStartup;
            if (curTime > (playTime + shrinkDuration + reshrinkDuration))
            {
                EndPlay();
                return;
            }

            // Scale climbs from 0 back to 1 over reshrinkDuration. With 0.3 and 0.1, at 0.35 s
            // scale2 is 0.5, so the item is at half size.
            float scale2 = Mathf.Max(0, shrinkDuration + reshrinkDuration - (curTime - playTime)) / reshrinkDuration;
            float scale = 1 - scale2;
            SetItemNewScale(scale);
        }

        void SetItemNewScale(float scale)
        {
            gameObject.transform.localScale = new Vector3(scale, scale, scale);
            if (canvasGroup != null)
            {
                // Alpha follows scale, clamped to 0..1.
                canvasGroup.alpha = Mathf.Lerp(0, 1, scale);
            }
        }
    }

    /// <summary>
    /// By default, each recycle distance sits 100 units beyond its matching creation distance.
    /// </summary>
    public class LoopListViewInitParam
    {
        /// <summary>
        /// 往下滚动,底部离最后一个ItemPadding+ItemSize的距离
        /// </summary>
        public float distanceForRecycle0 = 300;

        /// <summary>
        /// 往下滚动,底部离最后一个ItemPadding+ItemSize的距离
        /// </summary>
        public float distanceForNew0 = 200;

        /// <summary>
        /// 往上滚动,顶部离起始位置的距离
        /// </summary>
        public float distanceForRecycle1 = 300;

        /// <summary>
        /// 往上滚动,顶部离起始位置的距离
        /// </summary>
        public float distanceForNew1 = 200;

        /// <summary>
        /// 惯性滚动阻力,0~1之间,数值越大，阻力越小
        /// </summary>
        public float smoothDumpRate = 0.3f;

        /// <summary>
        /// 当惯性滚动离Snap目标还有SnapFinishThreshold时，自动完成snap的过程
        /// 设置过小会导致Snap过程减速时间过长，过大会导致最后的Snap不平滑
        /// </summary>
        public float snapFinishThreshold = 0.01f;

        /// <summary>
        /// 惯性滚动时，速度超过该值，则不进行Snap
        /// </summary>
        public float snapVecThreshold = 145;

        /// <summary>
        /// 当总Item个数变化时，改变scrollbar的size
        /// 此时如果ItemPrefab有Padding设置，则计算scrollbar的size时要考虑padding的值
        /// </summary>
        public float itemDefaultWithPaddingSize = 20;
    }
    public class SnapData
    {
        public SnapStatus snapStatus = SnapStatus.NoTargetSet;
        public int snapTargetIndex;

        //要snap到的view的目标位置
        //比如snapping到一个item，则此值为该item的起始位置
        public float targetSnapVal;

        public float curSnapVal;

        //强制绕过snap,直接完成状态
        public bool isForceSnapTo = false;

        /// <summary>
        /// Only the status and force flag are reset; the target index and snap values keep their
        /// last contents.
        /// </summary>
        public void Clear()
        {
            snapStatus = SnapStatus.NoTargetSet;
            isForceSnapTo = false;
        }
    }
    public struct LoopListAnimData
    {
        public System.Action callBack;//动画结束 回调
        public float offset;
        public float smoothTime;//smoothTime 越小，loopview更快的到达目标
        public float scaleFactor;
        public float minAnimDistance;
        public float fastV; //fastV get Important
        public float minV;

        public bool IsCreated;
        /// <summary>
        /// A default struct has IsCreated false, so the flag tells settings built here apart from
        /// an uninitialised default.
        /// </summary>
        public static LoopListAnimData New()
        {
            LoopListAnimData data = new LoopListAnimData()
            {
                callBack = null,
                smoothTime = 1f,
                scaleFactor = 1f,
                offset = 0f,
                minAnimDistance = 10f,
                fastV = 6000f,
                minV = 10f,
                IsCreated=true
            };
            return data;
        }
    }

}
