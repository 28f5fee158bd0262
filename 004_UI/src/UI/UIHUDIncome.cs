/*
 * A HUD for a local unit that has the reciprocal treaty component. It switches between a sell
 * image that opens the treaty window and a to-do button that opens an NPC dialogue. Refresh stores
 * the unit handle that both click handlers use and then recomputes the bubble. A to-do click saves
 * the current game time under a per-role preference key, and the bubble reads that time again when
 * the dialogue closes to decide which button and which red point to show.
 */
using Render.Scene;
using Red;
using GameCommon;
using Logic;
using alteria;
using GameCommon.Cfg;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.Events;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/HUD/UIHUDIncome.prefab")]
    public class UIHUDIncome : HUDUIElement
    {
        private GameObject mGoRedPoint;
        private GameObject mBtnSellImg;
        private GameObject mBtnToDo;

        private LocalUnitHandle mUnitHandle;
        /// <summary>
        /// The per-role preference key that holds the game time of the last to-do click.
        /// </summary>
        private const string PREFS_KEY_CLICK = "HeroSkillReciprocalTreatyClick";

        public UIHUDIncome()
        {

        }

        public UIHUDIncome(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoRedPoint = mGo.FindByFullPath("Root/RedPoint");
            mBtnSellImg = mGo.FindByFullPath("Root/SellImg");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnSellImg, OnBtnSellImgTrigger);
            mBtnToDo = mGo.FindByFullPath("Root/ToDo");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnToDo, OnBtnToDoTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Both click handlers dereference mUnitHandle, so this has to be called before any click
        /// arrives.
        /// </summary>
        public void Refresh(LocalUnitHandle unitHandle)
        {
            mUnitHandle = unitHandle;
            RefreshBubbleTip();
        }

        void OnBtnSellImgTrigger(GameObject go, PointerEventData data)
        {
            if (mUnitHandle.GetComponent<HeroSKillReciprocalTreatyComp>() == null)
            {
                return;
            }

            // Units without the treaty component ignore the click.
            WndMgr.Show<UIReciprocalTreaty>(null, false);
        }

        void OnBtnToDoTrigger(GameObject go, PointerEventData data)
        {
            if (mUnitHandle.GetComponent<HeroSKillReciprocalTreatyComp>() == null)
            {
                return;
            }

            // Saving the time before the dialogue opens lets RefreshBubbleTip see the click once
            // the dialogue closes.
            GamePlayerPrefs.SetLongByRole(PREFS_KEY_CLICK, GameTime.Time);
            var args = new UINpcDialogueData
            {
                firstDialogueCfgID = CConstCfg.Instance.SkillReciprocalTreatyTriggerPlot
            };
            var ui = WndMgr.Show<UINpcDialogue>(args, false);
            // Running the check again when the dialogue hides lets the newly saved click switch
            // the HUD to the sell image.
            ui.OnHiddenCallback += RefreshBubbleTip;
        }

        private void RefreshBubbleTip()
        {
            if (mUnitHandle.GetComponent<HeroSKillReciprocalTreatyComp>() == null)
            {
                return;
            }

            // Without the player's treaty buff, the buttons and red point keep their previous
            // state.
            var playerBuff = G.Player.GetMeta<BuffMeta>().GetBuff(CConstCfg.Instance.SkillReciprocalTreatyID);
            if (playerBuff == null)
            {
                return;
            }

            long timestamp = GamePlayerPrefs.GetLongByRole(PREFS_KEY_CLICK, 0);
            // The to-do button shows when the last click is not strictly inside the buff's start
            // and end times and the buff is not the player's own. For example, with a buff from
            // 100 to 200, a click at 150 gives the sell image, while a click at 90 or no click at
            // all (0) gives the to-do button. When isSelf is true the sell image is always shown.
            bool isToDo = !(timestamp > 0 && timestamp > playerBuff.startTime && timestamp < playerBuff.endTime) &&
                          !playerBuff.extraData.isSelf;

            mBtnSellImg.SetActive(!isToDo);
            mBtnToDo.SetActive(isToDo);

            // 消红点
            mGoRedPoint.AddRedPoint(isToDo ? RedPointType.None : RedPointType.HeroSkillReciprocalTreaty,
                RedPointMode.Point, false);
        }
    }
}
