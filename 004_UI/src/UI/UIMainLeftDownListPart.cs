/*
 * Runs the lower-left button group of the main screen, where the mini map, rally and expedition
 * map buttons each open a window or try map entry when clicked. The mini map and rally buttons are
 * exposed by type through IUIMainButton. The expedition button is shown only when the player's
 * expedition season config id is positive, and that is rechecked on each show and whenever an
 * activity state change includes the KVK season trigger type.
 */
using System.Collections.Generic;
using GameCommon;
using UnityEngine;
using UnityEngine.EventSystems;
using Red;

namespace UI
{
    [UINodeDescribe(typeof(UIMain), "content/Left_down_list")]
    public class UIMainLeftDownListPart : UIPart, IUIMainButton
    {
        protected GameObject mBtnMiniMap;
        protected GameObject mBtnRally;
        protected GameObject mBtnExpdMap;

        private void OnAutoLoad()
        {
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "MiniMap", this.OnBtnMiniMapTrigger, out mBtnMiniMap);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Rally", this.OnBtnRallyTrigger, out mBtnRally);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "ExpdMap", this.OnBtnExpdMapTrigger, out mBtnExpdMap);
        }

        /// <summary>
        /// Built in OnLoad with only the mini map and rally buttons; the expedition button is left
        /// out.
        /// </summary>
        private Dictionary<UIMainButtonType, GameObject> mButtons;
        IReadOnlyDictionary<UIMainButtonType, GameObject> IUIMainButton.Buttons => mButtons;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mButtons = new Dictionary<UIMainButtonType, GameObject>(UIMainButtonTypeEqualityComparer.Instance)
            {
                [UIMainButtonType.MiniWorldMap] = mBtnMiniMap,
                [UIMainButtonType.RallyMonster] = mBtnRally,
            };
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshExpdBtn();
        }

        /// <summary>
        /// Other activity types in the set are ignored, so unrelated changes leave the button as it
        /// is.
        /// </summary>
        private void OnActivityTypeStateChanged(HashSet<int> actvTypes)
        {
            if (actvTypes.Contains(GameCommon.Const.ActivityConst.TRIGGER_TYPE_KVK_SEASON))
                RefreshExpdBtn();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.ActivityTypeStateChanged, OnActivityTypeStateChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshExpdBtn()
        {
            // A zero or negative id hides the button: an id of 0 hides it and an id of 5 shows it.
            mBtnExpdMap.SetActive(Logic.G.Player.GetMeta<Logic.ExpdMeta>().ExpdSeasonCfgID > 0);
        }

        private void OnBtnMiniMapTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIWorldMap>();
        }

        private void OnBtnRallyTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIAllianceRallySearch>();
        }

        private void OnBtnExpdMapTrigger(GameObject arg0, PointerEventData arg1)
        {
            var expd = Logic.G.Player.GetMeta<Logic.ExpdMeta>();
            ErrorCode code;
            // Any result other than success is shown as an error tip; on success nothing more
            // happens in this handler.
            code = expd.TryEnterExpdMap(null, 0, null, 2);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
            }

        }
    }
}
