/*
 * A battle-report row for a transport activity. RefreshReward takes a mail brief and fills in the
 * win or loss state, time, ship icon, opponent text and endowment rewards. It keeps the brief so
 * the detail button can open it in the ledger detail window.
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
    /// 战报item
    /// </summary>
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/ActvExpdTransport/UIPlunderOther.prefab")]
    public class UIPlunderOther : UIWidget
    {
        private MailTransportExtraInfo mPlunderInfo;
        private TGS.MailBriefEx mBriefEx;
        private long mActivityId;

        private GameObject mGoWin;
        private GameObject mGoFail;
        private GameObject mGoReward;
        private GARBEZOText mGARBEZOTextTime;
        private GARBEZOImage mGARBEZOImageIcon;
        private GARBEZOText mGARBEZOTextTips;
        private LoopHorizontalScrollRect mLoopHorizontalScrollRectLoopHorizontalScrollRect;
        private GameObject mBtnUIBtnCommon;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// Each early return leaves the row as it was, and nothing is stored when the activity or
        /// the transport info is missing.
        /// </summary>
        public void RefreshReward(TGS.MailBriefEx mailBriefEx, long activityId)
        {
            if (G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId) == null)
            {
                return;
            }

            var plunderInfo = mailBriefEx?.TitleExtraInfo?.transportExtraInfo;
            if (plunderInfo == null)
            {
                return;
            }

            // This is kept for the detail button, which reads this field rather than the caller's
            // object.
            mBriefEx = mailBriefEx;
            //战报成功 失败
            mGoWin.SetActive(plunderInfo.isWin);
            mGoFail.SetActive(!plunderInfo.isWin);
            //战报为成功时 才展示 征途贡品
            mGoReward.SetActive(plunderInfo.isWin);
            mGARBEZOTextTime.text = UIHelper.FormatTimestamp((long)mailBriefEx.CreateTime);

            var cfg = CActvTransportShip.I(plunderInfo.shipCfgId);
            // A missing ship config stops here. Win/loss and time are already set, but the tips,
            // icon and rewards keep older values.
            if (cfg == null)
            {
                return;
            }
            // For real players, the tip is written in the callback once the player's cached info
            // is available, so it can appear later. For robots, playerId is cast to int and used
            // as a monster config ID for the name.
            if (!plunderInfo.isRobot)
            {
                UIHelper.ShowPlayerBasicCacheInfo(plunderInfo.playerId, mGARBEZOTextTips, null, null, null, "", true,
                    (cache) =>
                    {
                        mGARBEZOTextTips.text = plunderInfo.isWin
                            ? LocalizationMgr.Format("Text_KVK_Transport_Lootable_Record_Win_Tip", cache.ShowRankName)
                            : LocalizationMgr.Format("Text_KVK_Transport_Lootable_Record_Fail_Tips",
                                cache.ShowRankName);
                    });
            }
            else
            {
                var npcName = LocalizationMgr.Get(CUnitConfigMonster.I((int)plunderInfo.playerId).Name);
                mGARBEZOTextTips.text = plunderInfo.isWin
                    ? LocalizationMgr.Format("Text_KVK_Transport_Lootable_Record_Win_Tip", npcName)
                    : LocalizationMgr.Format("Text_KVK_Transport_Lootable_Record_Fail_Tips", npcName);
            }

            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, cfg.Icon);
            mGARBEZOTextTime.text = UIHelper.FormatTimestamp((long)mailBriefEx.CreateTime);
            //item
            ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectLoopHorizontalScrollRect.gameObject, plunderInfo.endowItemDatas);
        }

        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            // The detail window gets a one-entry list at index 0, so it opens on this row's mail,
            // with IsShowUtc set.
            WndMgr.Show<UILedgerDetail>(new UILedgerDetailData()
            {
                MailBriefs = new List<TGS.MailBriefEx>
                {
                    mBriefEx
                },
                Index =0,
                IsShowUtc = true
            },false);
        }

        public UIPlunderOther()
        {
        }

        public UIPlunderOther(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoWin = GameObjectExtensions.FindByFullPath(mGo, "State/Win");
            mGoFail = GameObjectExtensions.FindByFullPath(mGo, "State/Fail");
            mGoReward = GameObjectExtensions.FindByFullPath(mGo, "Content/Reward");
            mGARBEZOTextTime = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Time");
            mGARBEZOImageIcon = GameObjectExtensions.GetComponent<GARBEZOImage>(mGo, "Icon");
            mGARBEZOTextTips = GameObjectExtensions.GetComponent<GARBEZOText>(mGo, "Content/Tips");
            mLoopHorizontalScrollRectLoopHorizontalScrollRect = GameObjectExtensions.GetComponent<LoopHorizontalScrollRect>(mGo, "Content/Reward/Loop Horizontal Scroll Rect");
            mBtnUIBtnCommon = GameObjectExtensions.FindByFullPath(mGo, "UIBtnCommon");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger, false);
        }
    }
}
