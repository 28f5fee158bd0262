/*
 * Shows the results of a ten-draw gacha and offers to draw again or close. On load it binds the
 * prefab widgets, wraps each child of the heroes root in a hidden card, and records the cost
 * text's starting colour. RefreshView runs when the window is shown and again on gacha-exchange,
 * ticket-resource and storage events. It fills the ten-draw cost label and icon and gives each
 * card the reward at its index. The another-round button either opens the item-obtain prompt or
 * performs a new draw and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;

namespace UI
{
    [GameCommon.Identifier(-985061940)]

    [UIDescribe("Assets/Res/UI/Prefab/Gacha/UIHero10LotteryEnd.prefab", "Window", UILabel.Empty)]
    public class UIHero10LotteryEnd : UIBase<UIHeroLotteryShowData>
    {
        /// <summary>
        /// Colour of the cost text as loaded; it is passed back to SetColorToSpecialOrRed whenever
        /// the player can afford the next round.
        /// </summary>
        UnityEngine.Color mOriColor;
        protected UnityEngine.GameObject mGoHeroRoot;
        protected UnityEngine.GameObject mGoHero1;
        protected GARBEZO.UI.GARBEZOImage mImageIconDraw;
        protected GARBEZO.UI.GARBEZOText mTextNumDraw;
        protected UnityEngine.GameObject mBtnConfim;
        protected UnityEngine.GameObject mBtnAnotherRound;
        /// <summary>
        /// Card wrappers keyed by child index 0..n-1, so key i lines up with Data.RewardIDs[i] and
        /// Data.RewardNews[i].
        /// </summary>
        Dictionary<int, UIHeroLotteryCard> mLotteryCards = new Dictionary<int, UIHeroLotteryCard>();

		protected override void OnLoad()
		{
			OnAutoLoad();
			InitCards();

            // Read after OnAutoLoad, because mTextNumDraw is assigned there.
            mOriColor = mTextNumDraw.color;		
        }


        void InitCards()
        {
            mLotteryCards.Clear();

            // The number of cards equals the number of child objects under the heroes root, not
            // the number of rewards.
            for(int iCard = 0;iCard < mGoHeroRoot.transform.childCount;iCard++)
            {
                var goCard = mGoHeroRoot.transform.GetChild(iCard).gameObject;
                goCard.SetActive(false);
                mLotteryCards.Add(iCard, new UIHeroLotteryCard(goCard));
            }
        }
        protected override void OnShown()
        {
            base.OnShown();

            this.RefreshView();
        }
        protected override void OnHidden()
        {
            base.OnHidden();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnGachaExchange, OnGachaExchange, this);
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, this.OnResChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.OnStorageChanged, this.OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        protected override void OnDestroyed()
        {
            mLotteryCards.Clear();
        }
        void OnGachaExchange()
        {
            this.RefreshView();
        }

        void OnResChanged(int resID, long count, string reason)
        {
            // Only changes to one of the draw-ticket items trigger a redraw; other resource
            // changes are ignored.
            if (GameCommon.Cfg.CDrawCards.Instance.AllTicketItemIDs.Contains(resID))
            {
                this.RefreshView();
            }
        }

        void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            this.RefreshView();
        }

        /*
        CSDataVersion:1
        OnAutoBind
        {
           
            
            "mGoHeroRoot":"Root/CollectContent/Heroes",
            "mGoHero1":"Root/CollectContent/Heroes/Hero1",
            "mImageIconDraw":"Root/CollectContent/Btn/AnotherRound/Cost/bg/Icon",
            "mTextNumDraw":"Root/CollectContent/Btn/AnotherRound/Cost/bg/Num",
            }
        globalMethodStart

        globalMethodEnd
        RegistButtonClickEvent
        {
            "mBtnConfim":"Root/CollectContent/Btn/Confim",
            "mBtnAnotherRound":"Root/CollectContent/Btn/AnotherRound",
            }
        RegistLongClickEvent
        {

            }
       */

        void RefreshView()
        {
            // With more card slots than rewards, indexing RewardIDs would go out of range, so the
            // refresh stops before touching the cost or the cards. For example, 10 slots and 9
            // rewards gives a warning and nothing is updated.
            if (mLotteryCards.Count > Data.RewardIDs.Count)
            {
                GARBEZO.D.I?.Warn($"UIHero10LotteryEnd.RefreshView: mLotteryCards.Count({mLotteryCards.Count}) > mData.RewardIDs.Count({Data.RewardIDs.Count})", true);
                return;
            }

            var cfg = GameCommon.Cfg.CDrawCards.I(Data.GachaID);
            if (cfg == null) return;

            //消耗数量:抽几次就扣掉几倍的金币/钻石
            long amount = Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(cfg.CostType);
            // Example: CostNum 300 gives needNum 3000, so owning 2500 shows "2500/3000" and passes
            // false as the affordability flag.
            var needNum = cfg.CostNum * 10;
            mTextNumDraw.text = $"{amount}/{needNum}";
            UIHelper.SetColorToSpecialOrRed(mTextNumDraw, mOriColor, amount >= needNum);

            var itemCfg = GameCommon.Cfg.CItem.I(cfg.CostType);
            if (itemCfg != null)
                UIHelper.SetImageWithDisplayKey(mImageIconDraw, itemCfg.DKIcon);

            for (int iRew = 0; iRew < mLotteryCards.Count; iRew++)
            {
                // Keys come from InitCards, so every index below Count is present.
                if (mLotteryCards.TryGetValue(iRew, out var card))
                {
                    card.Refresh(Data.RewardIDs[iRew], $"Card{iRew}");
                    // RewardNews is indexed like RewardIDs, but only RewardIDs' length is checked
                    // above, so it must also cover every card.
                    card.SetTranslate(!Data.RewardNews[iRew]);
                }
            }
        }

        void OnBtnConfimTrigger(UnityEngine.GameObject go,UnityEngine.EventSystems.PointerEventData data)
        {
            this.CloseSelf();
        }

        void OnBtnAnotherRoundTrigger(UnityEngine.GameObject go,UnityEngine.EventSystems.PointerEventData data)
        {
            // The cost comes from GachaMeta's current config for this gacha, while RefreshView
            // reads CDrawCards directly.
            var cfg = Logic.G.Player.GetMeta<Logic.GachaMeta>().GetCurrentGachaCfg(Data.GachaID);
            if (!Logic.G.Player.GetMeta<Logic.GachaMeta>().IsGachaResEnough(Data.GachaID))
            {
                // The shortfall prompt asks for the full ten-draw price, not the missing
                // difference.
                var amount = cfg.CostNum * 10;
                UIHelper.ShowItemObtain(cfg.CostType, amount);
            }
            else
            {
                var errCode = Logic.G.Player.GetMeta<Logic.GachaMeta>().Gacha(Data.GachaID);
                if (errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(errCode);
                }
                // The window closes after any draw attempt, successful or not; it stays open only
                // when resources were insufficient.
                this.CloseSelf();
            }
        }

		void OnAutoLoad()
		{
			// The paths must match the prefab hierarchy. A renamed node leaves the field unbound,
			// and later uses such as InitCards and RefreshView read these fields.
			this.mGoHeroRoot = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/CollectContent/Heroes");
			this.mGoHero1 = GARBEZO.GameObjectExtensions.FindByFullPath(this.GameObject, "Root/CollectContent/Heroes/Hero1");
			this.mImageIconDraw = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Root/CollectContent/Btn/AnotherRound/Cost/bg/Icon");
			this.mTextNumDraw = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/CollectContent/Btn/AnotherRound/Cost/bg/Num");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/CollectContent/Btn/Confim", this.OnBtnConfimTrigger, out this.mBtnConfim);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/CollectContent/Btn/AnotherRound", this.OnBtnAnotherRoundTrigger, out this.mBtnAnotherRound);
		}

    }
}
