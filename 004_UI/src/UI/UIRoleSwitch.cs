/*
 * Role-switch window that lists the account's characters, and optionally a final create-role
 * entry, in a looping vertical scroll. On each show, ShowRoleSwitchData rebuilds mRoleSwitchDatas
 * from the characters sorted by RoleComparer, then sets the scroll count. The scroll calls
 * ProvideData to bind each visible item by index. The close button closes the window and raises
 * OnManualCloseOnce once, clearing its subscribers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO;
using static GARBEZO.Localization.LocalizationMgr;
using UnityEngine.Events;
using System;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/UILogin/UIRoleSwitch.prefab", nameof(UILayer.Window), UILabel.L5)]
    [Identifier(-1684389372)]
    public class UIRoleSwitch : UIBase<UIRoleSwitchMainData>
    {
        protected GameObject mGoItem;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectBoardFull;
        protected GameObject mBtnBtnClose;

        private void OnAutoLoad()
        {
            mGoItem = GameObject.FindByFullPath("Animation/board_full/ViewRect/Content/Item");
            mLoopVerticalScrollRectBoardFull = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/board_full");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Animation/Top/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        public override bool IsInputDataRequired { get { return false; } }

        /// <summary>
        /// Each subscription fires at most once, because the close handler clears the event before
        /// invoking it.
        /// </summary>
        public event Action OnManualCloseOnce;

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIRoleSwitchItem>(mLoopVerticalScrollRectBoardFull, mGoItem, ProvideData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            ShowRoleSwitchData();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void ShowRoleSwitchData()
        {
            var characters = global::Singleton<TgsHelper>.Instance.GetCharactersByCompare(RoleComparer);
            mRoleSwitchDatas.Clear();
            var curPlayerId= G.PlayerID;
            // The current character's stored level is replaced by the live BasicMeta level, or 1
            // when no player is loaded. A PlayerID of 0 matches no character here.
            int curLevel = G.Player?.GetMeta<BasicMeta>().Level ?? 1;
            foreach (var character in characters)
            {
                var level = character.Level;
                if (curPlayerId!=0 &&character.PlayerID() == curPlayerId)
                {
                    level = curLevel.ToString();
                }
                mRoleSwitchDatas.Add(new UIRoleSwitchData
                {
                    ItemType = RoleSwitchItemType.RoleItem,
                    PlayerName = character.NickName,
                    PlayerLevel = level,
                    PlayerId = character.PlayerID(),
                    ServerId = character.ServerID(),
                    PlayerHeadCfgId = character.PlayerHeadCfgID(),
                    PlayerHeadFrameCfgId = character.PlayerHeadFrameCfgID(),
                    CustomHeadUrl = character.CustomHeadUrl(),
                    ForbiddenTime = character.ForbiddenTime * 1000
                });
            }

            // The create-role entry is appended after all characters, so it is always the last
            // row.
            if (Data.ShowCreateRole)
            {
                mRoleSwitchDatas.Add(new UIRoleSwitchData
                {
                    ItemType = RoleSwitchItemType.CreateRole,
                });
            }
            // The total count is set before RefreshCells, so the scroll requests exactly one item
            // per entry.
            mLoopVerticalScrollRectBoardFull.totalCount = mRoleSwitchDatas.Count;
            mLoopVerticalScrollRectBoardFull.RefreshCells(true);
        }

        /// <summary>
        /// Sort order: current character first, then higher level, then lower server ID. Level
        /// strings must parse as integers. Example: current at "30", plus two at "45" on servers 3
        /// and 1, sort as current, server 1, server 3.
        /// </summary>
        private int RoleComparer(TGS.CharacterStruct a, TGS.CharacterStruct b)
        {
            var curPlayerId = G.PlayerID;
            bool ACur = curPlayerId != 0 && a.PlayerID() == curPlayerId;
            bool BCur = curPlayerId != 0 && b.PlayerID() == curPlayerId;
            if (ACur)
            {
                if (!BCur)
                    return -1;
            }
            else if (BCur)
                return 1;
                
            if (a.Level != b.Level)
                return int.Parse(b.Level) - int.Parse(a.Level);

            return a.ServerID() - b.ServerID();
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
            // The delegate is copied and cleared before it is invoked. Each subscriber fires once,
            // and a handler that subscribes again stays for the next close.
            var action = OnManualCloseOnce;
            OnManualCloseOnce = null;
            action?.Invoke();
        }

        private List<UIRoleSwitchData> mRoleSwitchDatas= new List<UIRoleSwitchData>();
        
        /// <summary>
        /// Indexes outside the data list are ignored, leaving that item unbound.
        /// </summary>
        private void ProvideData(UIRoleSwitchItem item, int index)
        {
            if (index < 0 || index >= mRoleSwitchDatas.Count)
                return;

            item.BindData(mRoleSwitchDatas[index]);
        }
    }
}
