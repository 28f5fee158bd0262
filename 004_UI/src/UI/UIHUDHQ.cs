/*
 * Draws the HUD above a city: its level, its name with the union tag, a hunter icon, an invade
 * countdown, a shock marker that names the player behind the buff with id
 * CConstCfg.Instance.HeroSkillUnableToSeekRevenge, and the avatar of a player bound through the
 * SkillReciprocalTreatyID buff. OnLoad finds the children by path, adds click listeners to the
 * whole Root and to the Shock node, and then creates the avatar widget that ShowBindPlayer fills.
 * Refresh resets the hunter icon and hides the time on every call, so RefreshInvadeTime has to run
 * after Refresh for a countdown to stay visible.
 */
using System;
using alteria;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using GameCommon;
using Logic;
using Map;
using Red;
using GARBEZO.Localization;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;


namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/HUD/UIHUDHQ.prefab")]
    public class UIHUDHQ : HUDUIElement
    {
        private GameObject mGoLevel;
        private GameObject mGoTime;
        private GameObject mGoIcon;
        private GameObject mGoShock;
        private GameObject mGoMatch;
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOTextMeshPro mTextMeshProTxt;
        private GARBEZOTextMeshPro mTextMeshProName;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProTime;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProShock;
        private GARBEZOTextMeshPro mGARBEZOTextMeshProBindName;
        private GameObject mBtnRoot;
        private GameObject mBtnShock;
        /// <summary>
        /// onClick fires when the Root node is clicked, and onShockClick fires when the Shock node
        /// is clicked.
        /// </summary>
        public Action onClick;
        public Action onShockClick;
        private UIPlayerAvatar mUIPlayerAvatar;

        public UIHUDHQ()
        {
            
        }
        
        public UIHUDHQ(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoLevel = mGo.FindByFullPath("Root/Name/Level");
            mGoTime = mGo.FindByFullPath("Root/Time");
            mGoIcon = mGo.FindByFullPath("Root/Icon");
            mGoShock = mGo.FindByFullPath("Root/Shock");
            mGoMatch = mGo.FindByFullPath("Root/Name/Match");
            mGoUIPlayerAvatar = mGo.FindByFullPath("Root/Name/Match/UIPlayerAvatar");
            mTextMeshProTxt = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Level/txt");
            mTextMeshProName = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Name");
            mGARBEZOTextMeshProTime = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Time");
            mGARBEZOTextMeshProShock = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Shock/txt");
            mGARBEZOTextMeshProBindName = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Match/BindName");
            mBtnRoot = mGo.FindByFullPath("Root");
            // Root is the parent of the whole marker, and Shock gets a listener of its own just
            // below.
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
            mBtnShock = mGo.FindByFullPath("Root/Shock");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnShock, OnBtnShockTrigger);
        }


        protected override void OnLoad()
        {
            OnAutoLoad();
            // This has to come after OnAutoLoad because it needs mGoUIPlayerAvatar to be set.
            mUIPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }

        public void ShowHunter(bool enable)
        {
            mGoIcon.SetActive(enable);
        }

        /// <summary>
        /// The text is written only when isShow is true, so hiding the time leaves the old text in
        /// place.
        /// </summary>
        public void RefreshInvadeTime(string text, bool isShow)
        {
            mGoTime.SetActive(isShow);
            if (isShow)
            {
                mGARBEZOTextMeshProTime.text = text;
            }
        }

        /// <summary>
        /// A unit without a CityComp returns at once and every child keeps the state from the
        /// previous refresh.
        /// </summary>
        public void Refresh(Unit unit)
        {
            var comp = unit.GetComponent<CityComp>();
            if (comp == null)
            {
                return;
            }
            var buffComp = unit.GetComponent<BuffComp>();
            // If buffComp is null, the ?. call leaves data null, and that hides the shock marker.
            var data = buffComp?.GetBuffData(CConstCfg.Instance.HeroSkillUnableToSeekRevenge);
            mGoShock.SetActive(data != null);
            if (data != null && data.extraData != null)
            {
                // When the buff exists but has no extraData, the marker is still shown but its
                // text is not rewritten.
                UIHelper.ShowPlayerBasicCacheInfo<GARBEZOTextMeshPro>(data.extraData.player.id, mGARBEZOTextMeshProShock);
            }

            RefreshSkillReciprocalTreaty(buffComp);

            // The icon is hidden first so that it only appears when a hunter check below passes.
            // For example, when AllHunterPlayerIds is empty it stays hidden.
            mGoIcon.SetActive(false);
            var crossSystem = G.CurScene.GetSystem<CrossSystem>();
            if (crossSystem != null && crossSystem.AllHunterPlayerIds.Count > 0)
            {
                // Cross units are checked against the invade hunters and local units against the
                // defend hunters.
                if (unit.IsCrossUnit)
                {
                    if (crossSystem.IsInvadeHunter(unit.PlayerID))
                    {
                        ShowHunter(true);
                    }
                }
                else
                {
                    if (crossSystem.IsDefendHunter(unit.PlayerID))
                    {
                        ShowHunter(true);
                    }
                }
            }

            // Every refresh shows the level and hides the countdown.
            mGoTime.SetActive(false);
            mGoLevel.SetActive(true);

            // For the player's own city, the level and union come from the local player metas
            // instead of the CityComp.
            if (G.IsSelfCity(unit.ID))
            {
                var basicMeta = G.Player.GetMeta<BasicMeta>();
                mTextMeshProTxt.text = basicMeta.Level.ToString();

                var unionMeta = G.Player.GetMeta<UnionMeta>();
                mTextMeshProName.text = UIHelper.FormatNickPlayerNameWithMap(unionMeta.UnionNickName,unionMeta.UnionID,unit.Name,comp.PlayerID,unit.ServerID);
            }
            else
            {
                // Other cities show level 1 or higher, so a PlayerLevel of 0 is shown as 1.
                var level = Mathf.Max(comp.PlayerLevel, 1);
                mTextMeshProTxt.text = level.ToString();
                mTextMeshProName.text = UIHelper.FormatNickPlayerNameWithMap(comp.UnionNickName,comp.UnionID,unit.Name,comp.PlayerID,unit.ServerID);
            }
        }

        /// <summary>
        /// The bind group is hidden if there is no buff component, no treaty buff, or a treaty buff
        /// without extraData.
        /// </summary>
        private void RefreshSkillReciprocalTreaty(BuffComp buffComp)
        {
            if (buffComp == null)
            {
                mGoMatch.SetActive(false);
                return;
            }

            var data = buffComp.GetBuffData(CConstCfg.Instance.SkillReciprocalTreatyID);
            if (data == null || data.extraData == null)
            {
                mGoMatch.SetActive(false);
                return;
            }

            ShowBindPlayer(data.extraData.player.id);
        }

        private void ShowBindPlayer(long playerID)
        {
            // A player id of 0 or less means no player is bound.
            if (playerID <= 0)
            {
                mGoMatch.SetActive(false);
                return;
            }

            mGoMatch.SetActive(true);
            UIHelper.ShowPlayerBasicCacheInfo(playerID, mGARBEZOTextMeshProBindName, mUIPlayerAvatar);
        }

        void OnBtnRootTrigger(GameObject arg0, PointerEventData arg1)
        {
            onClick?.Invoke();
        }
        
        void OnBtnShockTrigger(GameObject arg0, PointerEventData arg1)
        {
            onShockClick?.Invoke();
        }
    }
}
