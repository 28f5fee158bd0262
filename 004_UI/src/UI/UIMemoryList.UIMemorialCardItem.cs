/*
 * A cell in the memorial card scroll list of UIMemoryList that wraps a UIMemorialCardTemplate
 * built on the "UIMemoryCard" child. BindData shows and binds that template and loads the
 * configured tips text into a description label that starts hidden. A click on the card opens the
 * UIMemorialCard window when GetMemorialCard finds the card. Otherwise the click toggles the tips
 * label, so repeated clicks show it and hide it again.
 */
using alteria;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    partial class UIMemoryList
    {
        [UINodeDescribe(typeof(UIMemoryList), "Root/Animation/Page_card/List/Viewport/CardItem")]
        private class UIMemorialCardItem : UIWidget
        {
            UIMemorialCardTemplate mMemoryCardTemplate;
            int mMemorialCardID;
            GameObject mGoUIMemorialCard;
            GARBEZOText mGARBEZOTextTxtdesc;
            GameObject mBtnMemoricalCard;

            public UIMemorialCardItem()
            {
            }

            public UIMemorialCardItem(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoUIMemorialCard
            {
                get { return mGoUIMemorialCard; }
            }

            public GARBEZOText GARBEZOTextTxtdesc
            {
                get { return mGARBEZOTextTxtdesc; }
            }

            public GameObject BtnMemoricalCard
            {
                get { return mBtnMemoricalCard; }
            }

            #region UIEvent
            protected override void OnLoad()
            {
                OnAutoLoad();
                // The template is built after OnAutoLoad, because it needs mGoUIMemorialCard,
                // which is only found there.
                mMemoryCardTemplate = new UIMemorialCardTemplate(this.mGoUIMemorialCard);
            }

            protected override void OnHide()
            {
                // The null-conditional skips the call when the template has not been created yet.
                this.mMemoryCardTemplate?.Hide();
            }
            #endregion

            #region UIEVENTFUNC

            public void BindData(int memorialCardID, bool isSmall = false)
            {
                mMemorialCardID = memorialCardID;
                this.mMemoryCardTemplate.Show();
                this.mMemoryCardTemplate.BindData(memorialCardID, isSmall);
                // Each bind hides the tips, so a reused cell does not keep tips left open for a
                // previous card.
                this.mGARBEZOTextTxtdesc.gameObject.SetActive(false);
                // If no config row exists for this ID, the null-conditional sets the text to null.
                this.mGARBEZOTextTxtdesc.text = GameCommon.Cfg.CMemorialCard.I(memorialCardID)?.GetTips;
            }

            void OnBtnMemoricalCardTrigger(GameObject go, PointerEventData data)
            {
                // The out card is not read. Only the found or not-found result picks the branch.
                if (G.Player.GetMeta<MemorialCardMeta>().GetMemorialCard(mMemorialCardID, out MemorialCard card))
                {
                    WndMgr.Show<UIMemorialCard>(new UIMemorialCardData
                    {
                        memorialCardID = mMemorialCardID
                    });
                }
                else
                {
                    // Flips the current state on each click. For example, hidden becomes shown,
                    // and the next click hides it again.
                    this.mGARBEZOTextTxtdesc.gameObject.SetActive(!this.mGARBEZOTextTxtdesc.gameObject.activeSelf);
                }
            }
            #endregion

            private void OnAutoLoad()
            {
                mGoUIMemorialCard = GameObjectExtensions.FindByFullPath(mGo, "UIMemoryCard");
                mGARBEZOTextTxtdesc = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Txtdesc");
                // The click target is the "UIMemoryCard/Root" child, not the cell root. Clicks on
                // the tips label therefore do not trigger this handler.
                mBtnMemoricalCard = GameObjectExtensions.FindByFullPath(mGo, "UIMemoryCard/Root");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnMemoricalCard, OnBtnMemoricalCardTrigger, false);
            }
        }
    }
}
