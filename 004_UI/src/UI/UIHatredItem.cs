/*
 * A list row showing one player from a transport activity's hatred list: rank badge, avatar, name,
 * score, a revenge button and a plunder count. Refresh reads the activity data and stores the
 * activity and player IDs. The remove-revenge event and the button click both use those stored
 * IDs, so Refresh must run before either can act.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace UI
{
    /// <summary>
    /// 玩家战报item
    /// </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/ActvExpdTransport/UIHatredItem.prefab")]
    public class UIHatredItem : UIWidget
    {
        private UIPlayerAvatar mPlayerAvatar;
        private MailTransportExtraInfo mPlunderInfo;
        private long mActivityId;
        private long mPlayerId;

        private GameObject mGoRank1;
        private GameObject mGoRank2;
        private GameObject mGoRank3;
        private GameObject mGoPlayerHead;
        private GARBEZOText mGARBEZOTextRankOther;
        private GARBEZOText mGARBEZOTextName;
        private GARBEZOText mGARBEZOTextScore;
        private GARBEZOText mGARBEZOTextPlunderTime;
        private GameObject mBtnUIBtnCommon;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The avatar widget attaches to the head node that OnAutoLoad just found, so
            // OnAutoLoad must run first.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoPlayerHead);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            mPlayerAvatar.OnClick += OnPlayerHeadClicked;
            // The handler receives every removal for every activity; it filters by the stored IDs
            // itself.
            EventMgr.I.RegisterEvent<long, long>(TEventType.RefreshActivityRemoveRevengePlayer,
                RefreshActivityRemoveRevengePlayer, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
            // Handlers registered with this row as owner are removed together, which pairs with
            // the registration above.
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// If the activity is unknown, it returns before storing IDs, so the row keeps whatever it
        /// showed before.
        /// </summary>
        public void Refresh(long activityId, long playerId, int rank)
        {
            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);

            if (activityItem == null)
            {
                return;
            }

            mActivityId = activityId;
            mPlayerId = playerId;

            // 排名
            mGoRank1.SetActive(rank <= 1);
            mGoRank2.SetActive(rank == 2);
            mGoRank3.SetActive(rank == 3);
            mGARBEZOTextRankOther.gameObject.SetActive(rank > 3);
            mGARBEZOTextRankOther.text = rank.ToString();
            // This creates transportData when it is missing, so the dictionary reads below do not
            // dereference null.
            activityItem.transportData ??= new ActivityTransportData();
            
            // 头像 名字 战力
            UIHelper.ShowPlayerBasicCacheInfo(playerId, mGARBEZOTextName, mPlayerAvatar, mGARBEZOTextScore);

            // The revenge button is shown only when this player is in the activity's revenge set.
            mBtnUIBtnCommon.SetActive(activityItem.transportData.revengePlayerIds.ContainsKey(playerId));

            // 劫掠数
            mGARBEZOTextPlunderTime.text =
                LocalizationMgr.Format("Text_KVK_Transport_Lootable_Num",
                    activityItem.transportData.plunderedNums.GetValueOrDefault(playerId, 0));
        }

        /// <summary>
        /// The button is hidden only when both activity and player match this row; other rows
        /// ignore the event.
        /// </summary>
        private void RefreshActivityRemoveRevengePlayer(long activityId, long playerId)
        {
            if (activityId != mActivityId || playerId != mPlayerId)
            {
                return;
            }

            mBtnUIBtnCommon.SetActive(false);
        }

        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            // The click only sends the request and does not hide the button; the button hides when
            // the matching remove-revenge event reaches this row.
            G.Player.GetMeta<ActivityMeta>().ReqRevengePlayerIdReq(mActivityId, mPlayerId);
        }

        private void OnPlayerHeadClicked()
        {
            UIHelper.ShowPlayerInfo(mPlayerId);
        }

        public UIHatredItem()
        {
        }

        public UIHatredItem(GameObject go)
        {
            GameObject = go;
        }

        /// <summary>
        /// Node paths are relative to the prefab root; renaming a node in the prefab leaves the
        /// matching field null.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoRank1 = GameObjectExtensions.FindByFullPath(mGo, "Ranks/Rank1");
            mGoRank2 = GameObjectExtensions.FindByFullPath(mGo, "Ranks/Rank2");
            mGoRank3 = GameObjectExtensions.FindByFullPath(mGo, "Ranks/Rank3");
            mGoPlayerHead = GameObjectExtensions.FindByFullPath(mGo, "PlayerHead");
            mGARBEZOTextRankOther = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Ranks/RankOther");
            mGARBEZOTextName = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Name");
            mGARBEZOTextScore = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Power/Score");
            mGARBEZOTextPlunderTime = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "PlunderTime");
            mBtnUIBtnCommon = GameObjectExtensions.FindByFullPath(mGo, "UIBtnCommon");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger, false);
        }
    }
}
