/*
 * Plays a skill banner in the replay, set up for either a ship skill or a hero skill. Refresh
 * hides every variant and then turns on the ship layout or the hero layout. Play starts a
 * cancellable async run: the tweens play forward, wait, and then the image and root tweens play in
 * reverse before endEvent fires. mDelay, worked out once in OnLoad from the longest tween, sets
 * both waits, and a new Play or OnHide cancels any run still in progress.
 */
using System;
using System.Linq;
using System.Threading;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using Logic;
using GARBEZO;
using Tween;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Cfg = GameCommon.Cfg;

namespace UI
{
    [UINodeDescribe(typeof(UIReplayUnit), "Skill/UIReplaySkillUnitLeft")]
    public class UIReplaySkillUnit : UIWidget
    {
        private GameObject              mGoRoot;
        private GameObject              mGoSkill;
        private GameObject              mGoRole;
        private GameObject              mGoHeroBg;
        private GameObject              mGoShipBg;
        private GameObject              mGoShip;
        private GameObject              mGoHero;
        private GameObject              mGoShipSkillRoot;
        private GameObject              mGoShipSkill;
        private TweenPosition           mTweenPositionRoot;
        private GARBEZOImage                mGARBEZOImageSkillIcon;
        private GARBEZOText                 mGARBEZOTextName;
        private Utils.EffectDisplay     mEffectDisplayImg;
        private GARBEZOImage                mGARBEZOImageImg;
        private GARBEZOText                 mGARBEZOTextNameShip;
        private GARBEZOImage                mGARBEZOImageIconShip;
        private TweenScale              mTweenScaleBg;
        private TweenPosition           mTweenPositionImg;
        /// <summary>
        /// At least 1 second; OnLoad raises it to the largest delay plus duration among child
        /// tweeners, including inactive ones.
        /// </summary>
        private float                   mDelay = 1f;
        private CancellationTokenSource mCancellationTokenSource;

        public UIReplaySkillUnit() { }
        public UIReplaySkillUnit(GameObject go) { GameObject = go; }

        private void OnAutoLoad()
        {
            mGoRoot           =  mGo.FindByFullPath("Root");
            mGoSkill          =  mGo.FindByFullPath("Root/Skill/Hero/Skill");
            mGoRole           =  mGo.FindByFullPath("Root/Img/Hero");
            mGoHeroBg         =  mGo.FindByFullPath("Root/Bg/Hero");
            mGoShipBg         =  mGo.FindByFullPath("Root/Bg/Ship");
            mGoShip           =  mGo.FindByFullPath("Root/Img/Ship");
            mGoHero           =  mGo.FindByFullPath("Root/Skill/Hero");
            mGoShipSkillRoot   =  mGo.FindByFullPath("Root/Skill/Ship");
            mGoShipSkill      =  mGo.FindByFullPath("Root/Skill/Ship/ShipSkill");
            mTweenPositionRoot =  mGo.GetComponent<TweenPosition>("Root");
            mGARBEZOImageSkillIcon      =  mGo.GetComponent<GARBEZOImage>("Root/Skill/Hero/Skill/Mask/Icon");
            mGARBEZOTextName       =  mGo.GetComponent<GARBEZOText>("Root/Skill/Hero/Name");
            mEffectDisplayImg    =  mGo.GetComponent<Utils.EffectDisplay>("Root/Img/Hero/Mask/Img");
            mGARBEZOImageImg          =  mGo.GetComponent<GARBEZOImage>("Root/Img/Hero/Mask/Img");
            mGARBEZOTextNameShip   =  mGo.GetComponent<GARBEZOText>("Root/Skill/Ship/Name");
            mGARBEZOImageIconShip       =  mGo.GetComponent<GARBEZOImage>("Root/Skill/Ship/ShipSkill/Mask/Icon"); 
            mTweenScaleBg      =  mGo.GetComponent<TweenScale>("Root/Bg");
            mTweenPositionImg =  mGo.GetComponent<TweenPosition>("Root/Img");
        }
        protected override void OnLoad()
        {
            OnAutoLoad();

            foreach (UITweener tweener in mGo.GetComponentsInChildren<UITweener>(true))
            {
                if (tweener.delay + tweener.duration > mDelay)
                {
                    mDelay = tweener.delay + tweener.duration;
                }
            }
        }

        public Action endEvent { get; set; }

        void OnPlayFinished()
        {
            endEvent?.Invoke();
        }

        /// <summary>
        /// Clears endEvent and cancels the run, so a hidden unit never reports a finish for a
        /// banner that was cut short.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            endEvent = null;
            CancellationToken();
        }

        /// <summary>
        /// Cancels any earlier run before starting a new one, so only one run can reach
        /// OnPlayFinished.
        /// </summary>
        public void Play()
        {
            CancellationToken();
            mCancellationTokenSource = new CancellationTokenSource();
            PlayAsync(mCancellationTokenSource.Token).Forget();
        }

        /// <summary>
        /// Each tween is reset to its beginning before playing forward, so replaying starts from
        /// the same state.
        /// </summary>
        private async UniTask PlayAsync(CancellationToken token)
        {
            mTweenPositionImg.ResetToBegin();
            mTweenPositionRoot.ResetToBegin();
            mTweenScaleBg.ResetToBegin();
            mTweenPositionImg.PlayForward();
            mTweenPositionRoot.PlayForward();
            mTweenScaleBg.PlayForward();

            // The forward hold is mDelay plus 300 ms. For example, mDelay 1.5 gives 1800 ms. The
            // delay runs on scaled time in the Update loop and ends early if the token is
            // cancelled.
            await UniTask.Delay((int) (mDelay * 1000) + 300, false, PlayerLoopTiming.Update, token);

            // Only the image and root position tweens are reversed; the background scale tween
            // stays at its end.
            mTweenPositionImg.ResetToEnd();
            mTweenPositionRoot.ResetToEnd();
            mTweenPositionImg.PlayReverse();
            mTweenPositionRoot.PlayReverse();

            // The reverse phase waits mDelay with no extra time before endEvent is invoked.
            await UniTask.Delay((int) (mDelay * 1000), false, PlayerLoopTiming.Update, token);

            OnPlayFinished();
        }

        /// <summary>
        /// All six layout nodes are hidden first, so only the branch chosen below decides what
        /// shows.
        /// </summary>
        public void Refresh(int skillID, ReplayFightInfo replayFightInfo)
        {
            mGoRole.SetActive(false);
            mGoShip.SetActive(false);
            mGoHero.SetActive(false);
            mGoShipSkillRoot.SetActive(false);
            mGoHeroBg.SetActive(false);
            mGoShipBg.SetActive(false);
            
            Cfg.CHeroSkillCfg skillCfg = Cfg.CHeroSkill.I(skillID);
                
            // A skill counts as a ship skill if the fight's ship data lists this skill id, or if
            // the ship skill config contains the base SkillId from the hero skill config. Every
            // other skill goes to the hero path.
            if (replayFightInfo.shipData != null && replayFightInfo.shipData.skillIds.Contains(skillID))
            {
                //战舰技能
                RefreshShipSkill(skillID);
                return;
            }

            if (Cfg.CShipSkill.Instance.SkillIDs.Contains(skillCfg.SkillId))
            {
                //战舰技能
                RefreshShipSkill(skillID);
                return;
            }
            
            RefreshHeroSkill(skillID, replayFightInfo);
        }

        void RefreshShipSkill(int skillId)
        {
            Cfg.CHeroSkillCfg skillCfg = Cfg.CHeroSkill.I(skillId);
            Cfg.CHeroSkillInfoCfg skillInfoCfg = Cfg.CHeroSkillInfo.I(skillCfg.SkillId );
            // With no info config the method returns while everything is still hidden from
            // Refresh, so the banner appears empty.
            if (skillInfoCfg == null)
            {
                return;
            }

            mGoShip.SetActive(true);
            mGoShipSkillRoot.SetActive(true);
            mGoShipBg.SetActive(true);
            mGARBEZOTextNameShip.text = skillInfoCfg.Name;
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIconShip, skillInfoCfg.DKIcon);
        }

        void RefreshHeroSkill(int skillId, ReplayFightInfo replayFightInfo)
        {
            Cfg.CHeroSkillCfg skillCfg = Cfg.CHeroSkill.I(skillId);
            Cfg.CHeroSkillInfoCfg skillInfoCfg = Cfg.CHeroSkillInfo.I(skillCfg.SkillId );
            if (skillInfoCfg == null)
            {
                return;
            }
            
            mGoHero.SetActive(true);
            mGoHeroBg.SetActive(true);
            mGoRole.SetActive(true);
            mGARBEZOTextName.text = skillInfoCfg.Name;
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageSkillIcon, skillInfoCfg.DKIcon);

            // A hero id of zero or less means no hero is found for this skill, so the role image
            // is hidden. When hero data exists, its DressID replaces the config id passed to the
            // spine display.
            int heroCfgId = replayFightInfo.GetHeroCfgIDBySkillID(skillId);
            if (heroCfgId > 0)
            {
                MapHeroData mapHeroData = replayFightInfo.GetHeroData(heroCfgId);
                if (mapHeroData != null)
                {
                    heroCfgId = mapHeroData.DressID;
                }
                
                UIHelper.ShowHeroSpine(heroCfgId, mEffectDisplayImg, mGARBEZOImageImg);
            }
            else
            {
                mGoRole.SetActive(false);
            }
        }

        /// <summary>
        /// Resetting right after setting from moves the root to the new start position at once, not
        /// only on the next Play.
        /// </summary>
        public void SetTweenPositionValue(Vector3 from)
        {
            mTweenPositionRoot.from = from;
            mTweenPositionRoot.ResetToBegin();
        }

        /// <summary>
        /// Cancels, disposes and clears the source. With no source it does nothing, so it can be
        /// called before the first Play and again after a run.
        /// </summary>
        private void CancellationToken()
        {
            if (mCancellationTokenSource != null)
            {
                mCancellationTokenSource.Cancel();
                mCancellationTokenSource.Dispose();
                mCancellationTokenSource = null;
            }
        }
    }
}
