/*
 * Holds the visual state of one clickable entry and turns pointer clicks into a guarded click
 * event. OnInit runs from Awake, SetStyle or a direct call. It fills default roots, hides the
 * select, lock and grey roots and looks up an optional GARBEZOTab and UITweener. SetStyle switches
 * among the four styles by undoing the current one before applying the new one. A click on
 * clickRoot asks the validator handlers first and only then raises onClick; the pointer listener
 * is attached the first time a click handler is added.
 */
using System;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Tween;

namespace UI
{
    /// <summary>
    /// One tab's visuals. Style (None, Gray, Hide, Lock) and selection are set separately.
    /// Selection uses GARBEZOTab, else the select roots, else a tween.
    /// </summary>
    public class ButtonState : MonoBehaviour
    {
        #region 参数

        [Tooltip("点击节点 默认根节点")] public GameObject clickRoot;
        [Tooltip("点击节点 默认根节点")] public GameObject noneRoot;
        [Tooltip("未选择节点")] public GameObject noSelectRoot;
        [Tooltip("选择节点")] public GameObject selectRoot;
        [Tooltip("上锁节点")] public GameObject lockRoot;
        [Tooltip("置灰节点")] public GameObject greyRoot;
        

        //初始化标记
        private GameObject cacheGameobject;
        /// <summary>
        /// Guards OnInit so roots are resolved and reset only once.
        /// </summary>
        private bool bInit;
        /// <summary>
        /// Set once the pointer listener is attached; it stays set after Reset, so the listener is
        /// never attached twice.
        /// </summary>
        private bool bEvent;
        private bool bSelect;
        /// <summary>
        /// Style currently applied; SetStyle reads it to know what to undo.
        /// </summary>
        private ButtonStyle curStyle;

        //事件
        private event Action onClick;
        /// <summary>
        /// Validators called with a tips flag; as a multicast Func, only the last subscriber's
        /// result counts.
        /// </summary>
        private event Func<bool, bool> canClickEvent;
        private GARBEZOTab tab;
        
        private UITweener tabAnimation;

        #endregion

        #region unity 回调

        private void Awake()
        {
            OnInit();
        }
        
        private void OnDestroy()
        {
            onClick = null;
            canClickEvent = null;
        }
        #endregion
        
        #region 初始化
        
        public void OnInit()//保证逻辑初始化之前执行
        {
            if (bInit)
            {
                return;
            }
            // Set before the SetStyle call below, whose own OnInit call then returns at once.
            bInit = true;
            //初始化对象
            cacheGameobject = gameObject;
            // clickRoot and noneRoot default to this object; the select, lock and grey roots
            // default to children named Select, Lock and Grey, and stay null if those are missing.
            if (clickRoot == null)
            {
                clickRoot = cacheGameobject;
            }
            if (noneRoot == null)
            {
                noneRoot = cacheGameobject;
            }
            if (selectRoot == null)
            {
                selectRoot = transform.Find("Select")?.gameObject;
            }
            if (lockRoot == null)
            {
                lockRoot = transform.Find("Lock")?.gameObject;
            }
            if (greyRoot == null)
            {
                greyRoot = transform.Find("Grey")?.gameObject;
            }

            if (selectRoot != null)
            {
                selectRoot.SetActive(false);
            }

            if (lockRoot != null)
            {
                lockRoot.SetActive(false);
            }

            if (greyRoot != null)
            {
                greyRoot.SetActive(false);
            }

            tab = cacheGameobject.GetComponentInChildren<GARBEZOTab>();

            tabAnimation = GetComponentInChildren<UITweener>();
            //刷新状态
            SetStyle(curStyle);
        }


        private void CacheEventComponent()
        {
            if (bEvent)
            {
                return;
            }

            bEvent = true;
            // Attached lazily, only when a click handler is first added.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, clickRoot, TriggerEvent);
        }

        #endregion

        #region 事件

        private void TriggerEvent(GameObject obj, PointerEventData point)
        {
            // Validators run with tips true; a refusal drops the click.
            var canClick = CanClickEvent(true, true);
            if (!canClick)
            {
                return;
            }

            onClick?.Invoke();
        }

        private bool CanClickEvent(bool choice, bool tips = false)
        {
            // Returns true without asking anyone when choice is false or there is no validator.
            return !choice || canClickEvent == null || canClickEvent(tips);
        }
        #endregion
        #region 视图

        //设置当前状态
        public void SetStyle(ButtonStyle style)
        {
            OnInit();
            //反选当前选项
            switch (curStyle)
            {
                case ButtonStyle.None:
                    // noneRoot is left alone when it is this object, so leaving None doesn't hide
                    // the whole button.
                    if (noneRoot != null && noneRoot != cacheGameobject)
                    {
                        noneRoot.SetActive(false);
                    }
                    break;
                case ButtonStyle.Gray:
                    if (greyRoot != null)
                    {
                        greyRoot.SetActive(false);
                    }
                    break;
                case ButtonStyle.Hide:
                    // Leaving Hide shows the object again before the new style is applied.
                    cacheGameobject.SetActive(true);
                    break;
                case ButtonStyle.Lock:
                    if (lockRoot != null)
                    {
                        lockRoot.SetActive(false);
                    }
                    break; 
            }
            //获取新的选项
            switch (style)
            {
                case ButtonStyle.None:
                    if (noneRoot != null)
                    {
                        noneRoot.SetActive(true);
                    }
                    break;
                case ButtonStyle.Gray:
                    if (greyRoot != null)
                    {
                        greyRoot.SetActive(true);
                    }
                    break;
                case ButtonStyle.Hide:
                    cacheGameobject.SetActive(false);
                    break;
                case ButtonStyle.Lock:
                    if (lockRoot != null)
                    {
                        lockRoot.SetActive(true);
                    }
                    break;
            }
            // Recorded last so the next call undoes this style; for example, Lock to Gray turns
            // lockRoot off and then greyRoot on.
            curStyle = style;
        }

        #endregion

        #region Action
        /// <summary>
        /// 获取ButtonState
        /// </summary>
        public static ButtonState Get(GameObject obj)
        {
            // Looks on obj and its children first; a new ButtonState is added to obj only when
            // that search finds none.
            var state = obj.GetComponentInChildren<ButtonState>();
            if (state == null)
            {
                state = obj.AddComponent<ButtonState>();
            }

            return state;
        }


        // 触发默认事件
        public void AddClickEvent(Action callback)
        {
            CacheEventComponent();
            onClick += callback;
        }

        public void RemoveClickEvent(Action callback)
        {
            onClick -= callback;
        }

        // 触发检测事件
        public void AddValidatorEvent(Func<bool, bool> callback)
        {
            canClickEvent += callback;
        }

        public void RemoveValidatorEvent(Func<bool, bool> callback)
        {
            canClickEvent -= callback;
        }


        #endregion 

        #region 重置
        
        public void Reset()
        {
            // Drops handlers only; the pointer listener stays attached, and clicks do nothing
            // until handlers are added again.
            onClick = null;
            canClickEvent = null;
        }

        #region 反向扣表现层

        //true选中状态 false未选择状态
        public void SetSelect(bool select)
        {
            // The first visual found wins: GARBEZOTab, then selectRoot, then the tween.
            bSelect = select;
            if (tab != null)
            {
                tab.isOn = select;
                return;
            }
            if (selectRoot != null)
            {
                selectRoot.SetActive(select);
                if (noSelectRoot != null)
                {
                    noSelectRoot.SetActive(!select);
                }
                return;
            }
            if (tabAnimation != null)
            {
                // On an inactive object the tween is not played; it jumps straight to its end
                // state when selected and to its start state otherwise.
                if (!cacheGameobject.activeInHierarchy)
                {
                    if (select)
                    {
                        tabAnimation.ResetToEnd();
                    }
                    else
                    {
                        tabAnimation.ResetToBegin();
                    }
                    return;
                }
                tabAnimation.Finish();
                tabAnimation.Play(select);
            }
        }

        #endregion


        #endregion
    }
}
