/*
 * Runs a language picker popup. On each show it copies the configured language list without "cn",
 * and ChildGroupController renders one unit per entry. Clicking a unit only changes a pending
 * selection and redraws the checkmarks. Closing the window applies the selection if it differs
 * from the current language. ChangeLanguageAsync then switches the language, refreshes every text
 * under the UI root, and re-shows UIMain with its previous data.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Global;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;

namespace UI
{
    /// <summary>
    /// 多语言界面
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Setting/UISettingLanguage.prefab", "Window", UILabel.Popup)]
    [Identifier(-241172002)]
    public class UISettingLanguage : UIBase
    {
        #region backing fields

        /// <summary>
        /// Rebuilt on each show. Its indices match the child indices that OnRefreshBar receives.
        /// </summary>
        private List<string> mLanguageList = new List<string>();

        #endregion

        #region fields

        protected GameObject mGoUISettingLanguageUnit;
        protected ChildGroupController mChildGroupControllerContent;
        protected GameObject mBtnCloseBtn;

        /// <summary>
        /// The pending choice starts at the current language on show and is compared against it on
        /// close.
        /// </summary>
        private string mCurSelectLanguage;
        /// <summary>
        /// This code is filtered out of the selectable list.
        /// </summary>
        private const string LANGUAGE_CHINESE = "cn";

        #endregion

        void OnAutoLoad()
        {
            mGoUISettingLanguageUnit = GameObject.FindByFullPath("Root/Content/Title/Choose/Content/UISettingLanguageUnit");
            mChildGroupControllerContent = GameObject.GetComponent<ChildGroupController>("Root/Content/Title/Choose/Content");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Content/CloseBtn", OnBtnCloseBtnTrigger, out mBtnCloseBtn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mChildGroupControllerContent.AddRefreshBarEvent<UISettingLanguageUnit>(OnRefreshBar);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mCurSelectLanguage = LocalizationMgr.CurrentLanguage;

            mLanguageList.Clear();

            // For example, a config of [en, cn, ja] yields [en, ja].
            foreach (var lang in CConstCfg.Instance.SetChangeLanguageList)
            {
                if (lang != LANGUAGE_CHINESE)
                {
                    mLanguageList.Add(lang);
                }
            }

            RefreshBar();
        }

        private void RefreshBar()
        {
            // Called again after each click so the checkmarks follow mCurSelectLanguage.
            mChildGroupControllerContent.RefreshChildCount(mLanguageList.Count);
        }

        private void OnRefreshBar(int index, UISettingLanguageUnit unit)
        {
            var language = mLanguageList[index];
            unit.Refresh(language);
            unit.SetSelect(language == mCurSelectLanguage);
            // Assignment rather than +=, so repeated refreshes never stack handlers on a reused
            // unit.
            unit.onClick = OnClickUISettingLanguageUnit;
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnCloseBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            // There is no separate confirm button; closing is what applies the choice, and it does
            // so only when the choice changed.
            if (LocalizationMgr.CurrentLanguage != mCurSelectLanguage)
            {
                // Fire-and-forget: the window closes right away while the change runs. The method
                // is static, so it never touches this closed instance.
                ChangeLanguageAsync(mCurSelectLanguage, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
            }

            CloseSelf();
        }

        /// <summary>
        /// The order of steps matters. The language is applied first, then existing texts are
        /// refreshed, then cancellation is checked, and only then is UIMain rebuilt.
        /// </summary>
        static async UniTask ChangeLanguageAsync(string language, System.Threading.CancellationToken cancellationToken)
        {
            await UIHelper.ChangeLanguageAsync(language);

            CheckCurSelectLanguage();
            Singleton<TgsHelper>.Instance.RefreshLanguage();

            // If cancelled here, the language and texts are already updated but UIMain is not
            // re-shown.
            cancellationToken.ThrowIfCancellationRequested();

            UIHelper.BackToShowUIMain();
            var uimain = WndMgr.Get<UIMain>();
            // Shop is the fallback status when no UIMain exists or it holds no data.
            var uiMainData = new UIMainData { status = UIMainStatus.Shop };

            if (uimain != null)
            {
                var data = ((IDataHolder<UIMainData>)uimain).Data;

                if (data != null)
                {
                    uiMainData.status = data.status;
                    uiMainData.activityID = data.activityID;
                    uiMainData.sceneHandle = data.sceneHandle;
                }
            }

            // Hide followed by Show, with the copied data, rebuilds the main window in the new
            // language.
            WndMgr.Hide<UIMain>();
            WndMgr.Show<UIMain>(uiMainData);
        }

        private static void CheckCurSelectLanguage()
        {
            var uiRoot = WndMgr.UIRoot;

            if (uiRoot == null)
            {
                return;
            }

            var trans = uiRoot.transform;
            // The true argument includes inactive objects, so hidden windows are refreshed as
            // well.
            var garbezoLangsText = trans.GetComponentsInChildren<GARBEZO.UI.GARBEZOText>(true);

            foreach (var garbezoText in garbezoLangsText)
            {
                garbezoText.RefreshLanguageContent();
            }

            var garbezoLangsTextMeshPro = trans.GetComponentsInChildren<GARBEZO.UI.GARBEZOTextMeshPro>(true);

            foreach (var garbezoTextMeshPro in garbezoLangsTextMeshPro)
            {
                // Setting an empty string and then the cached text means the setter sees a real
                // change instead of the same value assigned twice.
                string cacheText = garbezoTextMeshPro.text;
                garbezoTextMeshPro.text = "";
                garbezoTextMeshPro.text = cacheText;
            }
        }

        private void OnClickUISettingLanguageUnit(UISettingLanguageUnit unit)
        {
            mCurSelectLanguage = unit.language;
            RefreshBar();
        }

        #region Unit
        /// <summary>
        /// A row widget that shows one language's label and checkmark and reports clicks back to
        /// the window.
        /// </summary>
        class UISettingLanguageUnit : UIWidget
        {
            #region backing fields

            private GameObject mGoCheckmark;
            private GARBEZOText mGARBEZOTextLabel;

            /// <summary>
            /// Assigned by OnRefreshBar; a click with no handler assigned does nothing.
            /// </summary>
            public System.Action<UISettingLanguageUnit> onClick;

            public UISettingLanguageUnit()
            {
            }

            public UISettingLanguageUnit(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoCheckmark
            {
                get { return mGoCheckmark; }
            }

            public GARBEZOText GARBEZOTextLabel
            {
                get { return mGARBEZOTextLabel; }
            }

            #endregion

            private void OnAutoLoad()
            {
                mGoCheckmark = mGo.FindByFullPath("Background/Checkmark");
                mGARBEZOTextLabel = mGo.GetComponent<GARBEZOText>("Label");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnUISettingLanguageUnitTrigger, false);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void Refresh(string curLanguage)
            {
                this.language = curLanguage;
                // The label key is built from the code, so "en" becomes "Text_union_language_en".
                mGARBEZOTextLabel.text = "Text_union_language_" + curLanguage;
            }

            public void SetSelect(bool isSelect)
            {
                mGoCheckmark.SetActive(isSelect);
            }

            /// <summary>
            /// Set only by Refresh and read by the click handler to update the pending selection.
            /// </summary>
            public string language { get; private set; }

            private void OnBtnUISettingLanguageUnitTrigger(GameObject arg0, PointerEventData arg1)
            {
                onClick?.Invoke(this);
            }
        }
        #endregion
    }
}
