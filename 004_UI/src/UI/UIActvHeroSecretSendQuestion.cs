/*
 * Shows a notice naming a hero and an activity, with a button that opens that activity. OnShown
 * reads the hero and activity ids from the open data, binds the hero head, and fills the title and
 * content text from the hero config and the activity config. The go button checks that the
 * activity is valid before opening its panel and closing this window.
 */
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [Identifier(1087252699)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroSecretSendQuestion.prefab", nameof(UILayer.Window))]
    public partial class UIActvHeroSecretSendQuestion : UIBase<UIActvHeroSecretSendQuestionData>
    {
        private int                     mHeroCfgId;
        private long                    mActivityId;
        private UIMapTroopHead          mUIMapTroopHead;
        #region UI
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIMapTroopHead = new UIMapTroopHead(mGoHeroHeadTemplate);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mHeroCfgId = Data.heroCfgId;
            var activityMeta = Logic.G.Player.GetMeta<ActivityMeta>();
            mActivityId =  Data.activityId;
            // A non-positive activity id returns before the head or texts are bound.
            if (mActivityId <= 0)
            {
                return;
            }
            mUIMapTroopHead.BindData(mHeroCfgId);
            var heroCfg = CHero.I(mHeroCfgId);
            var actCfg = activityMeta.GetActivityCfg(mActivityId);
            // Both configs are needed for the texts, so if either is missing, the texts keep
            // whatever they held before while the head is already bound.
            if (heroCfg == null || actCfg == null)
            {
                return;
            }
            mGARBEZOTextTxt.text = LocalizationMgr.Format("Text_HeroSecret_Qusetion_Title", LocalizationMgr.Get(heroCfg.Name));
            mGARBEZOTextContent.text = LocalizationMgr.Format("Text_HeroSecret_SpecialQusetion", LocalizationMgr.Get(heroCfg.Name), LocalizationMgr.Get(actCfg.ActvName));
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
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        private void OnBtnBtnGoTrigger(GameObject go, PointerEventData data)
        {
            // The activity is checked with the argument 43; any error shows a tip and keeps the
            // window open.
            var errorCode = Logic.G.Player.GetMeta<Logic.ActivityMeta>().CheckActivityIsValid(mActivityId, 43);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
                return;
            }
            // The window closes only after the activity panel has been asked to open.
            UIHelper.OpenActivityPanel(mActivityId, false);
            CloseSelf();
        }
    }
}
