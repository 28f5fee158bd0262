/*
 * Shows a window listing the players the local player has muted, where each row offers a confirmed
 * unmute. On show it copies the mute-list keys from SocialMeta into mPlayerIDs and sizes the loop
 * scroll list to that count. The scroll list then calls RefreshBar to fill each visible row by
 * index. A row is removed only when an OnMutePlayer event reports that listed id as unmuted, not
 * when its button is pressed.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using GARBEZO.UI;
using GARBEZO;
using Framework;
using GameEvent;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Red;
using GameCommon.Const;
using TMPro;
using Logic;



namespace UI
{
    [GameCommon.Identifier(814117768), UIDescribe("Assets/Res/UI/Prefab/Chat/UIChatBlockList.prefab", "Window")]
    public class UIChatBlockList : UIBase
    {
        protected override void OnLoad()
        {
            OnAutoLoad();
            // OnAutoLoad must run first, because it assigns the scroll rect and the row template
            // that Create uses.
            LoopScrollFactory.Create<UIBlockPlayerUnit>(mLoopVerticalScrollRectList, mGoPlayerUnit, RefreshBar);
        }

        /// <summary>
        /// Holds the muted ids taken when the window was shown; a row index maps directly into this
        /// list.
        /// </summary>
        private List<long> mPlayerIDs = new List<long>();

        private void RefreshBar(UIBlockPlayerUnit unit, int index)
        {
            // Rejects indices outside the list. With three ids, index 3 or -1 leaves the row
            // untouched.
            if (index < 0 || index >= mPlayerIDs.Count)
                return;

            unit.SetData(mPlayerIDs[index]);
        }
        
        protected override void OnShown()
        {
            base.OnShown();

            SocialMeta socialMeta = G.Player.GetMeta<SocialMeta>();
            // Clearing before AddRange keeps a reopened window from listing ids twice.
            mPlayerIDs.Clear();
            mPlayerIDs.AddRange(socialMeta.GetMutePlayers().Keys);
            // totalCount has to match the list before refreshing, or RefreshBar would receive
            // out-of-range indices.
            mLoopVerticalScrollRectList.totalCount = mPlayerIDs.Count;
            mLoopVerticalScrollRectList.RefreshCells(true);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, bool>(TEventType.OnMutePlayer, OnMutePlayer, this);
        }

        void OnMutePlayer(long playerId, bool isMute)
        {
            // Mute events and ids not on screen are ignored, so a newly muted player appears only
            // after the window is shown again.
            if(!isMute && mPlayerIDs.Contains(playerId))
            {
                mPlayerIDs.Remove(playerId);
                mLoopVerticalScrollRectList.totalCount = mPlayerIDs.Count;
                mLoopVerticalScrollRectList.RefreshCells();
            }
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected GameObject mGoPlayerUnit;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
        protected GameObject mBtnBtnClose;

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoPlayerUnit = GameObject.FindByFullPath("Root/Pages/List/View/Content/PlayerUnit");
            mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Pages/List");
            // Binds the close button's click and also returns the button object into mBtnBtnClose.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Pages/btn_close", OnBtnBtnCloseTrigger,out mBtnBtnClose);
        }

        [UINodeDescribe(typeof(UIChatBlockList), "Root/Pages/List/View/Content/PlayerUnit")]
        class UIBlockPlayerUnit : UIWidget
        {
            public long PlayerId { get; private set; }

            private GARBEZOText mGARBEZOTextPlayerName;
            private GameObject mBtnUIBtnCommon;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void SetData(long playerId)
            {
                // The id is stored so the unmute button acts on the player this recycled row
                // currently shows.
                PlayerId = playerId;
                UIHelper.ShowPlayerBasicCacheInfo(playerId, mGARBEZOTextPlayerName);
            }

            private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
            {
                // The confirm callback sends an unmute request and passes its result to
                // CheckErrorCode. The list only shrinks later, through OnMutePlayer.
                UIHelper.ShowMsgBoxEither(null, "Text_ChatBlock_Cancel", null, () =>
                {
                    UIHelper.CheckErrorCode(G.Player.GetMeta<SocialMeta>().OnMutePlayerReq(PlayerId, false));
                });
            }

            public UIBlockPlayerUnit()
            {
            }

            public UIBlockPlayerUnit(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOText GARBEZOTextPlayerName { get { return mGARBEZOTextPlayerName; } }

            public GameObject BtnUIBtnCommon { get { return mBtnUIBtnCommon; } }

            private void OnAutoLoad()
            {
                mGARBEZOTextPlayerName = mGo.GetComponent<GARBEZOText>("PlayerName");
                mBtnUIBtnCommon = mGo.FindByFullPath("UIBtnCommon");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger, false);
            }
        }
    }
}
