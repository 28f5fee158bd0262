/*
 * Renders one slot of a ranking chart: either a player with a hero portrait or an alliance with
 * its symbol, plus score, name and a thumbs-up button with its count. Show resets every optional
 * node and then, for a positive id, fills the slot from the rank config and from cached player or
 * alliance info delivered through callbacks. The thumbs-up count lives in a field that the
 * callbacks seed and OnRankThumbsUp increments. Clicking the upvote button requests a thumbs-up,
 * and clicking the root opens the player or alliance info for the shown entry.
 */
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using RankType = GameCommon.Const.RankType;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using alteria;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Rank/TopChartTemplate.prefab")]
    public class TopChartTemplate : UIWidget
    {
        private GameObject mGoIconAllianceSymbol;
        private GameObject mGoRole;
        private GameObject mGoImgScore;
        private GameObject mGoTxtNone;
        private GameObject mGoBtnUpvote;
        private GameObject mGoTxtName;
        private GameObject mGoRoleImg;
        private GameObject mGoInfo;
        private EffectDisplay mEffectDisplayRole;
        private GARBEZOImage mGARBEZOImageImgScore;
        private GARBEZOText mGARBEZOTextTxtScore;
        private GARBEZOText mGARBEZOTextTxtNum;
        private GARBEZOText mGARBEZOTextTxtName;
        private GARBEZOImage mGARBEZOUpvoteImageIcon;
        private GARBEZOImage mGARBEZOImageRoleImg;

        private GameObject mBtnUpvote;

        /// <summary>
        /// Set by Show and read by the event handler and both click handlers, which expect Show to
        /// have run first.
        /// </summary>
        private int mRankType;

        //展示的节点数据
        private RankSlotItemData mData;
        private UIAllianceSymbolUnit mSymbolUnit;
        /// <summary>
        /// Holds the received thumbs-up total for this slot. It is seeded from the cache callback
        /// in Show and increased in OnRankThumbsUp, so a total of 41 plus an event count of 1
        /// displays 42.
        /// </summary>
        private int mBeRankThumbsUpCount;

        public TopChartTemplate()
        {

        }

        public TopChartTemplate(GameObject go)
        {
            this.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoIconAllianceSymbol = this.mGo.FindByFullPath("Root/IconAllianceSymbol");
            mGoRole = this.mGo.FindByFullPath("Root/mask/Role");
            mGoImgScore = this.mGo.FindByFullPath("Root/Info/Score/ImgScore");
            mGoTxtNone = this.mGo.FindByFullPath("Root/TxtNone");
            mGoBtnUpvote = this.mGo.FindByFullPath("Root/BtnUpvote");
            mGoTxtName = this.mGo.FindByFullPath("Root/Info/TxtName");
            mGoRoleImg = this.mGo.FindByFullPath("Root/mask/RoleImg");
            mGoInfo = this.mGo.FindByFullPath("Root/Info");
            mEffectDisplayRole = this.mGo.GetComponent<EffectDisplay>("Root/mask/Role");
            mGARBEZOImageImgScore = this.mGo.GetComponent<GARBEZOImage>("Root/Info/Score/ImgScore");
            mGARBEZOTextTxtScore = this.mGo.GetComponent<GARBEZOText>("Root/Info/Score/TxtScore");
            mGARBEZOTextTxtNum = this.mGo.GetComponent<GARBEZOText>("Root/BtnUpvote/TxtNum");
            mGARBEZOTextTxtName = this.mGo.GetComponent<GARBEZOText>("Root/Info/TxtName");
            mGARBEZOUpvoteImageIcon = this.mGo.GetComponent<GARBEZOImage>("Root/BtnUpvote/icon");
            mGARBEZOImageRoleImg = this.mGo.GetComponent<GARBEZOImage>("Root/mask/RoleImg");
            mBtnUpvote = this.mGo.FindByFullPath("Root/BtnUpvote");

            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mBtnUpvote, this.OnBtnUpvoteTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The alliance symbol sub-widget is created once here and reused by every Show for
            // alliance rows.
            mSymbolUnit = (UIAllianceSymbolUnit)this.WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoIconAllianceSymbol);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mGo, this.OnBtnRootTrigger);
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<int, long, int>(TEventType.OnRankThumbsUp, this.OnRankThumbsUp, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Every optional node is switched off and the spine key is cleared first, so a reused
        /// template never shows leftovers from a previous entry. An id of zero or below means an
        /// empty slot.
        /// </summary>
        public void Show(int rankType, RankSlotItemData data, bool isGloryRank)
        {
            Show();

            mRankType = rankType;
            mData = data;
            mGoIconAllianceSymbol.SetActive(false);
            long id = data.id;
            mGoTxtNone.SetActive(false);
            mGoTxtName.SetActive(false);
            mGoImgScore.SetActive(false);
            mGoBtnUpvote.SetActive(false);
            mGoRoleImg.SetActive(false);
            mGoInfo.SetActive(false);
            mEffectDisplayRole.DisplayKey = string.Empty;
            if (id > 0)
            {
                mGoInfo.SetActive(true);
                mGoTxtName.SetActive(true);

                UIHelper.ShowRankScore(mGARBEZOTextTxtScore, rankType, data.score);

                var cfg = GameCommon.Cfg.CRankCfg.I(rankType);
                // The score icon node is shown only when the rank config names an icon.
                mGoImgScore.SetActive(!string.IsNullOrEmpty(cfg.RankScoreIcon));
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageImgScore, cfg.RankScoreIcon);
                // The upvote button is visible only when the config allows upvotes. Its icon is
                // grayed when the meta check for one thumbs-up does not return success.
                mGoBtnUpvote.SetActive(cfg.Upvate);
                RedPointComponentHelper.AddRedPoint(mGoBtnUpvote, Red.RedPointType.GloryRankThumbsUp, mRankType, redPointMode: Red.RedPointMode.Point);

                //点赞
                if (cfg.Upvate)
                {
                    var thumbsUpMeta = G.Player.GetMeta<ThumbsUpMeta>();
                    var retErrCode = thumbsUpMeta.CheckCanRankThumbsUp(rankType, id, 1, isGloryRank);
                    UIHelper.SetGray(mGARBEZOUpvoteImageIcon, retErrCode != ErrCodeCommon.ErrCodeSuccess);
                }

                // This is computed once and passed to both cache lookups. Any rank type outside
                // PlayerRankTypes is treated as an alliance rank.
                var showServerName = RankType.ShowServerName(rankType);
                //个人排行榜
                if (RankType.PlayerRankTypes.Contains(rankType))
                {
                    UIHelper.ShowPlayerBasicCacheInfo(id, mGARBEZOTextTxtName, null, null, null,
                        "", true, (playerCache) =>
                    {
                        // Runs when the player cache arrives. The hero skin's spine key is
                        // preferred; when the skin or its key is missing, the spine stays empty
                        // and the static full-body image is shown instead.
                        var cfg = CHeroSkin.I(playerCache.playerHeroDisplay);
                        string dyKey = cfg?.DKSpine ?? string.Empty;
                        mEffectDisplayRole.DisplayKey = dyKey;
                        mGoRoleImg.SetActive(string.IsNullOrEmpty(dyKey));
                        if (string.IsNullOrEmpty(dyKey))
                        {
                            UIHelper.SetImageWithDisplayKey(mGARBEZOImageRoleImg, cfg?.DKFullbody ?? string.Empty);
                        }

                        // The count is read per rank type, so the same player can show different
                        // totals on different charts.
                        mBeRankThumbsUpCount = playerCache.GetRankTotalBeThumbsUpCounts(this.mRankType);
                        mGARBEZOTextTxtNum.text = UIHelper.ThreeDigitsCommaSeparated(mBeRankThumbsUpCount);
                    }, "", "", showServerName: showServerName);
                }
                //联盟排行榜
                else
                {
                    // This is the only path that turns the symbol node on. mSymbolUnit is handed
                    // to the lookup along with the name text.
                    mGoIconAllianceSymbol.SetActive(true);
                    UIHelper.ShowUnionBasicCacheInfo(id, mGARBEZOTextTxtName, mSymbolUnit, null, "", (unionCache) =>
                    {
                        // The alliance callback writes name and server id back into the data it was
                        // looked up for; the upvote request and the info popup read the server id
                        // from there.
                        data.ShowName = showServerName ? unionCache.ShowServerName : unionCache.ShowName;
                        data.serverId = unionCache.serverId;
                        mBeRankThumbsUpCount = unionCache.GetRankTotalBeThumbsUpCounts(this.mRankType);
                        mGARBEZOTextTxtNum.text = UIHelper.ThreeDigitsCommaSeparated(mBeRankThumbsUpCount);
                    }, showServerName: showServerName);
                }
            }
            //无数据
            else
            {
                // For an empty slot, only the none text shows and the count text is blanked, while
                // mBeRankThumbsUpCount keeps its previous value.
                mGoTxtNone.SetActive(true);
                this.mGARBEZOTextTxtNum.text = "";
            }
        }

        /// <summary>
        /// Every slot receives every thumbs-up event, and only the slot whose rank type and target
        /// id both match adds the event's count. The gray state is rechecked for any event,
        /// matching or not, so all visible buttons follow the meta's current check.
        /// </summary>
        private void OnRankThumbsUp(int rankType, long targetID, int count)
        {
            if (targetID == mData.id && rankType == mRankType)
            {
                mBeRankThumbsUpCount += count;
                mGARBEZOTextTxtNum.text = UIHelper.ThreeDigitsCommaSeparated(mBeRankThumbsUpCount);
            }

            var ret = G.Player.GetMeta<ThumbsUpMeta>().CheckCanRankThumbsUp(mRankType, mData.id, 1, false);
            UIHelper.SetGray(mGARBEZOUpvoteImageIcon, ret != ErrCodeCommon.ErrCodeSuccess);
        }

        private void OnBtnUpvoteTrigger(GameObject go, PointerEventData data)
        {
            var thumbsUpMeta = G.Player.GetMeta<ThumbsUpMeta>();
            // For alliances, the server id passed here is the one the cache callback wrote into
            // mData. A failed check pops the error tip, and the count changes only through the
            // OnRankThumbsUp event.
            var retErrCode = thumbsUpMeta.ReqRankThumbsUp(mRankType, mData.id, mData.serverId, 1);
            if (retErrCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(retErrCode);
            }
        }

        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            // Empty slots ignore clicks. Player rows open by id alone, while alliance rows also
            // need the server id.
            if (mData.id <= 0)
                return;

            //个人排行榜
            if (RankType.PlayerRankTypes.Contains(mRankType))
            {
                UIHelper.ShowPlayerInfo(mData.id);
            }
            //联盟排行榜
            else
            {
                UIHelper.ShowUnionInfo(mData.id, mData.serverId);
            }
        }
    }
}
