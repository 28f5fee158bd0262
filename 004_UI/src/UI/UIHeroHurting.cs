/*
 * Shows why a hero is waiting. An injury countdown comes first; failing that, a skill cooldown
 * countdown for an optional skill level ID; otherwise the widget hides itself. Each countdown
 * calls ShowHeroHurtInfo again when it ends, and HeroHurtChanged events for the same hero do too,
 * so the state moves from one phase to the next. The button repeats the same order of checks to
 * open either injury recovery or the skill cooldown window.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Role/UIHeroHurting.prefab")]
    public class UIHeroHurting : UIWidget
    {
        private GARBEZOText mGARBEZOTextHurtTimeTxt;

        private GARBEZOText mGARBEZOTextState;

        private GameObject mBtnUIBtnCommon;

        /// <summary>
        /// mHeroID of 0 or less means no hero, and mSKillLevelId of 0 or less means no skill to
        /// track.
        /// </summary>
        private long mHeroID;
        private int mSKillLevelId;

        public UIHeroHurting()
        {
        }

        public UIHeroHurting(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGARBEZOTextHurtTimeTxt = mGo.GetComponent<GARBEZOText>("Time/txt");
            mGARBEZOTextState = mGo.GetComponent<GARBEZOText>("Finish/Txt");
            mBtnUIBtnCommon = mGo.FindByFullPath("UIBtnCommon");
            UIHelper.AddListener(EventTriggerType.Click, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Stops the countdown started in ShowHeroHurtInfo when the widget hides.
            UIHelper.StopTiming(mGARBEZOTextHurtTimeTxt);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.HeroHurtChanged, OnHeroHurtChanged,
                this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        public void Show(long heroID)
        {
            Show();
            // This overload passes skill level 0, so only the injury is checked, and an uninjured
            // hero hides the widget.
            ShowBySkillLevelId(heroID);
        }

        public void ShowBySkillLevelId(long heroID, int skillLevelId = 0)
        {
            Show();
            mHeroID = heroID;
            mSKillLevelId = skillLevelId;
            ShowHeroHurtInfo();
        }

        private void OnHeroHurtChanged(long heroID)
        {
            if (heroID != mHeroID)
            {
                return;
            }

            ShowHeroHurtInfo();
        }

        private void ShowHeroHurtInfo()
        {
            // Any earlier countdown is stopped first so only one timer runs on the text.
            UIHelper.StopTiming(mGARBEZOTextHurtTimeTxt);
            HeroMeta heroMeta = G.Player.GetMeta<HeroMeta>();
            if (mHeroID > 0 && heroMeta.IsInjured(mHeroID))
            {
                long endTime = heroMeta.GetInjuredEndTime(mHeroID);
                // An injury whose end time has already passed falls through to the skill cooldown
                // check.
                if (GameTime.Time < endTime)
                {
                    mGARBEZOTextState.text = "Text_HeroUpRoute_Hurting";
                    UIHelper.StartTiming(mGARBEZOTextHurtTimeTxt, endTime, onEnd: ShowHeroHurtInfo);
                    return;
                }
            }

            // The config lookup runs before the ID check, but its result is used only when the ID
            // is positive and a config was found.
            CHeroSkillCfg skillLevelCfg = CHeroSkill.I(mSKillLevelId);
            if (mSKillLevelId > 0 && skillLevelCfg != null)
            {
                long endTime = heroMeta.GetSkillCDEndTime(skillLevelCfg.SkillId);
                if (GameTime.Time < endTime)
                {
                    // Skills with at most one use show no state text; others show the cooldown
                    // text key.
                    mGARBEZOTextState.text = skillLevelCfg.SkillUseNum <= 1 ? string.Empty : "Text_Hero_Use_CD_ing";

                    UIHelper.StartTiming(mGARBEZOTextHurtTimeTxt, endTime, onEnd: ShowHeroHurtInfo);
                    var cfg = CHeroSkillInfo.I(skillLevelCfg.SkillId);
                    var heroData = mHeroID > 0 ? heroMeta.GetHeroWithID(mHeroID) : null;
                    // The button appears only when the hero is known and the skill info allows a
                    // cooldown. The injury branch leaves button visibility as it was.
                    mBtnUIBtnCommon.SetActive(heroData != null && cfg.IsAllowColddown);
                    return;
                }
            }

            Hide();
        }

        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            // Clicks on an inactive widget are ignored.
            if (!IsActive)
            {
                return;
            }

            if (mHeroID > 0 && G.Player.GetMeta<HeroMeta>().IsInjured(mHeroID))
            {
                UIHelper.ShowHeroInjuredRecoverUI(mHeroID);
                return;
            }

            if (mSKillLevelId <= 0)
            {
                return;
            }

            CHeroSkillCfg skillLevelCfg = CHeroSkill.I(mSKillLevelId);
            if (skillLevelCfg == null)
            {
                return;
            }

            long endTime = G.Player.GetMeta<HeroMeta>().GetSkillCDEndTime(skillLevelCfg.SkillId);
            // If the cooldown has already ended there is nothing to shorten, so no window opens.
            if (GameTime.Time >= endTime)
            {
                return;
            }

            WndMgr.Show<UIHeroSkillColdDown>(new UIHeroSkillColdDownData
            {
                skillID = mSKillLevelId
            });
        }
    }
}
