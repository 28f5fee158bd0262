/*
 * A popup that lists every reply-emoji config and applies the chosen one to a chat message. OnLoad
 * binds the nodes and registers RefreshBar with the group controller. Each time the popup is
 * shown, OnShown rebuilds the sorted id list and sets the child count to match, so child index i
 * shows cfgIds[i]. Picking a cell passes its id, with the message's channel and DBId, to
 * RemoveOrAddExpression and closes the popup. Tapping the Touch layer closes it without choosing
 * anything.
 */
using System;
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    /// <summary>
    /// Set by the opener: the message the chosen emoji is applied to, and the rect the bubble
    /// positions itself against.
    /// </summary>
    public class UIChatIReplyEmjoyChoosePopData : UIData
    {
        public ChatMessagePackage message;
        public RectTransform rect;
        
    }

    [Identifier(862617064)]
    [UIDescribe("Assets/Res/UI/Prefab/Chat/UIChatIReplyEmjoyChoosePop.prefab")]
    public class UIChatIReplyEmjoyChoosePop : UIBase<UIChatIReplyEmjoyChoosePopData>
    {
        /// <summary>
        /// One emoji cell. It keeps the config id it was last refreshed with, so the click callback
        /// can report which emoji was picked.
        /// </summary>
        [UINodeDescribe(typeof(UIChatIReplyEmjoyChoosePop), "Touch/Root/Group/UIReplyEmjoyChooseUnit")]
        private class UIReplyEmjoyChooseUnit:UIWidget
        {
            public Action<UIReplyEmjoyChooseUnit> mOnClickChooseUnit;
            public int CfgId { get; private set; }

            private GARBEZOImage mGARBEZOImageUIReplyEmjoyChooseUnit;

            public GARBEZOImage GARBEZOImageUIReplyEmjoyChooseUnit
            {
                get { return mGARBEZOImageUIReplyEmjoyChooseUnit; }
            }

            public UIReplyEmjoyChooseUnit()
            {
            }

            public UIReplyEmjoyChooseUnit(GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mGARBEZOImageUIReplyEmjoyChooseUnit = mGo.GetComponent<GARBEZOImage>("");
                UIHelper.AddListener(EventTriggerType.Click, mGo, OnBtnUIReplyEmjoyChooseUnitTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void Refresh(int cfgId)
            {
                // CfgId is stored before the config lookup. If the config is missing, the image
                // keeps its old sprite, but a click still reports the new id.
                CfgId = cfgId;
                var config = CChatEmojyReply.I(cfgId);
                if (config == null)
                {
                    return;
                }
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageUIReplyEmjoyChooseUnit, config.DKicon);
             
            }

            private void OnBtnUIReplyEmjoyChooseUnitTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                // The owner sets this in RefreshBar. Until then, a click does nothing.
                mOnClickChooseUnit?.Invoke(this);
            }
        }

        protected GameObject mGoUIReplyEmjoyChooseUnit;
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected ChildGroupController mChildGroupControllerGroup;
        protected GameObject mBtnTouch;

        /// <summary>
        /// Gives the display order of the cells: the group child at index i shows cfgIds[i]. It is
        /// rebuilt on every show.
        /// </summary>
        List<int> cfgIds = new List<int>();

        private void OnAutoLoad()
        {
            mGoUIReplyEmjoyChooseUnit = GameObject.FindByFullPath("Touch/Root/Group/UIReplyEmjoyChooseUnit");
            mAutoFollowBubbleTipRoot = GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
            mChildGroupControllerGroup = GameObject.GetComponent<ChildGroupController>("Touch/Root/Group");
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // This must run after OnAutoLoad, because that is where the group controller is
            // fetched.
            mChildGroupControllerGroup.AddRefreshBarEvent<UIReplyEmjoyChooseUnit>(RefreshBar);

        }

        void RefreshBar(int index,UIReplyEmjoyChooseUnit unit)
        {
            // The index is only valid while it is below cfgIds.Count, which OnShown passes to
            // RefreshChildCount.
            var cfgId = cfgIds[index];
            unit.Refresh(cfgId);
            // Cells can be refreshed more than once, so the callback is reassigned each time
            // rather than added to.
            unit.mOnClickChooseUnit = OnClickChooseUnit;
        }
        void OnClickChooseUnit(UIReplyEmjoyChooseUnit unit)
        {
            var cfgId = unit.CfgId;
            
            // The message's channel id is cast to ChatRoomName. The message is identified by that
            // room together with its DBId, the same way the content popup's emoji button does it.
            G.Player.GetMeta<SocialMeta>().Mgr.RemoveOrAddExpression(
                (ChatRoomName)Data.message.GetChannelID(),
                Data.message.DBId,
                cfgId);
            
            CloseSelf();
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The list is cleared first so ids from a previous show don't pile up.
            cfgIds.Clear();
            cfgIds.AddRange(CChatEmojyReply.Instance.Configs.Keys);
            // Sorted ascending, so config keys {5, 2, 9} show as 2, 5, 9 whatever order the
            // dictionary gives them in.
            cfgIds.Sort();
            mChildGroupControllerGroup.RefreshChildCount(cfgIds.Count);
            // The follow task is started and not awaited. The bubble anchors to Data.rect along
            // the Y axis.
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.rect, ArrowDir.YAxis).Forget();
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
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// A tap on the background Touch layer dismisses the popup without changing any expression.
        /// </summary>
        private void OnBtnTouchTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
    }
}
