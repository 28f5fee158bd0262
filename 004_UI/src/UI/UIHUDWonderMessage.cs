/*
 * Floating message board above a wonder map unit. It sorts the unit's MessageBoardComp messages
 * into a local list and plays them one at a time through a FloatTipsPlayer. Refresh cancels any
 * load still running, clears the list and starts PlayAsync with a fresh cancellation token. Each
 * completed tip triggers OnPlayComplete, which queues the next one, cycling through at most the
 * first three sorted messages. OnHide cancels the load, clears the list and stops the player;
 * OnDestroyed clears the player.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GARBEZO;

// 本文件自动生成, 禁止手动修改
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARBEZO.UI;
using TMPro;
using Map;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/HUD/UIHUDWonderMessage.prefab")]
    public class UIHUDWonderMessage : HUDUIElement
    {
        GameObject mGoTemplate;

        private FloatTipsPlayer<MessageBoardItem, Item> mPlayer;
        /// <summary>
        /// Sorted messages for the current unit; filled by SortMessageBoardContentsAsync and read
        /// by index in OnPlayComplete.
        /// </summary>
        private readonly List<MessageBoardItem> Messages = new List<MessageBoardItem>();
        private CancellationTokenSource mCts;
        private int mPlayIndex;

        public UIHUDWonderMessage(){}

        public UIHUDWonderMessage(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoTemplate = mGo.FindByFullPath("Root/1");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Template node is hidden on load and handed to the player.
            mGoTemplate.SetActive(false);
            mPlayer = new FloatTipsPlayer<MessageBoardItem, Item>(mGoTemplate, 1);
            mPlayer.OnPlayComplete += OnPlayComplete;
        }

        protected override void OnHide()
        {
            CancelPlay();
            Messages.Clear();
            mPlayer.StopAll();
            base.OnHide();
        }

        protected override void OnDestroyed()
        {
            mPlayer.Clear();
            base.OnDestroyed();
        }

        public void Refresh(MapUnitHandle unitHandle)
        {
            // The earlier load's token is cancelled before the list is cleared and refilled for
            // the new unit.
            CancelPlay();
            Messages.Clear();
            mCts = new CancellationTokenSource();
            PlayAsync(unitHandle, mCts.Token).Forget();
        }

        private async UniTaskVoid PlayAsync(MapUnitHandle unitHandle, CancellationToken cancellationToken)
        {
            var unit = unitHandle.Unit;
            if (unit == null)
            {
                return;
            }

            var msgBoardComp = unit.GetComponent<MessageBoardComp>();
            if (msgBoardComp == null)
            {
                return;
            }

            // Fills Messages; the token lets Refresh or OnHide cancel the wait.
            await UIHelper.SortMessageBoardContentsAsync(unitHandle, msgBoardComp.Messages, Messages, cancellationToken);
            
            // Play restarts at the first message; if a tip is already playing, OnPlayComplete
            // reads the new list when it ends.
            mPlayIndex = 0;
            if (Messages.Count > 0 && !mPlayer.IsPlaying)
            {
                mPlayer.Add(Messages[0]);
            }
        }

        private void OnPlayComplete()
        {
            if (Messages.Count == 0)
            {
                return;
            }
            // Cycles over at most three messages: with 5 messages and index 2 the next is (2+1)%3
            // = 0; with 2 messages 0 and 1 alternate; with 1 the same message repeats.
            mPlayIndex = (mPlayIndex + 1) % Mathf.Min(Messages.Count, 3);
            mPlayer.Add(Messages[mPlayIndex]);
        }

        private void CancelPlay()
        {
            // Field is cleared before Cancel, so a second call finds null and does not touch the
            // disposed source.
            var cts = mCts;
            if (cts != null)
            {
                mCts = null;
                cts.Cancel();
                cts.Dispose();
            }
        }

        /// <summary>
        /// Tip item bound to the Root/1 node; SetData writes the message content into its text.
        /// </summary>
        [UINodeDescribe(typeof(UIHUDWonderMessage), "Root/1")]
        private class Item : FloatTipsItemBase<MessageBoardItem>
        {
            GARBEZOTextMeshPro mTextContent;
            public Item(){}

            public Item(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOTextMeshPro TextContent => mTextContent;

            private void OnAutoLoad()
            {
                mTextContent = mGo.GetComponent<GARBEZOTextMeshPro>("bg/Name");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void SetData(MessageBoardItem data)
            {
                mTextContent.text = data.content;
            }
        }
    }
}
