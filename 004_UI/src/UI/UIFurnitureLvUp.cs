/*
 * Plays a short level-up reveal for a furniture item: it first shows the old look, then the new
 * skin, and offers a confirm button that equips the new skin. Showing the window starts a timed
 * sequence that redraws the name, model and attribute panel from config. The model, the name text
 * and the attribute helper are shared by both stages. Pressing confirm sends the skin-change
 * request, shows a tip for the result and closes the window.
 */
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier((int)UIIdentifier.EUIInteriorLevelUp)]
    [UIDescribe("Assets/Res/UI/Prefab/Furniture/UIFurnitureLvUp.prefab", nameof(UILayer.Window))]
    public class UIFurnitureLvUp : UIBase<UIFurnitureLvUpData>
    {
        UIShipAttribute mUIShipAttribute;
        #region 成员变量

        protected GameObject mGoSpEffect;

        protected GameObject mGoUIShipAttribute;

        protected GameObject mGoTextEffect16;

        protected ModelDisplayConfig mModelDisplayConfigModel;

        protected GARBEZOText mGARBEZOTextTxtName;

        protected GameObject mBtnSureBtn;

        #endregion

        /// <summary>
        /// OnAutoLoad must run first, because the UIShipAttribute helper is built around
        /// mGoUIShipAttribute, which is only found during the auto-load.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIShipAttribute = new UIShipAttribute(mGoUIShipAttribute);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The cancellation token ends when the window hides. Hiding the window partway through
            // the timed sequence therefore stops the pending delays, and the later steps do not
            // run.
            InitGameObjectAsync(GetCancellationTokenOnHide()).Forget();
        }

        /// <summary>
        /// A null or empty key hides the model object, but the key is still assigned, so the
        /// component always holds the latest value.
        /// </summary>
        private void SetModelDisplayKey(string displayKey)
        {
            mModelDisplayConfigModel.gameObject.SetActive(!string.IsNullOrEmpty(displayKey));
            mModelDisplayConfigModel.DisplayKey = displayKey;
        }

        private async UniTask InitGameObjectAsync(CancellationToken token)
        {
            // The sequence draws the old state, waits 0.5 s and re-triggers the text effect. It
            // then waits another 0.5 s and draws the new skin, so the swap lands about one second
            // after the window is shown.
            RefreshWithLv(Data.oldSkinId);
            await UniTask.Delay(500, cancellationToken: token);
            mGoTextEffect16.Reactivate();
            await UniTask.Delay(500, cancellationToken: token);
            RefreshWithLv(Data.newSkinId);
        }

        /// <summary>
        /// A skin id of 0 means the base furniture: it reads the CFurnitureDecorate entry for
        /// Data.furnitureCfgID. Any other id reads that skin's own entry. If the config is missing,
        /// the method returns early and the previous display stays on screen.
        /// </summary>
        void RefreshWithLv(int oldSkinId)
        {
            // A fresh dictionary is built on each call, so the attribute panel shows only this
            // stage's single entry (for example PropType 3 with PropNum 50 gives {3: 50}) and
            // never merges in the old one.
            Dictionary<int, int> propInfo = new Dictionary<int, int>();
            if (oldSkinId == 0)
            {
                CFurnitureDecorateCfg cfg = CFurnitureDecorate.I(Data.furnitureCfgID);
                if (cfg == null)
                {
                    return;
                }

                mGARBEZOTextTxtName.text = cfg.Name;
                SetModelDisplayKey(cfg.DKPrefabs);
                // The attribute panel sits under Sp_Effect, so hiding this object when the type or
                // amount is not positive also hides the attributes.
                mGoSpEffect.SetActive(cfg.PropType > 0 && cfg.PropNum > 0);
                propInfo.Add(cfg.PropType, cfg.PropNum);
                mUIShipAttribute.Refresh(propInfo, true);
            }
            else
            {
                CFurnitureDecorateSkinCfg skinCfg = CFurnitureDecorateSkin.I(oldSkinId);
                if (skinCfg == null)
                {
                    return;
                }

                mGARBEZOTextTxtName.text = skinCfg.Name;
                SetModelDisplayKey(skinCfg.SkinPfb);
                mGoSpEffect.SetActive(skinCfg.PropType > 0 && skinCfg.PropNum > 0);
                propInfo.Add(skinCfg.PropType, skinCfg.PropNum);
                mUIShipAttribute.Refresh(propInfo, true);
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnSureBtnTrigger(GameObject go, PointerEventData data)
        {
            // The new skin id is mapped back to its furniture config id. If the skin is not in the
            // map, GetValueOrDefault yields 0.
            int furnitureCfgID = CFurnitureDecorate.Instance.SkinId2FurnitureCfgIds.GetValueOrDefault(Data.newSkinId);

            ErrorCode errCode = Logic.G.Player.GetMeta<Logic.FurnitureMeta>()
                .ReqChangeFurnitureDecorateSkin(furnitureCfgID, Data.newSkinId, 0);
            // This error code gets its own tip, which names the furniture through its localized
            // name (or an empty string if the config is missing). Any other code goes to
            // CheckErrorCode, and the success tip appears only when that check passes.
            if (errCode == ErrCode.ErrCodeSkinFurnitureIsNotExisted)
            {
                string skinName = CFurnitureDecorate
                    .I(CFurnitureDecorate.Instance.SkinId2FurnitureCfgIds.GetValueOrDefault(Data.newSkinId))
                    ?.Name ?? string.Empty;
                UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_Furniture_Skin_Use_Fail",
                    GARBEZO.Localization.LocalizationMgr.Get(skinName)));
            }
            else if (UIHelper.CheckErrorCode(errCode))
            {
                UIHelper.PopTips("Text_Skin_Use_Success");
            }

            // The window closes whatever the request result.
            CloseSelf();
        }

        #region 布局转换

        /// <summary>
        /// All paths are relative to the prefab root. The confirm click is wired here, once per
        /// load.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoSpEffect = GameObject.FindByFullPath("Root/Animation/Sp_Effect");
            mGoUIShipAttribute = GameObject.FindByFullPath("Root/Animation/Sp_Effect/UIShipAttribute");
            mGoTextEffect16 = GameObject.FindByFullPath("Root/Animation/Text_Effect_16");
            mModelDisplayConfigModel = GameObject.GetComponent<ModelDisplayConfig>("Root/Animation/Model");
            mGARBEZOTextTxtName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Txt_name");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btn/SureBtn",
                OnBtnSureBtnTrigger, out mBtnSureBtn);
        }
        #endregion
    }
}
