/*
 * Runs a settings popup for frame-rate lock, music, sound and render quality. OnLoad wires every
 * toggle listener once, and each listener acts only when its toggle turns on. OnShown then pulls
 * the current values from GameQuality and AudioManager into the toggles. For frame rate and
 * quality it uses SetIsOnWithoutNotify, so showing the window neither pops tips nor re-applies
 * quality. Music and sound use plain isOn assignments instead, which can fire their listeners.
 * Quality toggles are built from the children of the quality group, with a child's index mapped to
 * a RenderQuality value.
 */
using System.Linq;
using GameCommon;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Setting/UISettingGame.prefab", "Window", UILabel.Popup)]
    [Identifier(139849080)]
    public class UISettingGame : UIBase
    {
        #region backing fields

        protected ToggleGroup mFpsToggleGroup;
        protected Toggle mToggleFps30;
        protected Toggle mToggleFps60;
        protected Toggle mToggleMusicOpen;
        protected Toggle mToggleMusicClose;
        protected Toggle mToggleSoundOpen;
        protected Toggle mToggleSoundClose;
        protected ToggleGroup mQualityToggleGroup;
        protected GameObject mBtnClose;

        #endregion

        #region fields

        /// <summary>
        /// One toggle per quality level, indexed by RenderQuality value. InitGameQualityToggles
        /// fills it and ShowGameQuality reads it.
        /// </summary>
        private Toggle[] mQualityToggles;

        #endregion

        #region proto functions

        void OnAutoLoad()
        {
            mFpsToggleGroup = GameObject.GetComponent<ToggleGroup>("Root/Content/ListScroll/ViewPort/Content/FPS/Content");
            mToggleFps30 = GameObject.GetComponent<Toggle>("Root/Content/ListScroll/ViewPort/Content/FPS/Content/Toggle1");
            mToggleFps60 = GameObject.GetComponent<Toggle>("Root/Content/ListScroll/ViewPort/Content/FPS/Content/Toggle2");
            mToggleMusicOpen = GameObject.GetComponent<Toggle>("Root/Content/ListScroll/ViewPort/Content/Music/Content/Toggle1");
            mToggleMusicClose = GameObject.GetComponent<Toggle>("Root/Content/ListScroll/ViewPort/Content/Music/Content/Toggle2");
            mToggleSoundOpen = GameObject.GetComponent<Toggle>("Root/Content/ListScroll/ViewPort/Content/Sound/Content/Toggle1");
            mToggleSoundClose = GameObject.GetComponent<Toggle>("Root/Content/ListScroll/ViewPort/Content/Sound/Content/Toggle2");
            mQualityToggleGroup = GameObject.GetComponent<ToggleGroup>("Root/Content/ListScroll/ViewPort/Content/Quality/Content");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Content/CloseBtn", OnBtnCloseTrigger, out mBtnClose);
        }

        #endregion

        #region functions

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Only the toggle being switched on acts, so the partner toggle turning off triggers
            // nothing.
            mToggleFps30.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    SetFps(30);
                    // Tips appear only on user changes, because OnShown sets these toggles without
                    // notifying.
                    UIHelper.PopTips("Text_Setting_Fps_tips1");
                }
            });

            mToggleFps60.onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    SetFps(60);
                    UIHelper.PopTips("Text_Setting_Fps_tips2");
                }
            });

            mToggleMusicOpen.onValueChanged.AddListener(isOn =>
            {
                if(isOn)
                {
                    AudioManager.Instance.SetMusicEnable(true);
                }
            });
            mToggleMusicClose.onValueChanged.AddListener(isOn =>
            {
                if(isOn)
                {
                    AudioManager.Instance.SetMusicEnable(false);
                }
            });

            mToggleSoundOpen.onValueChanged.AddListener(isOn =>
            {
                if(isOn)
                {
                    AudioManager.Instance.SetSoundEnable(true);
                }
            });
            mToggleSoundClose.onValueChanged.AddListener(isOn =>
            {
                if(isOn)
                {
                    AudioManager.Instance.SetSoundEnable(false);
                }
            });

            InitGameQualityToggles();
        }

        protected override void OnShown()
        {
            base.OnShown();

            // A locked rate other than 30 or 60 leaves both toggles as they were.
            switch (GameQuality.LockFps)
            {
                case 30:
                    mToggleFps30.SetIsOnWithoutNotify(true);
                    break;
                case 60:
                    mToggleFps60.SetIsOnWithoutNotify(true);
                    break;
            }

            ShowMusicAndSoundInfo();
            ShowGameQuality();
        }

        private void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void SetFps(int fps)
        {
            GameQuality.LockFps = fps;
        }

        private void ShowMusicAndSoundInfo()
        {
            // Assigning isOn raises onValueChanged when the value changes. The listener then calls
            // SetMusicEnable with the state that was just read, so the setting stays the same.
            if(AudioManager.Instance.IsMusicOpen())
            {
                mToggleMusicOpen.isOn = true;
            }
            else
            {
                mToggleMusicClose.isOn = true;
            }

            if(AudioManager.Instance.IsSoundOpen())
            {
                mToggleSoundOpen.isOn = true;
            }
            else
            {
                mToggleSoundClose.isOn = true;
            }
        }

        private void InitGameQualityToggles()
        {
            const int QualityCount = 4;

            var qualityTransform = mQualityToggleGroup.transform;
            var childCount = qualityTransform.childCount;
            // Caps the count at four. With six children, four toggles are built and children 4 and
            // 5 are hidden; with three children, three toggles are built.
            var count = Mathf.Min(childCount, QualityCount);
            mQualityToggles = new Toggle[count];

            for (var i = 0; i < count; i++)
            {
                // The child index is cast to RenderQuality, so the prefab's child order must match
                // the enum order.
                var quality = (GameQuality.RenderQuality)i;
                var trans = qualityTransform.GetChild(i);
                trans.gameObject.SetActive(true);

                var toggle = trans.GetComponent<Toggle>();

                // quality is declared inside the loop, so each closure keeps its own level rather
                // than the final one.
                toggle.onValueChanged.AddListener(isOn =>
                {
                    if (isOn)
                    {
                        GameQuality.SetQuality(quality, true);
                    }
                });


                mQualityToggles[i] = toggle;
            }

            if (count < childCount)
            {
                for (var i = count; i < childCount; i++)
                {
                    qualityTransform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }

        private void ShowGameQuality()
        {
            var idx = (int)GameQuality.Quality;

            // The range check skips quality values that have no toggle, such as when the prefab
            // has fewer children than four.
            if (idx >= 0 && idx < mQualityToggles.Length)
            {
                mQualityToggles[idx].SetIsOnWithoutNotify(true);
            }
        }

        #endregion
    }
}
