/*
 * Shows the details of one idle-mode fish. When the window is shown, it looks up the fish config
 * by the ID in its data and fills the portrait, name, description, size text and quality icon, and
 * the confirm button closes the window. OnLoad resolves the widget references from the prefab
 * hierarchy, so it has to run before the refresh in OnShown uses them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameCommon;
using GameCommon.Cfg;
using Const = GameCommon.Const;

namespace UI
{
    [Identifier(-1020953783)]
    [UIDescribe("Assets/Res/UI/Prefab/Idle/UIIdleFishInfo.prefab", "Window")]
    public class UIIdleFishInfo : UIBase<UIIdleFishInfoData>
    {
        protected GARBEZOImage mImageFishPortrait;
        protected GARBEZOText mTextName;
        protected GARBEZOText mTextSize;
        protected GARBEZOText mTextDesc;
        protected GARBEZOImage mImageQuality;
        protected GameObject mBtnConfirm;

        private void OnAutoLoad()
        {
            mImageFishPortrait = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Fish/FishPortrait");
            mTextName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Fish/Name/txt_name");
            mTextSize = GameObject.GetComponent<GARBEZOText>("Root/Animation/Fish/Size/Num");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Fish/Info/BG/desc");
            mImageQuality = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Fish/Quality");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/BtnConfirm", OnBtnConfirmTrigger, out mBtnConfirm);
        }

        protected override void OnLoad() { OnAutoLoad(); }
        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        private void RefreshView()
        {
            // Data is the UIIdleFishInfoData passed to WndMgr.Show. An unknown FishID gives null
            // here, and every widget then keeps whatever it showed before.
            var fishCfg = CIdleFish.I(Data.FishID);
            if (fishCfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mImageFishPortrait, fishCfg.Icon);
                mTextName.text = fishCfg.Name;
                mTextDesc.text = fishCfg.Desc;
                // A quality with no entry in QualityIcons leaves the quality image unchanged.
                if (ClientText.ClientTextConst.QualityIcons.TryGetValue((Const.FishQuality)fishCfg.Quality, out var qualityIcon))
                {
                    UIHelper.SetImageWithDisplayKey(mImageQuality, qualityIcon);
                }

                // Size goes through a localized format string instead of being shown raw.
                mTextSize.text = LocalizationMgr.Format("Text_Fish_Size", fishCfg.Size);
            }
        }

        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
