/*
 * Row widget for one donation request in an activity. BindData decides whether the row belongs to
 * the local player and fills in the avatar, the name, the requested item and the local stock of
 * that item. It also stores the activity, target player, item, count and score, and the two button
 * handlers later read those stored fields. Give asks for confirmation and then sends a donation to
 * the stored target; Receive claims gifts for the stored activity. OnLoad must have run, so the
 * child nodes are resolved, before BindData is called.
 */
using GameCommon.Cfg;
using alteria;
using GameCommon;
using Logic;
using System.Linq;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe(null, @"Assets/Res/UI/Prefab/Activity/UIActvDonateRequestTemplate.prefab")]
    public class UIActvDonateRequestTemplate : UIWidget
    {
        //打开界面保存数据

        UIPlayerAvatar mPlayerAvatar;
        //物品
        int mItemId;
        //物品数量
        int mNum;
        //物品名称
        string mItemName;
        //分数
        long mScore;
        //活动id
        long mActivityId;
        //目标玩家id
        long mTargetId;

        GameObject mGoUIPlayerAvatar;
        GARBEZOText mGARBEZOTextTxtName;
        GARBEZOText mGARBEZOTextTxtNum;
        ItemUnitView mItemUnitViewUIItemTemplate;
        GameObject mBtnBtnGive;
        GameObject mBtnBtnRecieve;

        public UIActvDonateRequestTemplate()
        {
        }

        public UIActvDonateRequestTemplate(GameObject go)
        {
            base.GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Needs mGoUIPlayerAvatar, so it runs after OnAutoLoad. The avatar widget is added to
            // this widget's container.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }

        /// <summary>
        /// If no donate config is found for the activity's content id, it returns after possibly
        /// showing the widget. The views and stored fields then keep the values from the previous
        /// bind.
        /// </summary>
        public void BindData(ActivityDonatePlayerHelpInfo playerHelpInfo, long playerId, long activityId)
        {
            if (!IsActive)
            {
                Show();
            }
            // The local player's own row offers Receive; any other player's row offers Give.
            var isSelf = playerId == G.PlayerID;

            CActvDonateCfg actvDonateCfg = CActvDonate.I(G.Player.GetMeta<ActivityMeta>().GetContentId(activityId));
            if (actvDonateCfg == null)
            {
                return;
            }

            // When gifts exist on the local player's own card, the first gifter in giftInfo replaces
            // the requester as the shown player. With several gifters only that one is shown.
            var targetId = playerId;
            if (isSelf && playerHelpInfo.giftInfo.Count > 0)
            {
                targetId = playerHelpInfo.giftInfo.Keys.First();
            }

            // The callback gets the player's cached info. On the local player's own row it
            // replaces the name text with the formatted Text_Actv_Request_Name_1 string, using the
            // isSelf value captured from this call.
            UIHelper.ShowPlayerBasicCacheInfo(targetId, mGARBEZOTextTxtName, mPlayerAvatar, null, null, "", false,
                cache =>
                {
                    if (isSelf)
                    {
                        mGARBEZOTextTxtName.text = LocalizationMgr.Format("Text_Actv_Request_Name_1", cache.playerName);
                    }
                });

            mActivityId = activityId;
            // Kept for the Give request, so the donation goes to the player shown on this row.
            mTargetId = targetId;

            //物品显示
            mItemUnitViewUIItemTemplate.Refresh(new EndowItemData { itemType = (int)ItemType.Item, itemID = playerHelpInfo.itemId, num = playerHelpInfo.totalNum });
            mBtnBtnRecieve.SetActive(isSelf);
            mBtnBtnGive.SetActive(!isSelf);

            mNum = playerHelpInfo.totalNum;
            mItemId = playerHelpInfo.itemId;
            mItemName = LocalizationMgr.Get(CItem.I(mItemId).Name);
            // Score quoted in the confirm popup, e.g. GiveScore 5 and totalNum 3 give 15.
            mScore = actvDonateCfg.GiveScore * mNum;
            // Shows how many of the item the local player holds in storage; the requested count is
            // shown by the item view instead.
            mGARBEZOTextTxtNum.text = UIHelper.ThreeDigitsCommaSeparated(Logic.G.Player.GetMeta<StorageMeta>().GetItemNum(playerHelpInfo.itemId));
        }

        private void OnBtnBtnGiveTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var title = "Text_System_Promot_title";
            var contentKey = LocalizationMgr.Format("Text_Actv_Give_Popup_tip", mItemName, mNum, mScore);
            System.Action cancelCb = () => { };
            // Runs only on confirm and reads the fields at that moment, so a BindData in between
            // changes what is sent. The null-conditional calls skip the request when there is no
            // player or activity meta.
            System.Action confirmCb = () =>
            {
                G.Player?.GetMeta<ActivityMeta>()?.ReqDonateItemSupportHelp(mActivityId, mTargetId, mItemId, mNum);
            };
            UIHelper.ShowMsgBoxOptions(title, contentKey, cancelCb, confirmCb);
        }

        /// <summary>
        /// The request returns an error code at once. On success nothing in this row is updated
        /// here.
        /// </summary>
        private void OnBtnBtnRecieveTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            //领取物品
            var errorCode = G.Player.GetMeta<ActivityMeta>().ReqGetSupportHelpItemReq(mActivityId);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
                return;
            }
        }

        /// <summary>
        /// Finds children relative to mGo by path and adds the click listeners, so it should run
        /// once per load.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = GameObjectExtensions.FindByFullPath(mGo, "UIPlayerAvatar");
            mGARBEZOTextTxtName = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "txtName");
            mGARBEZOTextTxtNum = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "txtNum");
            mItemUnitViewUIItemTemplate = GameObjectExtensions.GetComponent<ItemUnitView>(mGo, "UIItemTemplate");
            mBtnBtnGive = GameObjectExtensions.FindByFullPath(mGo, "btn_give");
            UIHelper.AddListener(EventTriggerType.Click, mBtnBtnGive, OnBtnBtnGiveTrigger, false);
            mBtnBtnRecieve = GameObjectExtensions.FindByFullPath(mGo, "btn_recieve");
            UIHelper.AddListener(EventTriggerType.Click, mBtnBtnRecieve, OnBtnBtnRecieveTrigger, false);
        }
    }
}
