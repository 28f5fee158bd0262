/*
 * Window for an activity that has ended but is still being shown. OnShown loads the activity's
 * online config and passes the activity to the embedded UIActvEndShow widget for the rank list. It
 * chooses between the full and the normal background and fills title, description, time and role
 * through UIHelper.SetActivityBaseInfo. The local-server rank button shows only when
 * GetLocalServerRankID finds a rank id. Both rank buttons open the activity rank view; the local
 * one also passes that rank id.
 */
using GameCommon.Cfg;
using alteria;
using GameCommon;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [Identifier(-1223673010)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvEndShowMain.prefab", "Window", UILabel.NO_DEFINE)]
    public class UIActvEndShowMain : UIBase<UIActivityData>
    {
        long mActivityId;
        int mActivityCfgId;
        int mContentID; //子活动内容ID
        UIActvEndShow mUIActvEndShow;
        int mRankType;

        protected GameObject mGoRole;
        protected GameObject mGoBG;
        protected GameObject mGoTime;
        protected GameObject mGoUIActvEndShow;
        protected GameObject mGoBGFull;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZOImage mGARBEZOImageBG;
        protected GARBEZOText mGARBEZOTextTxtTitle;
        protected EmojiText mEmojiTextTxtDesc;
        protected GARBEZOText mGARBEZOTextTxt;
        protected GARBEZOImage mGARBEZOImageBGFull;
        protected GARBEZOText mRankName;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnBtnRank;
        protected GameObject mBtnLocalBtnRank;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Must follow OnAutoLoad, which finds mGoUIActvEndShow. The widget is added to this
            // window's container.
            mUIActvEndShow = (UIActvEndShow)WidgetContainer.AddSingle<UIActvEndShow>(mGoUIActvEndShow);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            var actvOnlineCfg = CActvOnline.I(mActivityCfgId);
            // Without an online config nothing in the window is updated.
            if (actvOnlineCfg == null)
            {
                return;
            }
            mContentID = actvOnlineCfg.ContentID;
            mRankType = actvOnlineCfg.RankID;
            // Called with default arguments, so the widget takes the rank type from the activity
            // config and shows no self-rank title. Its false result, returned outside the end-show
            // period, is not checked.
            mUIActvEndShow.Show(mActivityId);
            // FullBg decides both which background object is visible and which image receives the
            // activity art.
            mGoBGFull.SetActive(actvOnlineCfg.FullBg);
            mGoBG.SetActive(!actvOnlineCfg.FullBg);
            var targetImg = actvOnlineCfg.FullBg ? mGARBEZOImageBGFull : mGARBEZOImageBG;
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mEmojiTextTxtDesc, mGARBEZOTextTxt, targetImg, mBtnBtnInfo, null, mGoTime,null,mEffectDisplayRole);
            // Uses the key Text_Rank_Name_1 when RankType.ShowServerName is true for this rank
            // type, otherwise Text_Rank_Name_2.
            mRankName.text = GameCommon.Const.RankType.ShowServerName(mRankType) ? "Text_Rank_Name_1" : "Text_Rank_Name_2";
            var rankID = GetLocalServerRankID();
            mBtnLocalBtnRank.SetActive(rankID > 0);
            return;
        }

        /// <summary>
        /// Only lucky wheel and crafting (ActVSmithingExchange) activities map to a ServerRank from
        /// their content config. Every other type, or a missing config, returns 0, which keeps the
        /// local rank button hidden.
        /// </summary>
        private int GetLocalServerRankID()
        {
            var actvOnlineCfg = CActvOnline.I(mActivityCfgId);
            if (actvOnlineCfg == null)
            {
                return 0;
            }

            switch (actvOnlineCfg.ActvType)
            {
                case (int)ActvType.ActivityLuckyWheel:
                    return CActvLuckyWheel.I(actvOnlineCfg.ContentID).ServerRank;
                case (int)ActvType.ActVSmithingExchange:
                    return CActvCrafting.I(actvOnlineCfg.ContentID).ServerRank;
                default:
                    return 0;
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }


        private void OnBtnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Rules are looked up by the online config id, not by the activity id.
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }
        private void OnBtnBtnRankTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            //查看排行榜
            if (mRankType > 0)
            {
                // Reached only when the config gave a positive RankID.
                UIHelper.ShowActivityRank(mActivityId);
            }
        }

        private void OnBtnLocalBtnRankTrigger(GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            // Recomputed from the current config on each click rather than cached in OnShown.
            var local = GetLocalServerRankID();
            if (local > 0)
            {
                UIHelper.ShowActivityRank(mActivityId, local);
            }
        }

        private void OnAutoLoad()
        {
            mGoRole = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Role");
            mGoBG = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG");
            mGoTime = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Animation/Top/Time");
            mGoUIActvEndShow = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Animation/Page_End/UIActvEndShow");
            mGoBGFull = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/BG_Full");
            mEffectDisplayRole = GameObjectExtensions.GetComponent<Utils.EffectDisplay>(base.GameObject, "Root/Role");
            mGARBEZOImageBG = GameObjectExtensions.GetComponent<GARBEZOImage>(base.GameObject, "Root/BG");
            mGARBEZOTextTxtTitle = GameObjectExtensions.GetComponent<GARBEZOText>(base.GameObject, "Root/Animation/Top/txt_title");
            mEmojiTextTxtDesc = GameObjectExtensions.GetComponent<EmojiText>(base.GameObject, "Root/Animation/Top/txt_desc");
            mGARBEZOTextTxt = GameObjectExtensions.GetComponent<GARBEZOText>(base.GameObject, "Root/Animation/Top/Time/txt");
            mGARBEZOImageBGFull = GameObjectExtensions.GetComponent<GARBEZOImage>(base.GameObject, "Root/BG_Full");
            mRankName = GameObjectExtensions.GetComponent<GARBEZOText>(base.GameObject, "Root/Animation/Rank/BtnRank/txt");
            UIHelper.AddListener(EventTriggerType.Click, base.GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(EventTriggerType.Click, base.GameObject, "Root/Animation/Rank/BtnRank", OnBtnBtnRankTrigger, out mBtnBtnRank);
            UIHelper.AddListener(EventTriggerType.Click, base.GameObject, "Root/Animation/Rank/LocalBtnRank", OnBtnLocalBtnRankTrigger, out mBtnLocalBtnRank);
        }
    }
}
