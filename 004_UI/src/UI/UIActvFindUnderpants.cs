/*
 * Runs an activity window in which the player finds underpants and then confirms guesses against a
 * list of hero cards. When shown, the window reads the activity id and config, and RefreshView
 * rebuilds everything from player activity data: the final reward, progress, the sorted card list
 * and the queue of found but unguessed ids. A card tap stores a selection and broadcasts it, so
 * every card updates its own highlight. Confirm shows a success or fail dialogue and then submits
 * a guess. Guess or final-reward events for this activity trigger another full refresh. The nested
 * HeroCard renders one card's found, guessed and received state.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [Identifier(1524401792)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvFindUnderpants.prefab", "Window", UILabel.Window)]
    public partial class UIActvFindUnderpants : UIBase<UIActivityData>
    {
        /// <summary>
        /// Runtime id of the shown activity; every event handler compares against it, so events for
        /// other activity instances are ignored.
        /// </summary>
        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// ContentID from the activity config. It is the key for both the underpants base config
        /// and the underpants group list.
        /// </summary>
        private int mContentID;
        private UIBtnGift mUIBtnGift;
        private DailyGift mDailyGift;
        private UIBtnProperty mUIBtnProperty;

        /// <summary>
        /// All underpants ids of the group, sorted by ShowOrder; the loop scroll cell index maps
        /// straight into this list.
        /// </summary>
        private List<int> mUnderpantsIDs = new List<int>();
        /// <summary>
        /// Found but not yet guessed ids, kept in the group's config order. Its first entry is
        /// always the id that a confirm guesses and that the top panel previews.
        /// </summary>
        private List<int> mUnGuessUnderpantsIDs = new List<int>();
        /// <summary>
        /// Id of the tapped card, with 0 meaning nothing is selected; each RefreshView resets it to
        /// 0.
        /// </summary>
        private int mSelectUnderpantsID;

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            // BindItemData is the callback that fills each HeroCard cell by its index.
            LoopScrollFactory.Create<HeroCard>(mLoopScrollContent, mGoHeroCard, BindItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            // The config id, not the runtime id, selects the CActvOnline entry whose ContentID
            // drives the rest of the view.
            var actvCfg = CActvOnline.I(mActivityCfgId);
            mContentID = actvCfg.ContentID;

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The guess event and the final-reward event both lead to a full RefreshView, after a
            // check that the activity id matches.
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnActvUnderpantsGuess, OnActvUnderpantsGuess, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnActvUnderpantsFinalRewardReceived, OnActvUnderpantsFinalRewardReceived, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every event that this window registered under itself as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// A matching guess rebuilds the whole view instead of updating one card, because progress,
        /// the unguessed queue and the buttons all depend on it.
        /// </summary>
        private void OnActvUnderpantsGuess(long activityId, int underpantsId)
        {
            if (mActivityId != activityId)
            {
                return;
            }

            RefreshView();
        }

        private void OnActvUnderpantsFinalRewardReceived(long activityId)
        {
            if (mActivityId != activityId)
            {
                return;
            }

            RefreshView();
        }
        /// <summary>
        /// The selection is cleared first, so after every refresh no card counts as selected and
        /// confirm stays disabled until a card is tapped. If the player has no data for the
        /// activity, the method returns before touching any widget.
        /// </summary>
        private void RefreshView()
        {
            mSelectUnderpantsID = 0;
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var activityItem = activityMeta.GetActivityData(mActivityId);
            if (activityItem == null)
            {
                return;
            }
            UIHelper.SetActivityBaseInfo(mActivityId, mTextTitle, mTextDesc, mTextTime, mImageBG, mBtnInfo, null, mGoTime, null, mEffectDisplayRole);
            mUIBtnGift.ShowGift(mActivityId);
            mDailyGift.Show(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Top);

            var underpantsBase = CActvUnderpantsBase.I(mContentID);
            if (underpantsBase != null)
            {
                mItemUnitViewFinalReward.Refresh(underpantsBase.FinalReward);
                mItemUnitViewFinalReward.onClick = OnClickReceiveFinalReward;
                // A missing underpants record counts as not received.
                var isReceived = activityItem.underpantsData?.finalRewardReceived == true;
                mItemUnitViewFinalReward.SetReceived(isReceived);

                var codeReceiveFinalReward = G.Player.GetMeta<ActivityMeta>().CheckReceiveUnderpantsFinalReward(mActivityId);
                mGoEffectFinalReward.SetActive(codeReceiveFinalReward);
            }

            mUnderpantsIDs.Clear();
            mUnGuessUnderpantsIDs.Clear();
            // If the content id has no group, the progress, go-find and confirm nodes keep their
            // previous state, while the list below is emptied.
            if (CActvUnderpants.Instance.GroupInfos.TryGetValue(mContentID, out var underpantsList))
            {
                mUnderpantsIDs.AddRange(underpantsList.Vals);
                // Sorting uses each id's ShowOrder config, so the display order can differ from
                // the group's own order.
                mUnderpantsIDs.Sort((a, b) =>
                {
                    var cfgA = CActvUnderpants.I(a);
                    var cfgB = CActvUnderpants.I(b);
                    return cfgA.ShowOrder.CompareTo(cfgB.ShowOrder);
                });
                int hasFindCount = 0;
                // This loop walks the unsorted group, so unguessed ids keep group order rather
                // than ShowOrder. For example, group [7, 4, 9] with 7 and 9 finished and only 9
                // guessed gives hasFindCount 2 and an unguessed list of [7].
                foreach (var underpantsId in underpantsList.Vals)
                {
                    var isFinishConditions = activityMeta.CheckSubActivityFinished(mActivityId, underpantsId);
                    if (isFinishConditions)
                    {
                        hasFindCount++;
                        var isGuessed = activityItem.underpantsData?.guessedIds.Contains(underpantsId) == true;
                        if (!isGuessed)
                        {
                            mUnGuessUnderpantsIDs.Add(underpantsId);
                        }
                    }
                }
                mTextProgress.text = string.Format("{0}/{1}", hasFindCount, mUnderpantsIDs.Count);
                mSliderProgress.value = hasFindCount / (float)mUnderpantsIDs.Count;
                // The go-find button stays visible until every underpants in the group is found.
                mBtnGoFind.SetActive(hasFindCount < mUnderpantsIDs.Count);

                // Everything counts as guessed when the number of guessed ids reaches the group
                // size; a missing record counts as 0 guessed.
                var isAllGuessed = (activityItem.underpantsData?.guessedIds.Count ?? 0) >= mUnderpantsIDs.Count;
                mBtnConfirm.SetActive(!isAllGuessed);
                mGoAllFind.SetActive(isAllGuessed);
            }

            mLoopScrollContent.totalCount = mUnderpantsIDs.Count;
            mLoopScrollContent.RefreshCells();
            // Because the selection was just reset to 0, this always disables the confirm button's
            // events here; OnHeroCardClick enables them again.
            UIHelper.SetEventEnabled(mBtnConfirm, mSelectUnderpantsID > 0 && mUnGuessUnderpantsIDs.Count > 0);

            mTextUnderpantsNum.text = LocalizationMgr.Format("Text_FindUnderpants_Number", mUnGuessUnderpantsIDs.Count);
            // The top panel previews the first unguessed underpants, which is the same id a
            // confirm will guess. Its icon and description come from the item config that
            // UnderpantsID points to.
            if (mUnGuessUnderpantsIDs.Count > 0)
            {
                mGoTopUnderpants.SetActive(true);
                var underpantsCfg = CActvUnderpants.I(mUnGuessUnderpantsIDs[0]);
                if(underpantsCfg != null)
                {
                    var itemCfg = CItem.I(underpantsCfg.UnderpantsID);
                    if (itemCfg != null)
                    {
                        mTextUnderpantsDesc.text = itemCfg.Desc;
                        UIHelper.SetImageWithDisplayKey(mImageFindUnderpants, itemCfg.DKIcon,false);
                    }
                }
            }
            else
            {
                mGoTopUnderpants.SetActive(false);
            }
        }


        /// <summary>
        /// Called for each list cell with an index into the sorted list. It reapplies the highlight
        /// from the current selection and resets the click callback each time a cell is bound.
        /// </summary>
        private void BindItemData(HeroCard model, int index)
        {
            model.BindData(mActivityId, mUnderpantsIDs[index]);
            model.ShowSelected(mSelectUnderpantsID == mUnderpantsIDs[index]);
            model.onClick = OnHeroCardClick;
        }

        private void OnHeroCardClick(HeroCard heroCard)
        {
            // Taps do nothing when no found underpants is waiting for a guess.
            if (mUnGuessUnderpantsIDs.Count == 0)
            {
                return;
            }

            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if (activityItem == null)
            {
                return;
            }

            // If the activity data has no underpants record, an empty one is created on it, so
            // that the guessed-id check can run.
            activityItem.underpantsData ??= new();
            // Tapping a card that is already guessed shows a tip and leaves the current selection
            // unchanged.
            if (activityItem.underpantsData.guessedIds.Contains(heroCard.UnderpantsId))
            {
                UIHelper.PopTips("Text_FindUnderpants_Finded");
                return;
            }

            mSelectUnderpantsID = heroCard.UnderpantsId;
            UIHelper.SetEventEnabled(mBtnConfirm, mSelectUnderpantsID > 0 && mUnGuessUnderpantsIDs.Count > 0);
            // Every HeroCard listens for this event and turns its highlight on only when its id
            // matches, which clears the previous highlight.
            EventMgr.I.FireEvent(TEventType.OnActvFindUnderpantsSelect, mActivityId, mSelectUnderpantsID);
        }

        private void OnClickReceiveFinalReward(ItemUnitView itemUnitView)
        {
            // If the precheck fails, the tap is silently ignored; only a failed receive shows an
            // error tip.
            var codeCheckReceive = G.Player.GetMeta<ActivityMeta>().CheckReceiveUnderpantsFinalReward(mActivityId);
            if (!codeCheckReceive)
            {
                return;
            }

            var codeReceive = G.Player.GetMeta<ActivityMeta>().ReceiveUnderpantsFinalReward(mActivityId);
            if (!codeReceive)
            {
                UIHelper.PopErrCodeTips(codeReceive);
                return;
            }
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data) 
        {
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        private void OnBtnConfirmTrigger(GameObject go, PointerEventData data) 
        {
            if (mUnGuessUnderpantsIDs.Count == 0)
            {
                UIHelper.PopTips("Text_FindUnderpants_Tips1");
                return;
            }
            if(mSelectUnderpantsID == 0)
            {
                UIHelper.PopTips("Text_FindUnderpants_Tips2");
                return;
            }

            // The selection is only compared, never submitted: the guessed id is always the first
            // unguessed one.
            var curUnderpantsID = mUnGuessUnderpantsIDs.FirstOrDefault();
            var underpantsCfg = CActvUnderpants.I(curUnderpantsID);
            if(underpantsCfg != null)
            {
                void GuessCurrent()
                {
                    var codeGuess = G.Player.GetMeta<ActivityMeta>().GuessUnderpants(mActivityId, curUnderpantsID);
                    if (!codeGuess)
                    {
                        UIHelper.PopErrCodeTips(codeGuess);
                    }
                }

                // SuccessTalk is shown when the tapped card matches the first unguessed id,
                // FailTalk otherwise, and GuessCurrent is passed as the dialogue's callback. For
                // example, with unguessed [12, 15] and card 15 selected, FailTalk is shown and
                // then 12 is guessed.
                UIHelper.ShowDialogue(mSelectUnderpantsID == curUnderpantsID ? 
                    underpantsCfg.SuccessTalk : underpantsCfg.FailTalk, true, true, GuessCurrent);

            }
        }

        private void OnBtnGoFindTrigger(GameObject go, PointerEventData data) 
        {

            // If the intelligence meta has no task for this activity, nothing happens.
            G.Player.GetMeta<IntelligenceMeta>().GetTaskDataByActvID(mActivityId,out var taskData);
            if (taskData == null)
            {
                return;
            }

            // The command room and activity main panel are closed before the world map jump. The
            // jump runs without being awaited and gets the token from
            // G.GetCancellationTokenOnPlayerDestroyed.
            WndMgr.Hide<UICommandRoom>();
            WndMgr.Hide<UIActvMainPanel>();
            UIHelper.GoToWorldMapAndWatchTaskAsync(G.GetCancellationTokenOnPlayerDestroyed(), taskData.id).Forget();
        }

		[UINodeDescribe(typeof(UIActvFindUnderpants), "Root/Animation/Page/List/HeroCard")]
		private partial class HeroCard : UIWidget
		{
            /// <summary>
            /// BindItemData sets this to the owner window's OnHeroCardClick, and a tap on the card
            /// invokes it.
            /// </summary>
            public Action<HeroCard> onClick;

			public HeroCard() { }
			/// <summary>
			/// Wraps an existing card object as this widget's GameObject.
			/// </summary>
			public HeroCard(GameObject go) 
            {
                GameObject = go;
            }
            public int UnderpantsId { get { return mUnderpantsId; } }

            private long mActivityId;
            private int mUnderpantsId;
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // The selection event moves the highlight without a list refresh. The sub-activity
                // event re-renders only the card whose id matches.
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnActvFindUnderpantsSelect, OnActvFindUnderpantsSelect, this);
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            }
            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            private void OnActvFindUnderpantsSelect(long activityId,int underpantsId)
            {
                if(mActivityId != activityId)
                {
                    return;
                }
                ShowSelected(mUnderpantsId == underpantsId);
            }

            private void OnRefreshSubActivityUI(long activityId, int subId)
            {
                if(activityId != mActivityId)
                {
                    return;
                }
                if(subId == mUnderpantsId)
                {
                    RefreshView();
                }
            }

            /// <summary>
            /// Stores the ids that both event handlers filter on, then renders the card.
            /// </summary>
            public void BindData(long activityId, int underpantsId) 
            {
                mActivityId = activityId;
                mUnderpantsId = underpantsId;
                RefreshView();
            }

            /// <summary>
            /// Every card takes taps; the owner window decides whether a tap picks it.
            /// </summary>
            private void RefreshView()
            {
                // If either the activity data or the underpants config is missing, the card is
                // left as it was.
                var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
                if (activityItem == null)
                {
                    return;
                }
                var underpantsCfg = CActvUnderpants.I(mUnderpantsId);
                if (underpantsCfg == null)
                {
                    return;
                }


                var activityMeta = G.Player.GetMeta<ActivityMeta>();
                // Three flags drive the card: the cover shows until the underpants is both found
                // and guessed, the item view shows once it is, and the gift button shows only
                // while that reward is unreceived. For example, found, guessed and not received
                // shows the item view and gift button with no cover.
                var isFinish = activityMeta.CheckSubActivityFinished(mActivityId, mUnderpantsId);
                var isReceived = activityMeta.CheckSubActivityReceived(mActivityId, mUnderpantsId);
                var isGuess = activityItem.underpantsData?.guessedIds.Contains(mUnderpantsId) == true;
                mBtnCardGift.SetActive(isFinish && isGuess && !isReceived);

                mGoNotFind.SetActive(!isFinish || !isGuess);
                mItemUnitViewCard.gameObject.SetActive(isFinish && isGuess);
                // The item view is refreshed even while hidden, using the underpants item id from
                // config.
                mItemUnitViewCard.Refresh(underpantsCfg.UnderpantsID);

                UIHelper.SetEventEnabled(GameObject, true);

                var heroCfg = CHero.I(underpantsCfg.HeroID);
                if (heroCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageRole, heroCfg.DKHeroCard);
                }
            }

            public void ShowSelected(bool selected)
            {
                mGoSelect.SetActive(selected);
            }

            private void OnBtnCardGiftTrigger(GameObject go, PointerEventData data) 
            {
                // On failure an error tip is shown; on success nothing more happens here.
                var codeReceive = G.Player.GetMeta<ActivityMeta>().ReceiveUnderpantsReward(mActivityId, mUnderpantsId);
                if (!codeReceive)
                {
                    UIHelper.PopErrCodeTips(codeReceive);
                    return;
                }
            }

            private void OnBtnHeroCardTrigger(GameObject go, PointerEventData data) 
            {
                this.onClick?.Invoke(this);
            }
		}
    }

}
