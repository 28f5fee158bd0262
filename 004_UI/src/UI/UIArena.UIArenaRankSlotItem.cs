/*
 * Displays one arena leaderboard entry and is used both for the scrolling list rows and for the
 * player's own-rank node. BindData stores the entry and redraws at once. Rank and score come
 * straight from the entry, while name, avatar, combat power and server name are filled from the
 * player cache, which may answer later. The avatar's click opens player info and the info button
 * opens team info, each for the id of whatever entry is bound when the click happens.
 */
using System.Collections.Generic;
using Logic;
using alteria;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Cysharp.Threading.Tasks;

namespace UI
{
    [Identifier(54230443)]
    [UIDescribe("Assets/Res/UI/Prefab/Arena/UIArena.prefab", "Window", UILabel.Page)]
    public partial class UIArena
    {
        [UINodeDescribe(typeof(UIArena), "Root/List/Viewport/UIRank")]
        private class UIArenaRankSlotItem : UIWidget
        {

            /// <summary>
            /// Entry currently shown; it is null until the first BindData. Rebinding replaces it,
            /// and RefreshView's callback compares against it to detect a stale answer.
            /// </summary>
            private RankSlotItemData mData = null;
            private UIPlayerAvatar mPlayerAvatar;

            #region AUTO-GENERATED UI NODES

            private GameObject mGoPlayerHead;
            private GameObject mGoRank1;
            private GameObject mGoRanks;
            private GameObject mGoRank2;
            private GameObject mGoRank3;
            private GARBEZOText mGARBEZOTextTxtOrder;
            private GARBEZOText mGARBEZOTextTxtName;
            private GARBEZOText mGARBEZOTextScore;
            private GARBEZOText mGARBEZOTextRank;
            private GARBEZOText mGARBEZOTextTxtServer;
            private GameObject mBtnInfoBtn;

            public GameObject GoPlayerHead { get { return mGoPlayerHead; } }
            public GameObject GoRank1 { get { return mGoRank1; } }
            public GameObject GoRanks { get { return mGoRanks; } }
            public GameObject GoRank2 { get { return mGoRank2; } }
            public GameObject GoRank3 { get { return mGoRank3; } }
            public GARBEZOText GARBEZOTextTxtOrder { get { return mGARBEZOTextTxtOrder; } }
            public GARBEZOText GARBEZOTextTxtName { get { return mGARBEZOTextTxtName; } }
            public GARBEZOText GARBEZOTextScore { get { return mGARBEZOTextScore; } }
            public GARBEZOText GARBEZOTextRank { get { return mGARBEZOTextRank; } }
            public GARBEZOText GARBEZOTextTxtServer { get { return mGARBEZOTextTxtServer; } }
            public GameObject BtnInfoBtn { get { return mBtnInfoBtn; } }

            #endregion

            public UIArenaRankSlotItem()
            {
            }

            /// <summary>
            /// Wraps an already-instantiated node, which is how the owning window builds its
            /// own-rank row.
            /// </summary>
            public UIArenaRankSlotItem(GameObject go)
            {
                GameObject = go;
            }
    
            protected override void OnLoad()
            {
                // Nodes are resolved first because the avatar widget is attached to the head node
                // found there.
                OnAutoLoad();
                mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
            }

            protected override void RegisterEvent()
            {
                // Removing before adding leaves exactly one subscription even if events are
                // registered more than once.
                mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
                mPlayerAvatar.OnClick += OnPlayerHeadClicked;
            }

            protected override void UnregisterEvent()
            {
                mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            }

            protected override void OnHide()
            {
                base.OnHide();
                mGARBEZOTextTxtName.AsyncReqId = 0;
            }

            public void BindData(RankSlotItemData data)
            {
                mData = data;
                RefreshView();
            }

            private void OnPlayerHeadClicked()
            {
                UIHelper.ShowPlayerInfo(mData.id);
            }

            private void RefreshView()
            {
                // The name is cleared so a reused row does not show the previous player's name
                // until the cache answers. The combat power and server texts are not cleared and
                // keep their old values until the callback writes them.
                mGARBEZOTextTxtName.text = "";
                mGARBEZOTextTxtOrder.gameObject.SetActive(true);
                UIHelper.ShowRank(mData.rank, mGARBEZOTextTxtOrder, "");
                // The text named Rank receives the entry's score, while the text named Score is
                // filled later with combat power from the cache.
                mGARBEZOTextRank.text = UIHelper.ThreeDigitsCommaSeparated(mData.score);
                // The callback may run after the row was rebound, so it only writes when the row
                // still holds the data it was started for.
                var requestData = mData;
                UIHelper.ShowPlayerBasicCacheInfo(mData.id, mGARBEZOTextTxtName, mPlayerAvatar, null, null, "", true, (cache) =>
                {
                    if (mData != requestData)
                    {
                        return;
                    }
                    mGARBEZOTextScore.text = UIHelper.ThreeDigitsCommaSeparated(cache.ArenaCombatPower);
                    mGARBEZOTextTxtServer.text = cache.serverName;
                });
            }

            private void OnBtnInfoBtnTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
            {
                // The click listener is attached on load, before any BindData, so a click can
                // arrive with no entry bound.
                if (mData == null)
                {
                    return;
                }

                UIHelper.ShowArenaTeamInfo(mData.id);
            }

            private void OnAutoLoad()
            {
                mGoPlayerHead = mGo.FindByFullPath("PlayerHead");
                mGoRank1 = mGo.FindByFullPath("Bg/Ranks/Rank1");
                mGoRanks = mGo.FindByFullPath("Bg/Ranks");
                mGoRank2 = mGo.FindByFullPath("Bg/Ranks/Rank2");
                mGoRank3 = mGo.FindByFullPath("Bg/Ranks/Rank3");
                mGARBEZOTextTxtOrder = mGo.GetComponent<GARBEZOText>("txt_order");
                mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("txt_name");
                mGARBEZOTextScore = mGo.GetComponent<GARBEZOText>("Score");
                mGARBEZOTextRank = mGo.GetComponent<GARBEZOText>("Rank");
                mGARBEZOTextTxtServer = mGo.GetComponent<GARBEZOText>("txt_server");
                mBtnInfoBtn = mGo.FindByFullPath("Score/InfoBtn");
                // The info button is registered here, not in RegisterEvent, so UnregisterEvent
                // does not remove it.
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnInfoBtn, OnBtnInfoBtnTrigger, false);
            }
        }
    }
}
