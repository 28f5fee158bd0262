/*
 * Runs the thief frisk mini game. On show it turns off building selection, furniture pieces and
 * HUD widgets, and enables touch on the thief's parts. It then plays dialogue 101 and its chain
 * before offering the Abandon and Frisk buttons. After Frisk, each ThiefTouchPartClick event fills
 * one result slot. A success goes to the reward path, and a failure either plays a fail reaction
 * or, once all attempts are used, ends the game. Every ending runs CompleteFrisk, which sends the
 * result through NPCMeta and closes the window. OnHidden restores what OnShown turned off.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using EasyBuildSystem.Features;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using Localization = GARBEZO.Localization;

namespace UI
{
    [UIDescribe(typeof(UIFriskSelect), "Window", "Assets/Res/UI/Prefab/MiniGame/UIFriskSelect.prefab", UILabel = UILabel.Normal, Id = -1697158185)]
    public class UIFriskSelect : UIBase<UIFriskSelectData>
    {
        /// <summary>
        /// State of one attempt slot; None marks an attempt not yet made.
        /// </summary>
        public enum FriskResult
        {
            None,
            Success,
            Fail
        }

        /// <summary>
        /// The frisk types that ThiefComp.ThiefFrisk plays (2 and 4 the idle mincing, 3 the frisk);
        /// the code gives these names no values, so they take that method's cases in order.
        /// </summary>
        public static class FriskState
        {
            public const int Success = 2;
            public const int Fail = 3;
            public const int Finish = 4;
        }

        protected GameObject mGoGuideText;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoTouchMask;
        protected GameObject mGoFriskItem;
        protected GameObject mGoFrisk;
        protected ChildGroupController mChildGroupFriskResult;
        protected GARBEZO.UI.GARBEZOText mTextClickTips;
        protected GameObject mBtnAbandon;
        protected GameObject mBtnFrisk;

        UIAnimation mUIAnimation;
        GuideText mGuideText;
        /// <summary>
        /// Counts part clicks since frisking started. It can pass the slot count, but results are
        /// only written for indices below it.
        /// </summary>
        int mClickCount;
        /// <summary>
        /// Clicks are ignored until the Frisk button sets this.
        /// </summary>
        bool mStartFrisk;
        Sequence mSequence;
        UIItemTemplate mUIItemTemplate;
        /// <summary>
        /// Holds one entry per allowed attempt and is rebuilt on each show. BindItemData reads it
        /// by index.
        /// </summary>
        List<FriskResult> mFriskResults = new List<FriskResult>();
        void OnAutoLoad()
        {
            mGoGuideText = GameObject.FindByFullPath("Root/GuideText");
            mGoUIItemTemplate = GameObject.FindByFullPath("Root/UIItemTemplate");
            mGoTouchMask = GameObject.FindByFullPath("Root/TouchMask");
            mGoFriskItem = GameObject.FindByFullPath("Root/Frisk/FriskResult/FriskItem");
            mGoFrisk = GameObject.FindByFullPath("Root/Frisk");
            mChildGroupFriskResult = GameObject.GetComponent<ChildGroupController>("Root/Frisk/FriskResult");
            mTextClickTips = GameObject.GetComponent< GARBEZO.UI.GARBEZOText>("Root/Frisk/ClickTipsTxt");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Root/Btn/AbandonBtn ", OnBtnAbandonTrigger, out mBtnAbandon);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject,
                "Root/Btn/FriskBtn", OnBtnFriskTrigger, out mBtnFrisk);
        }

        protected override void OnLoad()
        {
          
            OnAutoLoad();
            // Each result slot widget is filled by BindItemData whenever RefreshChildCount runs.
            mChildGroupFriskResult.AddRefreshBarEvent<FriskItem>(BindItemData);
            mUIAnimation = GameObject.GetComponent<UIAnimation>();
            mUIItemTemplate = WidgetContainer.AddSingle<UIItemTemplate>(mGoUIItemTemplate);
            mGuideText = WidgetContainer.AddSingle<GuideText>(mGoGuideText);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mUIItemTemplate.Hide();
            mGuideText.Hide();
            mClickCount = 0;
            // These scene changes are undone in OnHidden, in the same set.
            BuildManager.CancelSelect();
            BuildManager.SetSelectable(false);
            BuildManager.SetFurniturePieceVisible(false);
            UIHUDMapWidgets.EnableAllWidget(false);
            Data.ThiefComp.EnableThiefPartTouch(true);
            ShowStartDialogue();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Kills any dialogue sequence still running so its callback cannot fire after hide.
            mSequence?.Kill();
            BuildManager.SetSelectable(true);
            BuildManager.SetFurniturePieceVisible(true);
            UIHUDMapWidgets.EnableAllWidget(true);
            Data.ThiefComp.EnableThiefPartTouch(false);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<bool>(TEventType.ThiefTouchPartClick, OnThiefTouchPartClick, this);
            EventMgr.I.RegisterEvent<List<alteria.EndowItemData>>(TEventType.ThiefFriskComplete, OnThiefFriskComplete, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every event registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }
        void ShowStartDialogue()
        {
            mFriskResults.Clear();
            // With FriskGameFriskTimes of 3 the list becomes [None, None, None], giving three
            // empty slots once frisking starts.
            for(int i = 0; i < CConstCfg.Instance.FriskGameFriskTimes; i ++)
            {
                mFriskResults.Add(FriskResult.None);
            }
            mGoFrisk.SetActive(false);
            mBtnAbandon.SetActive(false);
            mBtnFrisk.SetActive(false);
            mStartFrisk = false;
            Data.ThiefComp.GetComponent<Render.Scene.DisplayComp>()?.PlayAnim("Thief@Mincing");
            Data.ThiefComp.RotateToCamera();
            // Dialogue 101 and any lines chained after it play first, and AskFrisk runs only after
            // the last one.
            ShowGuideText(101, AskFrisk);
        }

        void OnThiefFriskComplete(List<alteria.EndowItemData> endowItems)
        {
            // An empty reward list falls back to the configured drop, whose first entry is the
            // item ID and second the count.
            var itemInfo = endowItems.Count > 0 ? endowItems[0] : new alteria.EndowItemData
            {
                itemID = CConstCfg.Instance.FriskGameGuidDrop[0],
                num = CConstCfg.Instance.FriskGameGuidDrop[1]
            };
            ShowSuccessResult(itemInfo.itemID, itemInfo.num);
        }

        void OnThiefTouchPartClick(bool success)
        {
            if(!mStartFrisk)
            {
                return;
            }
            // Example with 3 attempts: two fails record Fail twice and play the fail reaction each
            // time. A third fail brings the count to 3 and ends the game through FriskFinish. A
            // success on any click goes to FriskSuccess at once.
            if(mClickCount < CConstCfg.Instance.FriskGameFriskTimes)
            {
                mFriskResults[mClickCount] = success ? FriskResult.Success : FriskResult.Fail;
            }
            ++mClickCount;
            RefreshFriskResult();
            if(success)
            {
                FriskSuccess();
            }
            else if(mClickCount >= CConstCfg.Instance.FriskGameFriskTimes)
            {
                FriskFinish();
            }
            else
            {
                FriskFail();
            }
        }

        void FriskSuccess()
        {
            mGoTouchMask.SetActive(true);
            Data.ThiefComp.HidePartEffect();
            // When the thief NPC has a positive linkID, the configured drop is shown right away
            // and dialogue type 5 ends the game. Otherwise only the request is sent, and the
            // reward display waits for the ThiefFriskComplete event handled by
            // OnThiefFriskComplete.
            if(IsGuideFrisk())
            {
                Data.ThiefComp.ThiefFrisk(FriskState.Success, () =>
                {
                    mUIItemTemplate.ItemUnitView.Refresh(CConstCfg.Instance.FriskGameGuidDrop[0], CConstCfg.Instance.FriskGameGuidDrop[1]);
                    mUIItemTemplate.GameObject.SetActive(true);
                    mUIAnimation.PlayAnimAsync("Receive", GetCancellationTokenOnHide(), () =>
                    {
                        ShowGuideTextByType(5, ()=>{CompleteFrisk(true);});
                    }).Forget();
                });
            }
            else
            {
                G.Player.GetMeta<NPCMeta>().RequestThiefFrisk(true);
            }
        }

        void ShowSuccessResult(long itemID, long itemCount)
        {
            Data.ThiefComp.ThiefFrisk(FriskState.Success, ()=>
            {
                mUIItemTemplate.ItemUnitView.Refresh(itemID, itemCount);
                mUIItemTemplate.GameObject.SetActive(true);
                mUIAnimation.PlayAnimAsync("Receive", GetCancellationTokenOnHide(), () =>
                {
                    ShowGuideTextByType(2, ()=>{CompleteFrisk(true);});
                }).Forget();
            }
            );
          
        }
        void FriskFail()
        {
            mGoTouchMask.SetActive(true);
            // The mask stays on through the reaction and the type 3 dialogue. ShowGuideText clears
            // it when that dialogue ends, so the player can click again.
            Data.ThiefComp.ThiefFrisk(FriskState.Fail, () =>
            {
                ShowGuideTextByType(3);
            });
        }
        void FriskFinish()
        {
            mGoTouchMask.SetActive(true);
            Data.ThiefComp.HidePartEffect();
            Data.ThiefComp.ThiefFrisk(FriskState.Finish, () =>
            {
                ShowGuideTextByType(4, ()=>{CompleteFrisk(false);});
            });
        }
        
        /// <summary>
        /// Every ending of the game comes here, Abandon included, and sends the result before
        /// closing.
        /// </summary>
        void CompleteFrisk(bool success)
        {
            G.Player.GetMeta<NPCMeta>().RequestThiefFrisk(success);
            CloseSelf();
        }

        private void ShowGuideTextByType(int type, Action callback = null)
        {
            // A type with no group in the dialogue config shows nothing and never invokes the
            // callback. Otherwise one ID is taken from the group's list at a random index.
            if(CFriskGameDialogue.Instance.GroupInfos.TryGetValue(type, out var idList))
            {
                var index = GameCommon.Random.RandomUtils.Range(0, idList.Vals.Count - 1);
                ShowGuideText(idList.Vals[index], callback);
            }
        }
        void ShowGuideText(int cfgID, Action callback = null)
        {
            var dialogueCfg = CFriskGameDialogue.I(cfgID);
            if(dialogueCfg == null)
            {
                D.I?.Error($"FriskGameDialogue config with ID {cfgID} not found.");
                return;
            }
            mGuideText.Show(dialogueCfg.DialogueTxt, dialogueCfg.RoleBust);
            mSequence?.Kill();
            mSequence = DOTween.Sequence();
            // DialogueTime is in milliseconds, so 2500 gives a 2.5 second line. The touch mask
            // stays on while the line shows.
            float delayTime = dialogueCfg.DialogueTime/1000f;
            mGoTouchMask.SetActive(true);
            mSequence.AppendInterval(delayTime).AppendCallback(() =>
            {
                mGuideText.Hide();
                mGoTouchMask.SetActive(false);
                // Chained lines pass the same callback on, so it runs once, after the last line,
                // whose NextID is 0.
                if(dialogueCfg.NextID != 0)
                {
                    ShowGuideText(dialogueCfg.NextID, callback);
                }
                else
                {
                    callback?.Invoke();
                }
            });
        }

        void AskFrisk()
        {
            // Sets the mask back on after the dialogue turned it off, and shows the two choice
            // buttons.
            mGoTouchMask.SetActive(true);
            mBtnAbandon.SetActive(true);
            mBtnFrisk.SetActive(true);
        }

        void RefreshFriskResult()
        {
            // Rebuilds one slot per entry in mFriskResults, each bound through BindItemData.
            mChildGroupFriskResult.RefreshChildCount(mFriskResults.Count);
        }
        void OnBtnFriskTrigger(GameObject go, PointerEventData data)
        {
            mStartFrisk = true;
            mGoFrisk.SetActive(true);
            mTextClickTips.text = Localization.LocalizationMgr.Format("Text_MiniGame_RuleTips", CConstCfg.Instance.FriskGameFriskTimes);
            RefreshFriskResult();
            // Clears the mask and hides the choices. From here OnThiefTouchPartClick counts
            // clicks.
            mGoTouchMask.SetActive(false);
            mBtnAbandon.SetActive(false);
            mBtnFrisk.SetActive(false);
            Data.ThiefComp.ShowPartEffect();
        }

        bool IsGuideFrisk()
        {
            var npcData = G.Player.GetMeta<NPCMeta>().GetNPCByKind(alteria.NPCKind.Thief);
            return npcData != null && npcData.linkID > 0;
        }

        void BindItemData(int index, FriskItem model)
        {
            model.SetData(mFriskResults[index], index);
        }

        void OnBtnAbandonTrigger(GameObject go, PointerEventData data)
        {
            CompleteFrisk(false);
        }

        /// <summary>
        /// Slot widget for one attempt: of its Empty, Success and Fail children, only the one
        /// matching the result passed to SetData is active.
        /// </summary>
        [UINodeDescribe(typeof(UIFriskSelect), "Root/Frisk/FriskResult/FriskItem")]
        class FriskItem : UIWidget
        {
            protected GameObject mGoEmpty;
            protected GameObject mGoFail;
            protected GameObject mGoSuccess;
            
            FriskResult mFriskResult;
            int mIndex;
            public GameObject GoEmpty
            {
                get{return mGoEmpty;}
            }
            public GameObject GoFail
            {
                get{return mGoFail;}
            }
            public GameObject GoSuccess
            {
                get{return mGoSuccess;}
            }
            public FriskItem() {}
            public FriskItem(GameObject go)
            {
                GameObject = go;
            }
            void OnAutoLoad()
            {
                mGoEmpty = mGo.FindByFullPath("Empty");
                mGoFail = mGo.FindByFullPath("Fail");
                mGoSuccess = mGo.FindByFullPath("Success");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void SetData(FriskResult friskResult, int index)
            {
                mFriskResult = friskResult;
                mIndex = index;
                RefreshView();
            }

            void RefreshView()
            {
                mGoEmpty.SetActive(mFriskResult == FriskResult.None);
                mGoSuccess.SetActive(mFriskResult == FriskResult.Success);
                mGoFail.SetActive(mFriskResult == FriskResult.Fail);
            }
        }
    }
}
