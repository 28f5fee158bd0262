/*
 * Shows one hero skill as a clickable slot with its icon, level text, optional name, a cooldown
 * countdown and a button that opens the cooldown window. Callers fill it through RefreshMainSkill,
 * which takes the level from the hero, or ShowSkill, which takes an explicit skill ID, level and
 * cooldown flag. Both store SkillCfgID, mHeroData, SkillLevel and mShowCD, which ShowSkillCDInfo,
 * the click handlers and the trigger-info event read later. ShowSkillCDInfo reads the union or
 * hero cooldown end time, runs a countdown and fires RefreshSkillCDInfo when it ends. Clicking the
 * content raises onClick with the skill ID and then onClickAction with the widget.
 */
using System.Linq;
using alteria;
using GameCommon;
using JetBrains.Annotations;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace UI
{
    [UINodeDescribe(typeof(HeroMainSkillTemplate),
            "Assets/Res/UI/Prefab/Role/HeroMainSkillTemplate.prefab")]
    public class HeroMainSkillTemplate : UIWidget
    {
        /// <summary>
        /// Starts at 0 and is set only by RefreshMainSkill (after its hero config check) or
        /// ShowSkill; the click events and the cooldown logic read this value.
        /// </summary>
        public int SkillCfgID { get; private set; } = 0;
        /// <summary>
        /// In ShowSkill this starts as the passed level, but it is replaced by the hero-derived
        /// level when the skill is not a union skill and hero data is given.
        /// </summary>
        public int SkillLevel { get; private set; }
        
        #region NodePath
        GameObject mGoAdd;
        GameObject mGoLock;
        GameObject mGoSelect;
        GameObject mGoCommon;
        GameObject mGoCold;
        GameObject mGoSkillNum;
        GameObject mGoNew;
        GARBEZOText mTextSkillLevel;
        GARBEZOImage mImageSkillIcon;
        ButtonState mButtonStateContent;

        GARBEZOText mGARBEZOTextTimeTxt;
        CircleBloodComp mCircleBloodCompSkillNum;
        GARBEZOImage mGARBEZOSkillNumImageImg;

        GARBEZOText mTextName;
        GameObject mBtnContent;
        GameObject mBtnComposeTips;
        GameObject mBtnUse;
        #endregion

        #region Event
        /// <summary>
        /// Both fire from the content click, onClick first with SkillCfgID, then onClickAction with
        /// this widget.
        /// </summary>
        public System.Action<int> onClick;
        public System.Action<HeroMainSkillTemplate> onClickAction;
        #endregion

        /// <summary>
        /// Null means there is no hero context: the trigger-info event is ignored, the use button
        /// does nothing, and the compose tips bubble falls back to SkillLevel with an extra level
        /// of 0.
        /// </summary>
        [CanBeNull]
        private HeroData? mHeroData;

        /// <summary>
        /// The level text uses the normal color by default and the extra color when an owned hero
        /// has a hero skill level above zero.
        /// </summary>
        private readonly Color mHeroSkillLevelColorNormal = new(1.0f, 0.9450981f, 0.7098039f);
        private readonly Color mHeroSkillLevelColorExtra = new(0.3764706f, 0.9647059f, 0.1843137f);

        /// <summary>
        /// When false, ShowSkillCDInfo hides the cooldown and the use button without reading any
        /// cooldown; RefreshMainSkill always sets it back to true.
        /// </summary>
        private bool mShowCD = true;



        public HeroMainSkillTemplate()
        {
        }

        public HeroMainSkillTemplate(GameObject go)
        {
            this.GameObject = go;
        }

        /// <summary>
        /// Binds child nodes by their path under the prefab root and attaches click listeners to
        /// the content, compose tips and use nodes; each path must exist in the prefab.
        /// </summary>
        void OnAutoLoad()
        {
            mGoAdd = mGo.FindByFullPath("Content/Add");
            mGoLock = mGo.FindByFullPath("Content/Lock");
            mGoSelect = mGo.FindByFullPath("Content/Select");
            mGoCommon = mGo.FindByFullPath("Content/Common");
            mGoCold = mGo.FindByFullPath("Content/Cold");
            mGoSkillNum = mGo.FindByFullPath("Content/SkillNum");
            mGoNew = mGo.FindByFullPath("Content/New");
            mTextSkillLevel = mGo.GetComponent<GARBEZOText>("Content/TextLv");
            mImageSkillIcon = mGo.GetComponent<GARBEZOImage>("Content/Common/Mask/Icon");
            mButtonStateContent = mGo.GetComponent<ButtonState>("Content");
            mGARBEZOTextTimeTxt = mGo.GetComponent<GARBEZOText>("Content/Cold/Time/txt");
            mCircleBloodCompSkillNum = mGo.GetComponent<CircleBloodComp>("Content/SkillNum");
            mGARBEZOSkillNumImageImg = mGo.GetComponent<GARBEZOImage>("Content/SkillNum/Img");
            mTextName = mGo.GetComponent<GARBEZOText>("Content/VerticalLayout/Name");
            mBtnContent = mGo.FindByFullPath("Content");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnContent, OnBtnContentTrigger);
            mBtnComposeTips = mGo.FindByFullPath("Content/ComposeTips");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnComposeTips, OnBtnComposeTipsTrigger);
            mBtnUse = mGo.FindByFullPath("Content/VerticalLayout/UIBtnUse");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUse, OnBtnUseTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Rechecks the cooldown whenever hero skill trigger infos update; UnregisterEvent removes
        /// every event registered with this widget as owner.
        /// </summary>
        protected override void RegisterEvent()
        {
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.UpdateHeroSkillTriggerInfos,
                    UpdateHeroSkillTriggerInfos, this);
        }

        protected override void UnregisterEvent()
        {
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnHide()
        {
            base.OnHide();
            // Stops the cooldown countdown on the time text when the widget is hidden.
            UIHelper.StopTiming(mGARBEZOTextTimeTxt);
        }

        /// <summary>
        /// Does nothing until a hero has been shown, then rereads the cooldown for the stored
        /// skill.
        /// </summary>
        private void UpdateHeroSkillTriggerInfos()
        {
            if (this.mHeroData == null)
            {
                return;
            }

            ShowSkillCDInfo(SkillCfgID);
        }

        /// <summary>
        /// Resets the slot to its plain state first: common visible, lock, add, cooldown and use
        /// hidden, countdown stopped. If the hero config is missing, it returns there and keeps the
        /// previous SkillCfgID and mHeroData.
        /// </summary>
        public void RefreshMainSkill(HeroData heroData)
        {
            if (!IsActive)
            {
                Show();
            }

            mShowCD = true;
            mGoCommon.SetActive(true);
            mGoLock.SetActive(false);
            mGoAdd.SetActive(false);
            // The level text is written before the config check, so it updates even when the
            // method returns early.
            mTextSkillLevel.text = LocalizationMgr.Format(
                    "Text_Title_Level", GameCommon.Hero.HeroUtils.GetHeroMainSkillLevel(heroData));
            UIHelper.StopTiming(mGARBEZOTextTimeTxt);
            mGoCold.SetActive(false);
            mBtnUse.SetActive(false);
            
            var cHero = GameCommon.Cfg.CHero.I(heroData.cfgID);
            if (cHero == null)
            {
                return;
            }
            
            var skillCfgID = GameCommon.Hero.HeroUtils.GetHeroMainSkillID(heroData.cfgID);
            SkillCfgID = skillCfgID;
            mHeroData = heroData;
            // Stored so that later ShowSkill or bubble calls have a level to show.
            SkillLevel = GameCommon.Hero.HeroUtils.GetHeroSkillLevelBySkillID(skillCfgID, heroData);
            UIHelper.SetHeroSkillIcon(skillCfgID, mImageSkillIcon);
            ShowSkillCDInfo(skillCfgID);
        }

        /// <summary>
        /// Shows an arbitrary skill. State is stored first because ShowSkillCDInfo and the later
        /// level text read the fields rather than the parameters.
        /// </summary>
        public void ShowSkill(int skillCfgID, HeroData? heroData, int skillLevel = 1, bool showCD = true)
        {
            if (!IsActive)
            {
                Show();
            }

            SkillCfgID = skillCfgID;
            mHeroData = heroData;
            SkillLevel = skillLevel;
            mShowCD = showCD;

            bool haveHero = false;

            if (heroData != null)
            {
                var heroCfgId = heroData.cfgID;
                haveHero = G.Player.GetMeta<HeroMeta>().IsHaveHero(heroCfgId);
            }

            mTextSkillLevel.color = this.mHeroSkillLevelColorNormal;
            this.mBtnComposeTips.SetActive(false);
            // Extra color and compose tips appear only for an owned hero whose own hero skill
            // level is above 0, or for any owned hero when the player's numeric hero skill level
            // is above 0.
            if (this.mHeroData != null && haveHero)
            {
                var heroSkillLevel = this.mHeroData;
                if ((heroSkillLevel != null && heroSkillLevel.HeroSkillLevel > 0)
                        || G.Player.GetMeta<NumericMeta>().NumericData.HeroSkillLevel > 0)
                {
                    this.mTextSkillLevel.color = this.mHeroSkillLevelColorExtra;
                    this.mBtnComposeTips.SetActive(true);
                }
            }

            mGoCommon.SetActive(true);
            mGoLock.SetActive(false);
            mGoAdd.SetActive(false);
            mGoCold.SetActive(false);
            mBtnUse.SetActive(false);
            // All overlays are reset before the cooldown check, and the skill number circle is
            // hidden.
            mGoSkillNum.SetActive(false);

            UIHelper.SetHeroSkillIcon(this.SkillCfgID, mImageSkillIcon);
            // Union skills check their cooldown even without a hero. Other skills check it only
            // with a hero, and then the passed skillLevel is overridden. With neither, no cooldown
            // is read and the passed level stays.
            if (GameCommon.Cfg.CConstCfg.Instance.UnionSkillList.Contains(this.SkillCfgID))
            {
                this.ShowSkillCDInfo(this.SkillCfgID);
            }
            else if (heroData != null)
            {
                SkillLevel = GameCommon.Hero.HeroUtils.GetHeroSkillLevelBySkillID(skillCfgID, heroData);
                this.ShowSkillCDInfo(this.SkillCfgID);
            }

            // Written after the possible override, so it shows the level that is finally chosen.
            mTextSkillLevel.text = LocalizationMgr.Format("Text_Title_Level", this.SkillLevel);
            {
                // The name is shown only when a skill info config exists for the ID.
                var cfg = GameCommon.Cfg.CHeroSkillInfo.I(SkillCfgID);
                if (cfg != null)
                {
                    mTextName.gameObject.SetActive(true);
                    mTextName.text = cfg.Name;
                }
                else
                {
                    mTextName.gameObject.SetActive(false);
                }
            }
        }

        public void ShowNew(bool show)
        {
            mGoNew.SetActive(show);
        }

        public void SetSelect(bool select)
        {
            mButtonStateContent.SetSelect(select);
        }

        /// <summary>
        /// Decides whether the cooldown overlay and the use button appear, and starts the countdown
        /// when the skill is still cooling.
        /// </summary>
        private void ShowSkillCDInfo(int skillID)
        {
            if (!mShowCD)
            {
                mGoCold.SetActive(false);
                mBtnUse.SetActive(false);
                return;
            }

            UIHelper.StopTiming(mGARBEZOTextTimeTxt);
            // Runs before the cooldown checks, so the skill number circle is updated even when no
            // cooldown is shown.
            UIHelper.ShowSkillUseInfo(skillID, mCircleBloodCompSkillNum);
            
            bool haveHero = false;
            if (mHeroData != null)
            {
                var heroId = mHeroData.cfgID;
                haveHero = G.Player.GetMeta<HeroMeta>().IsHaveHero(heroId);
            }
            
            bool isUnionSkill = GameCommon.Cfg.CConstCfg.Instance.UnionSkillList.Contains(skillID);
            // Union skills take the end time from union meta and all others from hero meta.
            long coldTime = isUnionSkill 
                ? G.Player.GetMeta<UnionMeta>().GetSkillCDEndTime(skillID) 
                : G.Player.GetMeta<HeroMeta>().GetSkillCDEndTime(skillID);
            // The overlay stays hidden when the end time is reached or not positive, or for a hero
            // skill whose hero is not owned. For example, with an end time of 1000 and a current
            // time of 1200 it is hidden; with an end time of 1500 the countdown starts.
            if (GameCommon.GameTime.Time >= coldTime
                    || coldTime <= 0
                    || (!isUnionSkill && !haveHero))
            {
                mGoCold.SetActive(false);
                mBtnUse.SetActive(false);
                return;
            }

            mGoCold.SetActive(true);
            // Counts down to the end time; when it finishes, RefreshSkillCDInfo is fired with the
            // skill ID so that listeners can refresh.
            UIHelper.StartTiming(mGARBEZOTextTimeTxt, coldTime, onEnd: () =>
            {
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshSkillCDInfo, skillID);
            });
            {
                // Reads SkillCfgID rather than skillID; every caller here passes SkillCfgID, so
                // the two match.
                var cfgID = this.SkillCfgID;
                var cSkillCfg = GameCommon.Cfg.CHeroSkillInfo.I(cfgID);
                // The use button shows only when the config exists and IsAllowColddown is true.
                bool show = cSkillCfg is { IsAllowColddown: true };
                mBtnUse.SetActive(show);
            }
        }

        /// <summary>
        /// With a hero, the level is recomputed with the third flag set and passed with the hero's
        /// extra main skill level. Without a hero, the stored SkillLevel is used with an extra
        /// level of 0. The bubble is anchored above the tips button.
        /// </summary>
        private void OnBtnComposeTipsTrigger(GameObject go, PointerEventData data)
        {
            if (this.mHeroData != null)
            {
                var heroSkillLevel = GameCommon.Hero.HeroUtils.GetHeroSkillLevelBySkillID(
                        SkillCfgID, this.mHeroData, true);
                UIHelper.ShowUIHeroSkillLevelBubble(SkillCfgID, heroSkillLevel, mHeroData.extraMainSkillLevel
                        , ArrowDir.Top, this.mBtnComposeTips.transform as RectTransform);
            }
            else
            {
                UIHelper.ShowUIHeroSkillLevelBubble(SkillCfgID, SkillLevel
                        , 0, ArrowDir.Top, this.mBtnComposeTips.transform as RectTransform);
            }
        }

        /// <summary>
        /// Needs a hero: it combines the skill ID with the hero's current level through
        /// GenHeroSkillID and opens the cooldown window for that combined ID.
        /// </summary>
        private void OnBtnUseTrigger(GameObject go, PointerEventData data)
        {
            if (this.mHeroData == null)
            {
                return;
            }

            var heroSkillLevel = GameCommon.Hero.HeroUtils.GetHeroSkillLevelBySkillID(this.SkillCfgID, mHeroData);
            var cfgId = GameCommon.Hero.HeroUtils.GenHeroSkillID(SkillCfgID, heroSkillLevel);
            WndMgr.Show<UIHeroSkillColdDown>(new UIHeroSkillColdDownData
            {
                skillID = cfgId
            });
        }

        private void OnBtnContentTrigger(GameObject go, PointerEventData data)
        {
            onClick?.Invoke(SkillCfgID);
            onClickAction?.Invoke(this);
        }
    }
}
