/*
 * Drives the hero secret question window. It shows one of three states for a hero: an active
 * question with selectable options, an "all unlocked" message, or a prompt to add a question using
 * item 1095. RefreshView reads the player's activity meta to choose the state and fill it. Events
 * for question updates, resource changes and storage changes call RefreshView again; the last two
 * only do so while no question is active, since only the add prompt depends on the item count.
 * Selecting an option marks one of the four ContentItem rows, and committing sends the chosen
 * index after a confirmation box.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using GameEvent;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;

namespace UI
{
    [Identifier(-1020744781)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvHeroSecretQuestion.prefab", nameof(UILayer.Window))]
    public partial class UIActvHeroSecretQuestion : UIBase<UIActvHeroSecretQuestionData>
    {
        #region member

        private int                     mHeroCfgId;
        private long                    mActivityId;
        /// <summary>
        /// Rows for options A to D, created once in OnLoad; option i of a question is bound to row
        /// i.
        /// </summary>
        private List<ContentItem>       mContentItems = new List<ContentItem>();
        private const int               OPTION_NUM = 4;   //固定总数目
        /// <summary>
        /// Holds the hero name, the question text and then each option text, in that order, for
        /// sharing to chat; it is filled only when a question exists.
        /// </summary>
        private List<string>            mArgs = new List<string>();
        /// <summary>
        /// Option texts by index, used to show the chosen option in the commit confirmation.
        /// </summary>
        private List<string>            mOptionDescs = new List<string>();
        /// <summary>
        /// -1 means no option is chosen; it is reset on every show.
        /// </summary>
        private int                     mSelectIndex = -1;
        private UIMapTroopHead          mUIMapTroopHead;
        /// <summary>
        /// Values above 0 mean the player has an active question; the add-question state is used
        /// otherwise.
        /// </summary>
        private int                     mQuestionId;
        #endregion

        #region UI
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIMapTroopHead = new UIMapTroopHead(mGoHeroHeadTemplate);
            for (int i = 0; i < OPTION_NUM; ++i)
            {
                // Builds the row names ContentA, ContentB, ContentC and ContentD from the letter
                // offset, for example i = 2 gives 'C'.
                string name = $"Content{(char)('A' + i)}";
                GameObject goConvent = mGoQuestionList.FindByFullPath(name);
                mContentItems.Add(new ContentItem(goConvent));
            }
        }

        protected override void OnShown()
        {
            base.OnShown();
            mHeroCfgId = Data.heroCfgId;
            mActivityId = Data.activityId;
            mSelectIndex = -1;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the countdown started by RefreshView so it does not keep running while the
            // window is hidden.
            UIHelper.StopTiming(mGARBEZOTextTimer);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnActivityHeroSecretQuestionUpdate,  OnActivityHeroSecretQuestionUpdate, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        #endregion

        #region event
        private void OnResChanged(int resID, long count, string reason)
        {
            // With an active question the view does not depend on resources, so a refresh is
            // skipped.
            if (mQuestionId > 0)
            {
                return;
            }
            RefreshView();
        }

        private void RefreshView()
        {
            var activityMeta = Logic.G.Player.GetMeta<ActivityMeta>();
            mQuestionId = activityMeta.GetHeroSecretQuestionId();
            var hasUnlockAll = activityMeta.CheckHeroSecretHeroIsUnloclAll(mHeroCfgId);
            var heroName = CHero.I(mHeroCfgId).Name;
            mGARBEZOTextTitle.text = LocalizationMgr.Format("Text_HeroSecret_Qusetion_Title", LocalizationMgr.Get(heroName));
            // The exist-question panel follows the question id, and the add panel shows only when
            // there is no question and the hero is not fully unlocked.
            mGoExistQuestion.SetActive(mQuestionId > 0);
            mGoTXTEmpty.SetActive(hasUnlockAll);
            mGARBEZOTextTXTEmpty.text = LocalizationMgr.Format("Text_HeroSecret_Qusetion_Empty", LocalizationMgr.Get(heroName));
            mGoAddQuestion.SetActive(mQuestionId <= 0 && !hasUnlockAll);
            mUIMapTroopHead.BindData(Data.heroCfgId);
            if (hasUnlockAll)
            {
                // A fully unlocked hero needs no question or add prompt, so filling either one is
                // skipped.
                return;
            }
            if (mQuestionId > 0)
            {
                // The options are grouped by question id; if no group exists, the question panel
                // is shown but left unfilled.
                if (!CHeroQuestionOptions.Instance.Group2Ids.TryGetValue(mQuestionId, out CListInt32InnerMessage questionOptionIds))
                {
                    return;
                }
                // Counts down to the next daily update and closes the window when it ends.
                UIHelper.StartTiming(mGARBEZOTextTimer, Logic.G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs, "Text_HeroSecret_Qusetion_Timer",
                    onEnd:() =>
                    {
                        CloseSelf();
                    });
                
                mArgs.Clear();
                mArgs.Add(CHero.I(mHeroCfgId).Name);
                mArgs.Add(CHeroQuestion.I(mQuestionId).Desc);
                mOptionDescs.Clear();
                mEmojiTextTxtTitle.text = CHeroQuestion.I(mQuestionId).Desc;
                for (int i= 0; i < questionOptionIds.Vals.Count; ++i)
                {
                    string desc = CHeroQuestionOptions.I(questionOptionIds.Vals[i]).Desc;
                    mArgs.Add(desc);
                    mOptionDescs.Add(desc);
                    // Rebinding a row also hides its selection mark.
                    mContentItems[i].BindData(i, questionOptionIds.Vals[i], mActivityId, SelectOption);
                }
            }
            else
            {
                // Reads how many of item 1095 the player holds, and the same id is shown in the
                // item template and the prompt text.
                var num = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(1095, alteria.ItemQualityType.White, true);
                mItemUnitViewUIItemTemplate.Refresh(new alteria.EndowItemData()
                {
                    itemType = 1,
                    itemID = 1095,
                    num = num
                });
                mGARBEZOTextTXTAddQuestion1.text = LocalizationMgr.Format("Text_HeroSecret_Qusetion_Replenish",  LocalizationMgr.Get(CItem.I(1095).Name), LocalizationMgr.Get(CHero.I(mHeroCfgId).Name));
                // Only one of the two buttons is visible: Use when the player holds the item, GO
                // to find more when the count is 0.
                mBtnBtnUse.SetActive(num > 0);
                mBtnBtnGO.SetActive(num <= 0);
            }
        }
        
        private void OnActivityHeroSecretQuestionUpdate(int heroCfgId)
        {
            // Ignores updates for other heroes.
            if (mHeroCfgId != heroCfgId)
            {
                return;
            }
            RefreshView();
        }

        private void OnStorageChanged(HashSet<int> itemIDs)
        {
            if (mQuestionId > 0)
            {
                return;
            }
            RefreshView();
        }
        
        protected void SelectOption(int selectIndex)
        {
            // Clears the mark on the previous row before marking the new one. For example,
            // choosing 2 after 0 hides row 0's mark and shows row 2's.
            if (mSelectIndex >= 0)
            {
                mContentItems[mSelectIndex].OnUnSelect();
            }
            mSelectIndex = selectIndex;
            mContentItems[mSelectIndex].OnSelect();
        }
        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnUseTrigger(GameObject go, PointerEventData data)
        {
            // On success nothing more happens here; the view changes only when a refresh path such
            // as the question-update event runs.
            var errorCode = Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReqAddHeroQuestionReq(mActivityId, mHeroCfgId);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
                return;
            }
        }
        
        private void OnBtnBtnShareTrigger(GameObject go, PointerEventData data)
        {
            global::Singleton<TgsHelper>.Instance.TraceApplicationLog("share_hero_secret", new Dictionary<string, string>(){{"mHeroCfgId", mHeroCfgId.ToString()}});
            // Shares mArgs as last filled by RefreshView.
            UIHelper.ShareHeroSecretToChat(mHeroCfgId, mArgs);
        }
        
        private void OnBtnBtnGOTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowItemObtain(1095L, 1);
        }
        
        private void OnBtnBtnCommitTrigger(GameObject go, PointerEventData data)
        {
            // Committing needs a chosen option; without one a tip is shown and nothing is sent.
            if (mSelectIndex < 0)
            {
                UIHelper.PopErrCodeTips(ErrCode.ActivityHeroSecretNoQuestionOption);
                return;
            }
            // The chosen index becomes its letter in the prompt, for example index 1 gives 'B',
            // followed by that option's text.
            string questionDesc = LocalizationMgr.Format("Text_HeroSecret_QusetionAnswerConfirm_Title", (char)('A' + mSelectIndex), LocalizationMgr.Get(mOptionDescs[mSelectIndex]));
            UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", questionDesc, () =>
            {
                // This first callback does nothing; only the second one sends the answer.
                return;
            }, () =>
            {
                // If the player or its activity meta is null, the code falls back to a success
                // code, so the window just closes.
                var errorCode = Logic.G.Player?.GetMeta<Logic.ActivityMeta>()?.ReqAnswerHeroSecretQuestionReq(mActivityId, mQuestionId, mSelectIndex) ?? ErrCodeCommon.ErrCodeSuccess;
                if (errorCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                    return;
                }
                CloseSelf();
            });
        }
        #endregion
    }
}
