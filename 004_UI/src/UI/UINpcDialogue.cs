/*
 * Runs a guide dialogue window that steps through a chain of dialogue config entries. On show it
 * cancels leftover work, loads the first entry named in the window data and draws it. The side
 * whose key equals the entry's RoleSide shows the name and portrait while the other sides hide,
 * and the text is typed out with optional voice audio. When typing ends, the window shows options
 * or, if there are none, an auto-advance timer or a mask click moves on. Each step asks either the
 * caller's onFinishStep callback or the guide meta for the next ID, and an ID with no config
 * closes the window.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon.Cfg;
using Logic;
using Services.Effect;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [GameCommon.Identifier(-331903310)]
    [UIDescribe("Assets/Res/UI/Prefab/Guide/UINpcDialogue.prefab", "Window", UILabel.Guide)]
    public class UINpcDialogue : UIBase<UINpcDialogueData>
    {
        /// <summary>
        /// Portrait, name plate and two option buttons for one screen position. The window builds
        /// three of these, shows only the one matching the entry, and hears about button presses
        /// through onChosenOption.
        /// </summary>
        [UINodeDescribe(typeof(UINpcDialogue), "Root/Left")]
        class Side : UIWidget
        {
            private GameObject mGoSayBG;
            private GameObject mGoOptions;
            private GameObject mGoContentRoot;
            private GameObject mGoNameBG;
            private GARBEZOText mTextName;
            private GARBEZOImage mImageNpc;
            private DOTweenAnimation mTweenOptions;
            private GARBEZOText mGARBEZOTextOption1;
            private GARBEZOText mGARBEZOTextOption2;
            private GameObject mBtnOption1;
            private GameObject mBtnOption2;

            /// <summary>
            /// Set by the window to OnChooseOption; receives 1 for the first button and 2 for the
            /// second.
            /// </summary>
            public Action<int> onChosenOption;

            /// <summary>
            /// Handle for the spine or effect currently used as the portrait. It is passed by ref
            /// to UIHelper.CompareSetEffect so that call can replace it, and it is released on hide
            /// or when a plain bust image takes its place.
            /// </summary>
            private EffectManager.EffectHandler mEffectHandler;

            public Side()
            { }

            public Side(GameObject go)
            {
                this.GameObject = go;
                return;
            }
            
            public GameObject GoSayBG
            {
                get
                {
                    return mGoSayBG;
                }
            }

            public GameObject GoOptions
            {
                get
                {
                    return mGoOptions;
                }
            }

            public GameObject GoContentRoot
            {
                get
                {
                    return mGoContentRoot;
                }
            }

            public GameObject GoNameBG
            {
                get
                {
                    return mGoNameBG;
                }
            }

            public GARBEZOText TextName
            {
                get
                {
                    return mTextName;
                }
            }

            public GARBEZOImage ImageNpc
            {
                get
                {
                    return mImageNpc;
                }
            }

            public DOTweenAnimation TweenOptions
            {
                get
                {
                    return mTweenOptions;
                }
            }

            public GARBEZOText GARBEZOTextOption1
            {
                get
                {
                    return mGARBEZOTextOption1;
                }
            }

            public GARBEZOText GARBEZOTextOption2
            {
                get
                {
                    return mGARBEZOTextOption2;
                }
            }

            public GameObject BtnOption1
            {
                get
                {
                    return mBtnOption1;
                }
            }

            public GameObject BtnOption2
            {
                get
                {
                    return mBtnOption2;
                }
            }

            /// <summary>
            /// Paths are relative to this side's root object, and both option buttons are hooked
            /// here once at load.
            /// </summary>
            void OnAutoLoad()
            {
                this.mGoSayBG = mGo.FindByFullPath(@"BG");
                this.mGoOptions = mGo.FindByFullPath(@"Options");
                this.mGoContentRoot = mGo.FindByFullPath(@"ContentRoot");
                this.mGoNameBG = mGo.FindByFullPath(@"BG/bg_name");
                this.mTextName = mGo.GetComponent<GARBEZOText>(@"txt_name");
                this.mImageNpc = mGo.GetComponent<GARBEZOImage>(@"ImageNpc");
                this.mTweenOptions = mGo.GetComponent<DOTweenAnimation>(@"Options");
                this.mGARBEZOTextOption1 = mGo.GetComponent<GARBEZOText>(@"Options/GroupBtn/Btn1/Txt");
                this.mGARBEZOTextOption2 = mGo.GetComponent<GARBEZOText>(@"Options/GroupBtn/Btn2/Txt");
                this.mBtnOption1 = mGo.FindByFullPath("Options/GroupBtn/Btn1");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnOption1, OnBtnOption1Trigger, false);
                this.mBtnOption2 = mGo.FindByFullPath("Options/GroupBtn/Btn2");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnOption2, OnBtnOption2Trigger, false);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                return;
            }

            protected override void OnHide()
            {
                base.OnHide();
                mEffectHandler.Release(true);
                return;
            }



            /// <summary>
            /// Fills the side from one entry. Sides 1 and 2 put the portrait on ImageNpc, as the
            /// DKSpine effect when set or else the RoleBust sprite, and keep ContentRoot hidden.
            /// Side 3 always disables ImageNpc and loads DKSpine, or RoleBust as an effect key,
            /// into ContentRoot.
            /// </summary>
            public void Show(CDialogueCfg cfg)
            {
                this.Show();
                // An empty RoleName hides the name plate and also clears the text, so the previous
                // speaker's name cannot linger in it.
                if (string.IsNullOrEmpty(cfg.RoleName))
                {
                    mGoNameBG.SetActive(false);
                    TextName.text = string.Empty;
                }
                else
                {
                    mGoNameBG.SetActive(true);
                    TextName.text = cfg.RoleName;
                }

                switch (cfg.RoleSide)
                {
                    case 1:
                    case 2:
                        {
                            // Spine takes precedence: the image is disabled so only the effect,
                            // parented under the image object, is seen.
                            if (!string.IsNullOrEmpty(cfg.DKSpine))
                            {
                                ImageNpc.enabled = false;
                                UIHelper.CompareSetEffect(ref mEffectHandler, cfg.DKSpine, mImageNpc.gameObject);
                            }
                            else
                            {
                                // Releasing first stops a spine left over from an earlier entry
                                // from covering the static bust.
                                mEffectHandler.Release();
                                if (string.IsNullOrEmpty(cfg.RoleBust))
                                    mImageNpc.enabled = false;
                                else
                                {
                                    mImageNpc.enabled = true;
                                    UIHelper.SetImageWithDisplayKey(mImageNpc, cfg.RoleBust);
                                }
                            }
                            mGoContentRoot.SetActive(false);
                        }
                        break;
                    case 3:
                        {
                            mImageNpc.enabled = false;
                            if (!string.IsNullOrEmpty(cfg.DKSpine))
                            {
                                UIHelper.CompareSetEffect(ref mEffectHandler, cfg.DKSpine, mGoContentRoot);
                            }
                            else if (UIHelper.CompareSetEffect(ref mEffectHandler, cfg.RoleBust, mGoContentRoot))
                            {
                                // In the middle layout, when CompareSetEffect returns true, the
                                // loaded object's RectTransform is fetched asynchronously, centred
                                // at zero offset and sized to ContentRoot's rect. For example, an
                                // 800 by 600 ContentRoot gives the effect a size of 800 by 600.
                                mEffectHandler.GetComponentAsync<RectTransform>().ContinueWith(rt =>
                                {
                                    // A null result leaves the effect at its loaded position and
                                    // size.
                                    if (rt != null)
                                    {
                                        Rect rr = (mGoContentRoot.transform as RectTransform).rect;
                                        rt.anchoredPosition3D = Vector2.zero;
                                        rt.SetSize(new Vector2(rr.width, rr.height));
                                    }
                                });
                            }
                        }
                        break;
                }
                // Options always start hidden here; ShowOptions turns them on only after the
                // typewriter completes.
                mGoOptions.SetActive(false);
                return;
            }

            /// <summary>
            /// The panel appears when either text is non-empty, and each button shows only for its
            /// own non-empty text. For example, OptionsTxt1 set and OptionsTxt2 empty shows only
            /// button 1. With both texts empty the panel is hidden.
            /// </summary>
            public void ShowOptions(CDialogueCfg cfg)
            {
                if (!string.IsNullOrEmpty(cfg.OptionsTxt1) || !string.IsNullOrEmpty(cfg.OptionsTxt2))
                {
                    mGoOptions.SetActive(true);
                    if (!string.IsNullOrEmpty(cfg.OptionsTxt1))
                    {
                        mBtnOption1.SetActive(true);
                        mGARBEZOTextOption1.text = cfg.OptionsTxt1;
                    }
                    else
                    {
                        mBtnOption1.SetActive(false);
                    }

                    if (!string.IsNullOrEmpty(cfg.OptionsTxt2))
                    {
                        mBtnOption2.SetActive(true);
                        mGARBEZOTextOption2.text = cfg.OptionsTxt2;
                    }
                    else
                    {
                        mBtnOption2.SetActive(false);
                    }
                }
                else
                {
                    mGoOptions.SetActive(false);
                }

                return;
            }

            void OnBtnOption1Trigger(GameObject go, PointerEventData data)
            {
                onChosenOption?.Invoke(1);
                return;
            }

            void OnBtnOption2Trigger(GameObject go, PointerEventData data)
            {
                onChosenOption?.Invoke(2);
                return;
            }
        }

        protected GameObject mGoRight;
        protected GameObject mGoLeft;
        protected GameObject mGoMiddle;
        protected GARBEZOText mTextContent;
        protected Image mImageUIMask;
        protected Utils.EffectDisplay mEffectDisplayBGRoot;
        protected GameObject mBtnSkip;

        /// <summary>
        /// Entry now on screen; it becomes null when the chain ends or a lookup finds no config.
        /// </summary>
        private CDialogueCfg mCurrentCfg;
        /// <summary>
        /// Timer ID from G.Timer; 0 means no auto-advance timer is pending.
        /// </summary>
        private long mTimer;
        private UITypeWriterEffect mWriterEffect;
        /// <summary>
        /// True while the typewriter is still writing; it decides whether a click finishes the text
        /// or advances.
        /// </summary>
        private bool mIsPlay;
        private string mStrContent;
        // 两侧节点
        private UIWidgetDictionary<int, Side> mSides;
        // 遮罩触点断定
        private bool mCanTouchMask = true;
        // 记录下一步取消token
        private CancellationTokenSource mNextStepCts;

        /// <summary>
        /// Mask alpha as authored in the prefab, captured once in OnLoad so ShowMask can restore it
        /// after a show that hid the mask.
        /// </summary>
        private float mOriginalMaskAlpha;

        /// <summary>
        /// Paths are relative to the window root; the skip button closes the dialogue straight
        /// away.
        /// </summary>
        void OnAutoLoad()
        {
            this.mGoRight = GameObject.FindByFullPath(@"Root/Right");
            this.mGoLeft = GameObject.FindByFullPath(@"Root/Left");
            this.mGoMiddle = GameObject.FindByFullPath(@"Root/Middle");
            this.mTextContent = GameObject.GetComponent<GARBEZOText>(@"Root/txt_content");
            this.mImageUIMask = GameObject.GetComponent<Image>(@"Root/UIMask");
            this.mEffectDisplayBGRoot = GameObject.GetComponent<EffectDisplay>(@"Root/BGRoot");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, @"Root/BtnSkip", OnBtnSkipTrigger, out this.mBtnSkip);
        }

        /// <summary>
        /// Acts only if the window is currently open; with isSkip true the hidden callback is
        /// cleared before closing.
        /// </summary>
        public static void CloseGuide(bool isSkip = false)
        {
            UINpcDialogue dialogue = WndMgr.Get<UINpcDialogue>();
            dialogue?.SkipAndClose(isSkip);
        }

        /// <summary>
        /// Only toggles the root object; this method neither closes the window nor stops its timer
        /// or pending step.
        /// </summary>
        public static void ActiveDialogue(bool active)
        {
            UINpcDialogue dialogue = WndMgr.Get<UINpcDialogue>();
            dialogue?.GameObject?.SetActive(active);
        }


        protected override void OnLoad()
        {
            OnAutoLoad();
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, this.mImageUIMask.gameObject, OnClickMask);
            // Keys are RoleSide values: 1 is left, 2 is right and 3 is middle. An entry whose
            // RoleSide matches no key hides every side.
            mSides = WidgetContainer.AddDictionary<int, Side>(3);
            mSides.Add(1, mGoLeft).onChosenOption = OnChooseOption;
            mSides.Add(3, mGoMiddle).onChosenOption = OnChooseOption;
            mSides.Add(2, mGoRight).onChosenOption = OnChooseOption;
            // The typewriter writes 24 units per second and calls OnTimerHandler when done, which
            // is what moves on to the options or the timer.
            mWriterEffect = new UITypeWriterEffect(this.mTextContent);
            mWriterEffect.completeCallback = OnTimerHandler;
            mWriterEffect.wordsPerSeconds = 24;
            mOriginalMaskAlpha = this.mImageUIMask.color.a;
            return;
        }

        protected override void OnShown()
        {
            base.OnShown();
            // A step request still awaited from an earlier showing is cancelled, so its reply
            // cannot overwrite the new chain.
            CancelNextStep();
            mCurrentCfg = CDialogue.I(Data.firstDialogueCfgID);
            // Mask clicks are turned back on here after OnClose turned them off.
            mCanTouchMask = true;
            ShowMask();
            ShowDialogue();
            return;
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops typing, the timer, any awaited step and dialogue audio, so nothing fires after
            // the window is hidden.
            this.mWriterEffect.Stop();
            StopTimer();
            CancelNextStep();
            GameAudio.StopDialogueAudio();
            return;
        }

        #region 显示

        void ShowDialogue()
        {
            // A missing entry logs the start ID and returns, leaving whatever was drawn before.
            if (mCurrentCfg == null)
            {
                D.I?.ErrorFormat("dialogue cfg is null, id: {0}", Data.firstDialogueCfgID);
                return;
            }
            this.mIsPlay = true;

            foreach (var kv in mSides)
            {
                Side side = kv.Value;
                if (kv.Key == mCurrentCfg.RoleSide)
                {
                    side.Show(mCurrentCfg);
                }
                else
                {
                    side.Hide();
                }
            }

            mEffectDisplayBGRoot.DisplayKey = mCurrentCfg.DKBackground;

            mBtnSkip.SetActive(Data.showSkip);

            // The entry holds a localization key, and the localized string is what gets typed.
            mStrContent = LocalizationMgr.Get(mCurrentCfg.DialogueTxt);
            mWriterEffect.Play(mStrContent);
            // Audio IDs above zero play a voice line; otherwise a voice line from the previous
            // entry is stopped.
            if (mCurrentCfg.Audio > 0)
                GameAudio.PlayDialogueAudio(mCurrentCfg.Audio);
            else
                GameAudio.StopDialogueAudio();
            return;
        }

        /// <summary>
        /// Only the side matching RoleSide gets options, which is the same side that ShowDialogue
        /// made visible.
        /// </summary>
        void ShowSideOptions()
        {
            if (mCurrentCfg == null) return;
            foreach (var kv in mSides)
            {
                Side side = kv.Value;
                if (kv.Key == mCurrentCfg.RoleSide)
                {
                    side.ShowOptions(mCurrentCfg);
                }
            }
            return;
        }

        #endregion

        #region timer
        /// <summary>
        /// Runs when typing completes or is skipped. If the entry has options, it waits for a
        /// button press. Otherwise it schedules OnNext after DialogueTime, and a DialogueTime of
        /// zero or less leaves the entry waiting for a mask click.
        /// </summary>
        void OnTimerHandler()
        {
            this.mIsPlay = false;
            StopTimer();
            ShowSideOptions();
            if (!HasOptions())
            {
                if (mCurrentCfg?.DialogueTime > 0)
                    mTimer = G.Timer.AddTimer(mCurrentCfg.DialogueTime, OnNext);
            }
            return;
        }

        void OnNext(float dt)
        {
            // The source is created lazily and shared by every later step until CancelNextStep
            // disposes it.
            mNextStepCts ??= new CancellationTokenSource();
            ToNextStepAsync(null, mNextStepCts.Token).Forget();
        }

        void StopTimer()
        {
            // 0 marks no pending timer, so repeated calls do nothing extra.
            if (this.mTimer != 0)
            {
                G.Timer.DelTimer(this.mTimer);
                this.mTimer = 0;
            }
            return;
        }

        #endregion

        /// <summary>
        /// Example: a prefab alpha of 0.6 becomes 0 when showMask is false, and becomes 0.6 again
        /// on a later show with showMask true. Only the colour changes, and the mask's click
        /// listener stays in place.
        /// </summary>
        void ShowMask()
        {
            Color color = this.mImageUIMask.color;
            color.a = Data.showMask ? mOriginalMaskAlpha : 0;
            this.mImageUIMask.color = color;
            return;
        }

        /// <summary>
        /// While typing, a click finishes the text at once and runs the completion handling, but
        /// only if the data sets canSkip. After typing, a click advances at once unless the entry
        /// has options. The timer is stopped first so the step is not requested twice.
        /// </summary>
        void OnClickAny()
        {
            if (this.mIsPlay)
            {
                if (Data.canSkip)
                {
                    this.mWriterEffect.SkipToEnd();
                    OnTimerHandler();
                }
            }
            else
            {
                if (mCurrentCfg != null && !HasOptions())
                {
                    StopTimer();
                    OnNext(0);
                }
            }
            return;
        }


        /// <summary>
        /// Close path shared by the skip button, SkipAndClose and the end of the chain. Turning off
        /// mask touch keeps further clicks from advancing while the window closes.
        /// </summary>
        void OnClose()
        {
            D.I?.InfoFormat("{0}   #################  ", this.mIsPlay);
            this.mStrContent = string.Empty;
            this.mCanTouchMask = false;
            this.mWriterEffect.Stop();
            this.CloseSelf();
            return;
        }

        void OnClickMask(GameObject go, PointerEventData data)
        {
            if (!mCanTouchMask) return;
            OnClickAny();
            return;
        }

        public void SkipAndClose(bool isSkip)
        {
            if (isSkip)
            {
                ClearHiddenCallback();
            }
            OnClose();
            return;
        }

        
        void OnBtnSkipTrigger(GameObject go, PointerEventData data)
        {
            OnClose();
            return;
        }

        void OnChooseOption(int option)
        {
            mNextStepCts ??= new CancellationTokenSource();
            ToNextStepAsync(option, mNextStepCts.Token).Forget();
        }

        /// <summary>
        /// When either option text is set, both the timer and click-advance are blocked, so only a
        /// button press moves on.
        /// </summary>
        bool HasOptions()
        {
            return mCurrentCfg != null && (!string.IsNullOrEmpty(mCurrentCfg.OptionsTxt1) ||
                                           !string.IsNullOrEmpty(mCurrentCfg.OptionsTxt2));
        }

        /// <summary>
        /// Gets the next ID from Data.onFinishStep when that is set, or else from
        /// GuideMeta.FinishDialogueStepAsync with the current ID (0 if there is none). The option
        /// is 1 or 2 from a button, or null for a plain advance. An ID with no config ends the
        /// dialogue and closes the window; otherwise the next entry is shown.
        /// </summary>
        async UniTaskVoid ToNextStepAsync(int? option, CancellationToken token)
        {
            int nextID;
            if (Data.onFinishStep != null)
            {
                nextID = await Data.onFinishStep(option);
            }
            else
            {
                var meta = G.Player.GetMeta<GuideMeta>();
                nextID = await meta.FinishDialogueStepAsync(mCurrentCfg?.ID ?? 0, option);
            }
            
            // The token is cancelled by CancelNextStep on reshow or hide; this check stops a late
            // reply from redrawing or closing a window that has already moved on.
            if (token.IsCancellationRequested) return;
            
            this.mCurrentCfg = CDialogue.I(nextID);
            if (this.mCurrentCfg == null)
            {
                // 对话结束
                this.mIsPlay = false;
                OnClose();
            }
            else
            {
                StopTimer();
                this.ShowDialogue();
            }
        }

        /// <summary>
        /// Clearing the field makes the next OnNext or OnChooseOption create a new source.
        /// </summary>
        void CancelNextStep()
        {
            if (mNextStepCts != null)
            {
                mNextStepCts.Cancel();
                mNextStepCts.Dispose();
                mNextStepCts = null;
            }
        }
    }
}
