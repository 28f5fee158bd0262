/*
 * Shows a paged gallery of hero sticker configs, either for one hero group or for all stickers,
 * and either for the local player or for another player's data passed in Data.otherData. OnLoad
 * wraps a fixed number of sticker slots, HeroStickersShowNumber, which are found by name under
 * Content. OnShown resolves the hero group, picks the red-point source, resets to the first page
 * and calls RefreshView. RefreshView rebuilds the ordered id list, the title, the points display
 * and the page count. RefreshStickerItem then binds the current page's slice to the slots, and
 * RefreshBtnRed updates the page arrows and their red dots. Hero gain, star-up, skin and
 * sticker-unlock events trigger a full rebuild only when viewing the player's own data; the page
 * arrows redraw only the slice.
 */
using System;
using System.Collections.Generic;
using alteria;
using Logic;
using UnityEngine;
using UI;
using Framework;
using GameCommon;
using GARBEZO;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameCommon.Task;
using GARBEZO.Localization;
using UI;
using GARBEZO.UI;
using UnityEngine.UI;
using Utils;


namespace UI
{
    [Identifier(-94429127)]
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroStickers.prefab", "Window", UILabel.LR)]
    public class UIHeroStickers : UIBase<UIHeroStickersData>
    {

        /// <summary>
        /// Ordered ids across all pages; on page p, slot i shows the entry at p *
        /// HeroStickersShowNumber + i.
        /// </summary>
        private List<int> mHeroStickerCfgIds = new List<int>();
        protected UnityEngine.GameObject mGoUIStickerTemplate;
        protected UnityEngine.GameObject mGoAllButtons;
        protected UnityEngine.GameObject mGoTxtTitle;
        protected UnityEngine.GameObject mGoContent;
        protected UnityEngine.GameObject mGoBg;
        protected UnityEngine.GameObject mGoGameObject;
        protected UnityEngine.GameObject mGoTxtNoStickers;
        protected UnityEngine.GameObject mGoLeftRed;
        protected UnityEngine.GameObject mGoRightRed;
        protected UnityEngine.GameObject mGoButtonBoard;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtPoints;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtPage;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageBg;
        protected UnityEngine.GameObject mBtnBtnClose;
        protected UnityEngine.GameObject mBtnBtnLookAll;
        protected UnityEngine.GameObject mBtnLightPointBtn;
        protected UnityEngine.GameObject mBtnBtnPrevious;
        protected UnityEngine.GameObject mBtnBtnNext;
        protected UnityEngine.GameObject mBtnBtnStickersList;
        /// <summary>
        /// Zero-based current page, reset to 0 by OnShown and by the look-all button.
        /// </summary>
        private int mPage;
        /// <summary>
        /// Set by RefreshView only when there are stickers, and then always at least 1.
        /// </summary>
        private int mTotalPage;
        /// <summary>
        /// A value above 0 limits the list to that hero group; the look-all button sets it to 0 to
        /// show every sticker.
        /// </summary>
        private int mHeroGroupId;
        private UIWidgetList<UIStickerTemplate> mStickerTemplates;
        
        private void OnAutoLoad()
        {
            mGoUIStickerTemplate = GameObject.FindByFullPath("Root/Animation/GameObject/Content/UIStickerTemplate");
            mGoAllButtons = GameObject.FindByFullPath("Root/Content/AllButtons");
            mGoTxtTitle = GameObject.FindByFullPath("Root/Animation/sp_top/TxtTitle");
            mGoContent = GameObject.FindByFullPath("Root/Animation/GameObject/Content");
            // The same Bg node is also resolved as mGARBEZOImageBg below; this GameObject carries
            // the red point, and the image shows the points-level background.
            mGoBg = GameObject.FindByFullPath("Root/Animation/LightPointBtn/Bg");
            mGoGameObject = GameObject.FindByFullPath("Root/Animation/GameObject");
            mGoTxtNoStickers = GameObject.FindByFullPath("Root/Txt_NoStickers");
            mGoLeftRed = GameObject.FindByFullPath("Root/BtnSwitch/BtnPrevious/Red");
            mGoRightRed = GameObject.FindByFullPath("Root/BtnSwitch/BtnNext/Red");
            mGoButtonBoard = GameObject.FindByFullPath("Root/Content/ButtonBoard");
            mGARBEZOTextTxtPoints = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/LightPointBtn/Txt_Points");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/sp_top/TxtTitle");
            mGARBEZOTextTxtPage = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/GameObject/Txt_Page");
            mGARBEZOImageBg = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/LightPointBtn/Bg");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Content/AllButtons/btnLookAll", OnBtnBtnLookAllTrigger, out mBtnBtnLookAll);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/LightPointBtn", OnBtnLightPointBtnTrigger, out mBtnLightPointBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BtnSwitch/BtnPrevious", OnBtnBtnPreviousTrigger, out mBtnBtnPrevious);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BtnSwitch/BtnNext", OnBtnBtnNextTrigger, out mBtnBtnNext);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Content/ButtonBoard/BtnStickersList", OnBtnBtnStickersListTrigger, out mBtnBtnStickersList);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mStickerTemplates = WidgetContainer.AddList<UIStickerTemplate>(mGoUIStickerTemplate, mGoUIStickerTemplate.transform as RectTransform);
            // Slots follow Unity's duplicate naming: with 3 slots the names are
            // "UIStickerTemplate", "UIStickerTemplate (1)" and "UIStickerTemplate (2)", so the
            // prefab must hold at least HeroStickersShowNumber such children under Content.
            for (int i = 0; i < CConstCfg.Instance.HeroStickersShowNumber; i++)
            {
                var cellName = i == 0 ? "UIStickerTemplate" : $"UIStickerTemplate ({i})";
                var step = mGoContent.FindByFullPath(cellName);
                mStickerTemplates.Add(step);
            }
        }

        protected override void OnShown()
        {
            base.OnShown();
            mHeroGroupId = HeroUtils.GetHeroGroupIDByCfgID(Data.heroId);
            // The points red dot tracks HeroStickerPoints only for the player's own view; another
            // player's view gets None so no dot is shown for it.
            if (Data.otherData == null)
            {
                RedPointComponentHelper.AddRedPoint(mGoBg, Red.RedPointType.HeroStickerPoints);
            }
            else                     
            {
                RedPointComponentHelper.AddRedPoint(mGoBg, Red.RedPointType.None);
            }
            
            // Each show starts at the first page, because the list can differ from the last time
            // the window was shown.
            mPage = 0;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

                protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Each handler below returns early when showing another player's data, since these
                // events concern the local player.
                GameEvent.EventMgr.I.RegisterEvent<ErrorCode, int, long>(GameEvent.TEventType.GainHero, OnGainHero, this);
                GameEvent.EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(GameEvent.TEventType.HeroStarUp, OnHeroStarUp, this);
                GameEvent.EventMgr.I.RegisterEvent<Dictionary<int, long>>(GameEvent.TEventType.RefreshHeroSkinUI, OnRefreshHeroSkinUI, this);
                GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.HeroStickerUnlock, OnHeroStickerUnlock, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                GameEvent.EventMgr.I.UnregisterEvent(this);
            }
            
            private void OnHeroStickerUnlock(int heroStickerCfgId, int points)
            {
                if (Data.otherData != null)
                {
                    return;
                }

                RefreshView();
            }

            private void OnRefreshHeroSkinUI(Dictionary<int, long> unlockSkins)
            {
                if (Data.otherData != null)
                {
                    return;
                }

                RefreshView();
            }

            private void OnHeroStarUp(long heroID, ErrorCode errorCode, int fromStar, int toStar)
            {
                if (Data.otherData != null)
                {
                    return;
                }

                // Refreshes only when errorCode evaluates true through its boolean conversion.
                if (!errorCode)
                {
                    return;
                }

                RefreshView();
            }

            private void OnGainHero(ErrorCode errorCode, int heroCfgId, long heroId)
            {
                if (Data.otherData != null)
                {
                    return;
                }

                if (!errorCode)
                {
                    return;
                }

                RefreshView();
            }

            private void RefreshView()
            {
                // The look-all controls appear only in the player's own view while a specific
                // group is selected.
                mGoAllButtons.SetActive(mHeroGroupId > 0 && Data.otherData == null);
                mHeroStickerCfgIds.Clear();
                if (Data.otherData != null)
                {
                    mGARBEZOTextTxtTitle.text = LocalizationMgr.Format("Text_HeroStickers_Title2", Data.otherData.playerName);
                    // Another player's ids are used as given, without the CheckCanShowHeroSticker
                    // filter used for the local player.
                    mHeroStickerCfgIds.AddRange(Data.otherData.unlockedHeroStickerIds);
                    mBtnBtnStickersList.SetActive(Data.otherData.stickerBoardInfos.Count > 0);
                }
                else
                {
                    var stickerMeta = Logic.G.Player.GetMeta<HeroStickerMeta>();

                    // The temporary list is taken from Unity's collection pool and returned when
                    // the using block ends.
                    using (UnityEngine.Pool.CollectionPool<List<int>, int>.Get(out var tmp))
                    {
                        if (mHeroGroupId > 0)
                        {
                            mGARBEZOTextTxtTitle.text = LocalizationMgr.Format("Text_HeroStickers_Title1", LocalizationMgr.Get(CHero.I(mHeroGroupId)?.Name ?? ""));
                            // A group with no entry in Hero2SortIdList leaves tmp empty, which
                            // leads to the no-stickers state.
                            if (CHeroStickers.Instance.Hero2SortIdList.TryGetValue(mHeroGroupId, out var stickersList))
                            {
                                tmp.AddRange(stickersList.Vals);
                            }
                        }
                        else
                        {
                            mGARBEZOTextTxtTitle.text = "Text_HeroStickers_Title";
                            tmp.AddRange(CHeroStickers.Instance.SortIdList);
                        }

                        // The sticker-list button appears once the number of entries in
                        // HeroStickers reaches the UnlockStickerBoard threshold.
                        mBtnBtnStickersList.SetActive(stickerMeta.HeroStickers.Count >= CConstCfg.Instance.UnlockStickerBoard);

                        if (tmp.Count > 0)
                        {
                            foreach (var id in tmp)
                            {
                                // Keeps the config's sort order and drops any id that
                                // CheckCanShowHeroSticker rejects.
                                if (stickerMeta.CheckCanShowHeroSticker(CHeroStickers.I(id)))
                                {
                                    mHeroStickerCfgIds.Add(id);
                                }
                            }
                        }
                    }
                }

                var point = Data.otherData == null ? Logic.G.Player.GetMeta<HeroStickerMeta>().HeroStickerPoints : Data.otherData.heroStickerPoints;
                mGARBEZOTextTxtPoints.text = point.ToString();
                // Maps the point total to a CLightPointsLevel config whose DKBG key sets the
                // background of the points button.
                var cfgId = Utils.HeroStickerUtils.GetStickerPointCfgId(point);
                var cfg = CLightPointsLevel.I(cfgId);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageBg, cfg.DKBG, false);

                // With nothing to show, the page text reads "1/1" and both arrows are hidden;
                // mPage and mTotalPage are left as they were.
                if (mHeroStickerCfgIds.Count <= 0)
                {
                    mGoGameObject.SetActive(false);
                    mGoTxtNoStickers.SetActive(true);
                    mGARBEZOTextTxtPage.text = "1/1";
                    mBtnBtnPrevious.SetActive(false);
                    mBtnBtnNext.SetActive(false);
                    return;
                }

                // Ceiling division: with 6 slots per page and 13 ids, (13 + 5) / 6 = 3 pages.
                mTotalPage = (mHeroStickerCfgIds.Count + (CConstCfg.Instance.HeroStickersShowNumber - 1)) / CConstCfg.Instance.HeroStickersShowNumber;
                mTotalPage = Math.Max(mTotalPage, 1);
                mGoGameObject.SetActive(true);
                mGoTxtNoStickers.SetActive(false);
                // The page counter is shown only when there is more than one page.
                mGARBEZOTextTxtPage.gameObject.SetActive(mTotalPage > 1);
                RefreshStickerItem();
            }

            private void RefreshStickerItem()
            {
                mGARBEZOTextTxtPage.text = $"{mPage + 1}/{mTotalPage}";
                for (int i = 0; i < CConstCfg.Instance.HeroStickersShowNumber; i++)
                {
                    // Example: page 1 with 6 slots per page and slot i = 2 gives index 8; slots
                    // past the end of the list are hidden.
                    int index = mPage * CConstCfg.Instance.HeroStickersShowNumber + i;
                    if (index < mHeroStickerCfgIds.Count)
                    {
                        mStickerTemplates[i].Show();
                        // The slot receives the absolute index and the full list, plus a flag that
                        // is true when showing another player's data.
                        mStickerTemplates[i].BindData(mHeroStickerCfgIds[index], index, mHeroStickerCfgIds, Data.otherData != null);
                    }
                    else
                    {
                        mStickerTemplates[i].Hide();
                    }
                }

                RefreshBtnRed();
            }

            private void RefreshBtnRed()
            {
                // The arrows are shown from the page position alone; the red dots below are reset
                // first and lit only in the player's own view.
                mBtnBtnPrevious.SetActive(mPage > 0);
                mBtnBtnNext.SetActive(mPage < mTotalPage - 1);
                mGoLeftRed.SetActive(false);
                mGoRightRed.SetActive(false);
                if (Data.otherData != null)
                {
                    return;
                }
                
                var stickerMeta = Logic.G.Player.GetMeta<HeroStickerMeta>();
                if (mPage > 0)
                {
                    // The left dot lights if any sticker on an earlier page, at indices 0 to mPage
                    // * N - 1, can be unlocked; stickers on the current page are not checked.
                    for (int i = 0; i < mPage * CConstCfg.Instance.HeroStickersShowNumber; i++)
                    {
                        if (stickerMeta.CheckCanUnlockHeroSticker(mHeroStickerCfgIds[i]))
                        {
                            mGoLeftRed.SetActive(true);
                            break;
                        }
                    }
                }
                
                if (mPage < mTotalPage - 1)
                {
                    // The right dot checks every id from the first index of the next page to the
                    // end of the list.
                    for (int i = (mPage + 1) * CConstCfg.Instance.HeroStickersShowNumber; i < mHeroStickerCfgIds.Count; i++)
                    {
                        if (stickerMeta.CheckCanUnlockHeroSticker(mHeroStickerCfgIds[i]))
                        {
                            mGoRightRed.SetActive(true);
                            break;
                        }
                    }
                }
            }
            private void OnBtnLightPointBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data) {
                if (Data.otherData != null)
                {
                    return;
                }
                // The points-level window opens only from the player's own view.
                WndMgr.Show<UIPointLevel>();
            }

            private void OnBtnBtnStickersListTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data) {
                // Passes the same Data, including any otherData, so the board shows the same
                // player's stickers.
                WndMgr.Show<StickerBoard>(this.Data);
            }

            private void OnBtnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data) {
                CloseSelf();
            }

            private void OnBtnBtnLookAllTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data) {
                // Setting the group to 0 makes RefreshView take the all-stickers branch and hide
                // AllButtons; Data.heroId is unchanged, so the next OnShown restores the group.
                mHeroGroupId = 0;
                mPage = 0;
                RefreshView();
            }

            private void OnBtnBtnPreviousTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data) {
                // Clicks at either edge are ignored; paging redraws only the current slice and
                // does not rebuild the list.
                if (mPage <= 0)
                {
                    return;
                }

                mPage--;
                RefreshStickerItem();
            }

            private void OnBtnBtnNextTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data) {
                if (mPage >= mTotalPage - 1)
                {
                    return;
                }
                mPage++;
                RefreshStickerItem();
            }
    }
}
