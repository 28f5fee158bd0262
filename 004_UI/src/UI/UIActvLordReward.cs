/*
 * Drives a full-screen window that previews what a KVK config entry grants. It shows the linked
 * player title's name and icon, four item reward groups and the title's affix buffs. OnLoad hooks
 * a provider callback to each ChildGroupController. RefreshView then caches the preview lists
 * before setting each group's child count, so the callbacks index lists that already match.
 * OnHidden zeroes all counts, and the return button closes the window.
 */
namespace UI
{
    using System.Collections.Generic;
    using System;
    using UnityEngine.UI;
    using GameCommon;
    using GameCommon.Cfg;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using GameCommon.Endow;
    using alteria;
    using GARBEZO;
    using GARBEZO.Localization;

    /// <summary>
    /// Window input; actvKvkCfgID is the key looked up in the CActvKvk config.
    /// </summary>
    public class UIActvLordRewardData : UIData
    {
        public int actvKvkCfgID;
    }

    [Identifier(-1743685201)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvKvk/UIActvLordReward.prefab", "Window", UILabel.FullScreen)]
    public class UIActvLordReward : UIBase<UIActvLordRewardData>
    {
        /// <summary>
        /// Cached preview lists that the provider callbacks index by position. Each must be
        /// assigned before its group's RefreshChildCount.
        /// </summary>
        IReadOnlyList<EndowItemData> mDressEndowItemDatas;
        IReadOnlyList<EndowItemData> mExclusiveEndowItemDatas;
        IReadOnlyList<EndowItemData> mUnionRewardEndowItemDatas;
        IReadOnlyList<EndowItemData> mRewardEndowItemDatas;
        /// <summary>
        /// Affix id and value pairs for the buff group, cleared and refilled on every refresh.
        /// </summary>
        private List<(int, long)> mBuffs = new List<(int, long)>();

        protected GameObject mGoBuffTemplate;
        protected ChildGroupController mChildGroupDress;
        protected ChildGroupController mChildGroupExclusive;
        protected ChildGroupController mChildGroupReward;
        protected ChildGroupController mChildGroupBuff;
        protected ChildGroupController mChildGroupUnionReward;
        protected UnityEngine.UI.Image mImageIcon;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected GameObject mBtnReturn;

        /// <summary>
        /// One buff row built from the BuffTemplate node: a localized affix name on the left and
        /// its formatted value on the right.
        /// </summary>
        [UINodeDescribe(typeof(UIActvLordReward), "Root/Animation/Page/ContentList/Viewport/Content/Content3/Buff/BuffTemplate")]
        private class BuffItem : UIWidget
        {
            //UI控件
            private GARBEZO.UI.GARBEZOText mTextBuffName;
            private GARBEZO.UI.GARBEZOText mTextBuffValue;

            public BuffItem()
            {
            }

            public BuffItem(GameObject go)
            {
                base.GameObject = go;
            }

            public GARBEZO.UI.GARBEZOText TextBuffName => mTextBuffName;
            public GARBEZO.UI.GARBEZOText TextBuffValue => mTextBuffValue;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void BindData(int buffID, long buffVal)
            {
                var name = LocalizationMgr.Get(UIHelper.GetAffixName(buffID));
                mTextBuffName.text = name;

               string val = UIHelper.GetAffixShowVal(buffID, buffVal, true);
                mTextBuffValue.text = val;
            }

            private void OnAutoLoad()
            {
                mTextBuffName = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "TextLeft");
                mTextBuffValue = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "TextRight");
            }
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // Each group calls its provider with a child index and its widget whenever its child
            // count is refreshed.
            mChildGroupDress.AddRefreshBarEvent<UIItemTemplate>(ProvideDressData);
            mChildGroupExclusive.AddRefreshBarEvent<UIItemTemplate>(ProvideExclusiveData);
            mChildGroupUnionReward.AddRefreshBarEvent<UIItemTemplate>(ProvideUnionRewardData);
            mChildGroupReward.AddRefreshBarEvent<UIItemTemplate>(ProvideRewardData);
            mChildGroupBuff.AddRefreshBarEvent<BuffItem>(ProvideBuffData);


        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        /// <summary>
        /// Dropping every group to zero children keeps items from an earlier config from showing on
        /// the next open.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();

            mChildGroupDress.RefreshChildCount(0);
            mChildGroupExclusive.RefreshChildCount(0);
            mChildGroupUnionReward.RefreshChildCount(0);
            mChildGroupReward.RefreshChildCount(0);
            mChildGroupBuff.RefreshChildCount(0);
        }

        //注册事件
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        /// <summary>
        /// Removes any event registrations owned by this window; RegisterEvent adds none of its
        /// own.
        /// </summary>
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Returns without change when the config id is unknown, so the previous content remains.
        /// </summary>
        private void RefreshView()
        {
            var kvkCfg = GameCommon.Cfg.CActvKvk.I(Data.actvKvkCfgID);
            if (kvkCfg == null)
            {
                return;
            }

            // The title name and icon both come from the CPlayerTitle entry referenced by the KVK
            // config.
            mGARBEZOTextTxtTitle.text = GameCommon.Cfg.CPlayerTitle.I(kvkCfg.PlayerTitleID).Name;
            UIHelper.SetImageWithDisplayKey(mImageIcon, GameCommon.Cfg.CPlayerTitle.I(kvkCfg.PlayerTitleID).DKIcon, false);

            // Each reward field is expanded to preview items, and the matching group is sized to
            // that count. Dress rewards go to Content1, item rewards to Content2, guild-win
            // rewards to Content5 and world rewards to Content4.
            mDressEndowItemDatas = EndowHelper.GetPreviewEndowItems(kvkCfg.SkinReward, false);
            mChildGroupDress.RefreshChildCount(mDressEndowItemDatas.Count);

            mExclusiveEndowItemDatas = EndowHelper.GetPreviewEndowItems(kvkCfg.ItemReward, false);
            mChildGroupExclusive.RefreshChildCount(mExclusiveEndowItemDatas.Count);

            mUnionRewardEndowItemDatas = EndowHelper.GetPreviewEndowItems(kvkCfg.WinGuildReward, false);
            mChildGroupUnionReward.RefreshChildCount(mUnionRewardEndowItemDatas.Count);

            mRewardEndowItemDatas = EndowHelper.GetPreviewEndowItems(kvkCfg.WorldReward, false);
            mChildGroupReward.RefreshChildCount(mRewardEndowItemDatas.Count);


            //更新Buff
            mBuffs.Clear();
            // A missing title entry leaves mBuffs empty, so the buff group gets zero children
            // rather than failing. Affix values are widened to long to match BindData.
            var cfg = CPlayerTitle.I(kvkCfg.PlayerTitleID);
            if (cfg != null)
            {
                foreach (var kv in cfg.AffixInfos)
                {
                    mBuffs.Add((kv.Key, (long)kv.Value));
                }
            }
            mChildGroupBuff.RefreshChildCount(mBuffs.Count);
        }

        /// <summary>
        /// The index stays in range because the group's count was set from this same list in
        /// RefreshView.
        /// </summary>
        private void ProvideDressData(int index, UIItemTemplate model)
        {
            model.ItemUnitView.Refresh(mDressEndowItemDatas[index]);
        }

        private void ProvideExclusiveData(int index, UIItemTemplate model)
        {
            model.ItemUnitView.Refresh(mExclusiveEndowItemDatas[index]);
        }

        private void ProvideUnionRewardData(int index, UIItemTemplate model)
        {
            model.ItemUnitView.Refresh(mUnionRewardEndowItemDatas[index]);
        }

        private void ProvideRewardData(int index, UIItemTemplate model)
        {
            model.ItemUnitView.Refresh(mRewardEndowItemDatas[index]);
        }

        private void ProvideBuffData(int index, BuffItem model)
        {
            // Item1 is the affix id and Item2 its value, in the order the title's AffixInfos were
            // enumerated.
            model.BindData(mBuffs[index].Item1, mBuffs[index].Item2);
        }


        private void OnBtnReturnTrigger(GameObject go,PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoBuffTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Animation/Page/ContentList/Viewport/Content/Content3/Buff/BuffTemplate");
            mChildGroupDress = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(base.GameObject, "Root/Animation/Page/ContentList/Viewport/Content/Content1/Content");
            mChildGroupExclusive = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(base.GameObject, "Root/Animation/Page/ContentList/Viewport/Content/Content2/Content");
            mChildGroupReward = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(base.GameObject, "Root/Animation/Page/ContentList/Viewport/Content/Content4/Content");
            mChildGroupBuff = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(base.GameObject, "Root/Animation/Page/ContentList/Viewport/Content/Content3/Buff");
            mChildGroupUnionReward = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(base.GameObject, "Root/Animation/Page/ContentList/Viewport/Content/Content5/Content");
            mImageIcon = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.Image>(base.GameObject, "Root/Animation/Page/ContentList/Viewport/Content/Content0/Icon");
            mGARBEZOTextTxtTitle = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/Animation/Page/ContentList/Viewport/Content/Content0/Icon/txt_title");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/Animation/Bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
        }
    }

}
