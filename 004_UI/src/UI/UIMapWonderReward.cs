/*
 * Shows the reward window for a wonder unit. OnShown looks up the map unit by Data.UnitID and
 * closes the window if the unit is not found. Otherwise it picks the season's hero config ID and
 * reads whether the wonder is in cycle occupation. That flag decides whether the "first" label is
 * shown and is passed on to the reward display. The title, the two reward item views and the hero
 * full body are filled by UIHelper calls. Clicking the hero head opens a preview of the hero
 * chosen for the season.
 */
using GameCommon;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [Identifier(-622491905)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIMapWonderReward.prefab", "Window", UILabel.CN)]
    public class UIMapWonderReward : UIBase<UIMapWonderRewardData>
    {
        protected GameObject mGoTxtFirst;
        protected GameObject mGoHeroHeadTemplate;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageHerorPortrait;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected ItemUnitView mOccupyRewardItemView;
        protected ItemUnitView mKillBossItemView;
        protected EffectDisplay mEffectDisplayHeroSpine;
        protected GameObject mBtnClose;
        protected GameObject mBtnHero;

        private UIMapTroopHead mUIMapTroopHead;
        /// <summary>
        /// Set in OnShown from the season number. The hero head button reads it to choose which
        /// hero to preview.
        /// </summary>
        private int mHeroCfgId;
        
        #region [ExtraUIBind]
        private void OnAutoLoad()
        {
            mGoTxtFirst = GameObject.FindByFullPath("Root/Animation/OccupyReward/txt_first");
            mGoHeroHeadTemplate = GameObject.FindByFullPath("Root/Animation/HeroInfo/HeroHeadTemplate");
            mGARBEZOImageHerorPortrait = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/mask/HerorPortrait");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/txt_title");
            mOccupyRewardItemView = GameObject.GetComponent<ItemUnitView>("Root/Animation/OccupyReward/Viewport/Content/UIItemTemplate");
            mKillBossItemView = GameObject.GetComponent<ItemUnitView>("Root/Animation/VictoryReward/Viewport/Content/UIItemTemplate");
            mEffectDisplayHeroSpine = GameObject.GetComponent<EffectDisplay>("Root/mask/HeroSpine");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/HeroInfo/HeroHeadTemplate/Root", OnBtnHeroTrigger, out mBtnHero);
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Wraps the hero head template once at load. The same instance is handed to
            // ShowWonderHeroFullBody on each show.
            mUIMapTroopHead = new UIMapTroopHead(mGoHeroHeadTemplate);
        }

        protected override void OnShown()
        {
            base.OnShown();

            Map.Unit unit = Logic.G.CurScene.GetSystem<Map.UnitSystem>().GetUnit(Data.UnitID);
            // A missing unit closes the window and returns before anything reads the unit's
            // WonderComp.
            if (unit == null)
            {
                CloseSelf();
                return;
            }
            
            var seasonNum = Data.SeasonNum;
            mHeroCfgId = GameCommon.Const.WonderConst.GetHeroId(seasonNum);
            
            // The cycle-occupy flag comes from the live unit, not from Data. It controls the
            // "first" label and is passed to ShowWonderReward.
            bool cycleOccupy = unit.GetComponent<Map.WonderComp>().IsCycleOccupy;
            // The "first" label is visible only when the wonder is not in cycle occupation.
            mGoTxtFirst.SetActive(!cycleOccupy);

            UIHelper.ShowWonderLevelAndName(mGARBEZOTextTxtTitle, Data.TypeID);
            UIHelper.ShowWonderReward(Data.SeasonNum, Data.TypeID, cycleOccupy, null, mOccupyRewardItemView, mKillBossItemView);
            // The full-body display gets the spine effect, the portrait image and the troop head
            // together, so all three are driven by the same season and type.
            UIHelper.ShowWonderHeroFullBody(Data.SeasonNum, Data.TypeID, mEffectDisplayHeroSpine, mGARBEZOImageHerorPortrait, mUIMapTroopHead);
        }


        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        private void OnBtnHeroTrigger(GameObject go, PointerEventData data)
        {
            // Uses the hero ID chosen in the last OnShown, so it matches the hero shown on the
            // panel.
            UIHelper.ShowHeroPreview(mHeroCfgId);
        }
    }
}
