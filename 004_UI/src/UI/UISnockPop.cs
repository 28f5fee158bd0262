/*
 * Shows a popup about a player, with a countdown to Data.endTime, and closes itself once that time
 * has passed or the countdown ends. Each show resets the view, shows the Scout hero pack
 * recommendation and asks for the player's cached info. When the info arrives later, the callback
 * fills in the description and coordinate and stores the player's city id. The coordinate click
 * uses that id to jump to the world, and does nothing while it is still 0.
 */
using Framework;
using UnityEngine;
using GARBEZO;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using GARBEZO.Localization;
using alteria;
using GameCommon;
using Logic;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(-1829478084)]
    [UIDescribe("Assets/Res/UI/Prefab/Map/UISnockPop.prefab")]
    public class UISnockPop : UIBase<UISnockPopData>
    {
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoUIHeroPackRecommend;
        protected GameObject mGoMapCoordinate;

        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTips;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTime;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextCoord;

        protected GameObject mBtnCloseBtn;
        protected GameObject mBtnMapCoordinate;

        private UIPlayerAvatar mUIPlayerAvatar;
        private UIHeroPackRecommend mUIHeroPackRecommend;
        /// <summary>
        /// Stays 0 until the player info callback sets it. The coordinate button reads 0 as not
        /// ready.
        /// </summary>
        private long mCityID;

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/animation/Content/UIPlayerAvatar");
            mGoUIHeroPackRecommend = GameObject.FindByFullPath("Root/animation/UIHeroPackRecommend");
            mGoMapCoordinate = GameObject.FindByFullPath("Root/animation/Content/MapCoordinate");

            mGARBEZOTextTips = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/animation/Content/Tips");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/animation/Content/Time");
            mGARBEZOTextCoord = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/animation/Content/MapCoordinate/Txt");

            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/animation/Title/CloseBtn", OnBtnCloseBtnTrigger, out mBtnCloseBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/animation/Content/MapCoordinate", OnBtnMapCoordinateTrigger, out mBtnMapCoordinate);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            mUIPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);

            mUIHeroPackRecommend = (UIHeroPackRecommend)WidgetContainer.AddSingle<UIHeroPackRecommend>(mGoUIHeroPackRecommend);
        }

        protected override void OnShown()
        {
            base.OnShown();

            RefreshView();
        }

        /// <summary>
        /// Stops the countdown so it cannot close a hidden window.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();

            mGARBEZOTextTime.StopTiming();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        /// <summary>
        /// Also removes every GameEvent registration held by this window.
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Clears the timer, the pending lookup id on the tips text, the stored city and the
        /// coordinate before anything new is shown.
        /// </summary>
        private void RefreshView()
        {
            mUIHeroPackRecommend.Hide();
            mGARBEZOTextTime.StopTiming();
            mGARBEZOTextTips.AsyncReqId = 0;
            mCityID = 0;
            mGoMapCoordinate.SetActive(false);

            // An already expired end time closes the popup right away, with nothing shown.
            if (GameTime.Time >= Data.endTime)
            {
                CloseSelf();
                return;
            }

            mUIHeroPackRecommend.Show((int)ECanSeekRevengeType.Scout);

            // When the countdown reaches endTime, the popup closes itself.
            mGARBEZOTextTime.StartTiming(Data.endTime, "Text_HeroSkill_UnableToSeekRevenge_Time", null, true,
                () => CloseSelf());

            // The player info arrives later, and only then do the coordinate and city id become
            // available.
            UIHelper.ShowPlayerBasicCacheInfo(Data.playerID, mGARBEZOTextTips, mUIPlayerAvatar, null, null, "", true, (playerCache) =>
            {
                mGARBEZOTextTips.text = LocalizationMgr.Format("Text_HeroSkill_UnableToSeekRevenge_Desc",
                    playerCache.ShowRankName);

                mGoMapCoordinate.SetActive(true);
                mGARBEZOTextCoord.text = UIHelper.FormatCoord(playerCache.CityPos);
                mCityID = playerCache.BasicInfo.cityID;
            });
        }

        private void OnBtnCloseBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Does nothing until the player's city id has been loaded.
        /// </summary>
        private void OnBtnMapCoordinateTrigger(GameObject go, PointerEventData data)
        {
            if (mCityID == 0)
            {
                return;
            }

            UIHelper.GoToWorldByUnitID(mCityID);
        }
    }
}
