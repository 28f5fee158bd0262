/*
 * Window for unlocking the building in Data.BuildingID. It shows the worker hero's spine, a title,
 * the building name, a speech line and the blueprint icons. OnShown then uses IsBuildingUnlockable
 * and GoldCost to show exactly one of three options: a free button, a gold unlock button, or the
 * requirement list. Both unlock paths only call BuildingMeta.UnlockBuilding. The window closes
 * itself later, when a BuildingUnlocked event arrives for the same building. OnHidden releases the
 * spine, clears the icon list and hides the gold button.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using Sirenix.Utilities;
using Services.Effect;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(469702823)]
    [UIDescribe("Assets/Res/UI/Prefab/Building/UIUnlockBuilding.prefab", "Window", UILabel.Window)]
    public class UIBuildingUnlock: UIBase<UIBuildingData>
    {
        /// <summary>
        /// Async list of blueprint icons. OnShown fills it and OnHidden clears it.
        /// </summary>
        private UIWidgetAsyncList<UIBluePrintIconItem> mBluePrintIconItems;
        private UIBtnGoldUnlock mBtnGoldUnlock;
        private UIRequirement mRequirement;
        /// <summary>
        /// Handle returned by CreateHeroSpine in OnShown and released in OnHidden.
        /// </summary>
        private EffectManager.EffectHandler mSpineHandler;

        protected GameObject    mGoBtnsRes;
        protected GameObject    mGoBtnFree;
        protected GameObject    mGoBpRoot;
        protected GameObject    mGoBpListRoot;
        protected GameObject    mGoBtnGoldUnlock;
        protected GameObject    mGoRequirement;
        protected GameObject    mGoUIRequirement;
        protected GameObject    mGoHeroSpine;
        protected GARBEZOImage      mImageWorkerPortrait;
        protected GARBEZOText       mTextTitle;
        protected GARBEZOText       mTextBuildingName;
        protected GARBEZOText       mTextSpeech;
        protected GameObject    mBtnClose;
        protected GameObject    mBtnFree;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // These widgets are built once, on child objects found by OnAutoLoad, so OnAutoLoad
            // has to run first.
            mBluePrintIconItems = WidgetContainer.AddAsyncList<UIBluePrintIconItem>(mGoBpListRoot.transform);
            mBtnGoldUnlock = new UIBtnGoldUnlock(mGoBtnGoldUnlock);
            mRequirement = new UIRequirement(mGoUIRequirement);
        }

        protected override void OnShown()
        {
            base.OnShown();
            BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
            CBuildingCfg buildingCfg = buildingMeta.GetBuildingCfg(Data.BuildingID);
            mSpineHandler = UIHelper.CreateHeroSpine(buildingCfg.HeroID, mGoHeroSpine, mImageWorkerPortrait);
            // The title is a localized template filled with the localized role name.
            mTextTitle.text = String.Format(LocalizationMgr.Get("Text_title_recruit_worker"),
                LocalizationMgr.Get(buildingCfg.RoleName));
            mTextBuildingName.text = buildingCfg.Name;
            mTextSpeech.text = buildingCfg.RecruitDesc;
            var bpItems = buildingCfg.BlueprintUnlock;
            // The blueprint section is hidden when the config lists no blueprints.
            mGoBpRoot.SetActive(bpItems.Count > 0);
            foreach (int bpId in bpItems)
            {
                // Each icon loads asynchronously and is cancelled through the hide token if the
                // window hides first. Forget discards the returned task.
                mBluePrintIconItems.AddForAsync(
                    (widget, param) =>
                    {
                        widget.SetBlueprintID(param);
                    }, bpId, this.GetCancellationTokenOnHide()).Forget();
            }

            bool canUnlockNow = buildingMeta.IsBuildingUnlockable(Data.BuildingID);
            if (canUnlockNow)
            {
                mGoRequirement.SetActive(false);
                // A GoldCost of 0 shows the free button. Any other cost shows the gold button.
                if (buildingCfg.GoldCost == 0)
                {
                    mGoBtnFree.SetActive(true);
                    mGoBtnsRes.SetActive(false);
                }
                else
                {
                    // These listeners are added only on the gold path, each time the window is
                    // shown. They share the owner this, so UnregisterEvent removes them together
                    // with BuildingUnlocked.
                    EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
                    EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelUpdated, this);
                    mGoBtnFree.SetActive(false);
                    mGoBtnsRes.SetActive(true);
                    RefreshResBtns();
                }
            }
            else
            {
                mGoBtnsRes.SetActive(false);
                mGoBtnFree.SetActive(false);
                mGoRequirement.SetActive(true);
                // When the building cannot be unlocked yet, the requirement list is built from the
                // config's Buildings, and the other arguments are left null.
                mRequirement.ShowRequirement(buildingCfg.Buildings, null, null, null);
            }
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int>(TEventType.BuildingUnlocked, OnBuildingUnlocked, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void RefreshResBtns()
        {
            BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
            CBuildingCfg buildingCfg = buildingMeta.GetBuildingCfg(Data.BuildingID);
            // Passes the cost and the OnGoldUnlock callback. Gold and player level changes call
            // this again so the button stays current.
            mBtnGoldUnlock.Refresh(buildingCfg.GoldCost, OnGoldUnlock);
        }

        private void OnPlayerLevelUpdated(int oldLevel, int level)
        {
            RefreshResBtns();
        }

        private void OnResChanged(int resID, long resCount, string reason)
        {
            // Only changes to the gold resource affect the button, so other resources are ignored.
            if (resID == GameCommon.Const.ResID.GOLD)
            {
                RefreshResBtns();
            }
        }

        private void OnBuildingUnlocked(int buildingID)
        {
            // Unlock events for other buildings are ignored, so the window closes only for its own
            // building.
            if (buildingID == Data.BuildingID)
            {
                CloseSelf();
            }            
        }

        protected override void OnHidden()
        {
            mBtnGoldUnlock.Hide();
            mBluePrintIconItems.Clear();
            // Releases the spine created in OnShown.
            mSpineHandler.Release(true);
            base.OnHidden();
        }

        private void OnBtnFreeTrigger(GameObject go, PointerEventData data)
        {
            BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
            // The window does not close here. Closing waits for the BuildingUnlocked event.
            buildingMeta.UnlockBuilding(Data.BuildingID);
        }

        private void OnGoldUnlock()
        {
            BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
            buildingMeta.UnlockBuilding(Data.BuildingID);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        private void OnAutoLoad()
        {
            mGoBtnsRes = GameObject.FindByFullPath("Root/Animation/blow_btn/BtnsRes");
            mGoBtnFree = GameObject.FindByFullPath("Root/Animation/blow_btn/BtnFree");
            mGoBpRoot = GameObject.FindByFullPath("Root/Animation/attribute/BpRoot");
            mGoBpListRoot = GameObject.FindByFullPath("Root/Animation/attribute/BpRoot/BpListRoot");
            mGoBtnGoldUnlock = GameObject.FindByFullPath("Root/Animation/blow_btn/BtnsRes/UIBtnGoldUnlock");
            mGoRequirement = GameObject.FindByFullPath("Root/Animation/Requirement");
            mGoUIRequirement = GameObject.FindByFullPath("Root/Animation/Requirement/UIRequirement");
            mGoHeroSpine = GameObject.FindByFullPath("Root/HeroSpine");
            mImageWorkerPortrait = GameObject.GetComponent<GARBEZOImage>("Root/ImageWorkerPortrait");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/UITitle/TextTitle");
            mTextBuildingName = GameObject.GetComponent<GARBEZOText>("Root/Animation/attribute/BuildingName");
            mTextSpeech = GameObject.GetComponent<GARBEZOText>("Root/Animation/TextSpeech");
            // Adds the click listener by path and returns the button object through the out
            // parameter.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/UITitle/Return", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/blow_btn/BtnFree", OnBtnFreeTrigger, out mBtnFree);
        }
    }

}
