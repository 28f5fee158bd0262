/*
 * Shows a mail's season buffs as a list. Show stores the mail, and RefreshView builds a table from
 * buff id to value out of the replay fight info for the mail's own side. The Content child group
 * is then sized to the table's entry count, and BindItemData passes each entry to a BuffItem row,
 * which writes the affix text. When the table ends up empty, the widget hides itself instead.
 */
using System.Collections.Generic;
using System.Linq;
using GARBEZO.UI;
using UnityEngine;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Mail/UILedgerSeasonBuff.prefab")]
    public class UILedgerSeasonBuff : UIWidget
    {
        /// <summary>
        /// One row bound to the "Item" node; it only turns a buff id and value into affix text on
        /// its Desc label.
        /// </summary>
        [UINodeDescribe(typeof(UILedgerSeasonBuff), "Item")]
        class BuffItem : UIWidget
        {
            public BuffItem() : base() { }
            public BuffItem(GameObject go) : base(go) { }

            GARBEZOText mTextDesc;
            public GARBEZOText TextDesc
            {
                get
                {
                    return mTextDesc;
                }
            }


            void OnAutoLoad()
            {
                mTextDesc = mGo.GetComponent<GARBEZOText>("Desc");

            }
            protected sealed override void OnLoad()
            {
                OnAutoLoad();
            }

            public void SetData(int buffId, long buffVal) 
            {
                mTextDesc.text = UIHelper.GetAffixInfo(buffId, buffVal);
            }
        }

        public UILedgerSeasonBuff() : base() { }

        public UILedgerSeasonBuff(GameObject go) : base(go) { }
        GameObject mGoItem;
        ChildGroupController mChildGroupContent;

        void OnAutoLoad()
        {
            mGoItem = mGo.FindByFullPath("Item");
            mChildGroupContent = mGo.GetComponent<ChildGroupController>("Content");
        }

        protected override sealed void OnLoad()
        {
            OnAutoLoad();

            // Registers the row callback once at load; every later RefreshChildCount relies on it
            // to fill each BuffItem.
            mChildGroupContent.AddRefreshBarEvent<BuffItem>(BindItemData);
        }

        TGS.MailDataEx mMailData;

        Dictionary<int, long> mBuffInfos = new Dictionary<int, long>();

        public void Show(TGS.MailDataEx mailDataEx)
        {
            Show();
            mMailData = mailDataEx;
            RefreshView();
        }

        private void RefreshView()
        {
            var cfgMailType = GameCommon.Cfg.CMailType.I(mMailData.MailType);
            // Returns early when the mail type has no config or the mail has no detail info,
            // leaving the previous table, rows and visibility as they were.
            if (cfgMailType == null)
            {
                return;
            }
            if (mMailData.MailTypeDetailInfo == null)
            {
                return;
            }
            var replayInfo = mMailData.MailTypeDetailInfo.replayInfo;
            // The table is cleared only after both checks pass, so each full refresh starts from
            // an empty table.
            mBuffInfos.Clear();
            if (replayInfo != null)
            {
                // isAttacker picks the fight info for the side the mail belongs to.
                var replayFightInfo = mMailData.MailTypeDetailInfo.GetReplayFightInfo(mMailData.MailTypeDetailInfo.battleExtraInfo.isAttacker);
                if (replayFightInfo != null)
                {
                    var showSeasonNumericInfos = replayFightInfo.GetShowSeasonNumericInfos(mMailData.MailTypeDetailInfo.expdSeasonCfgID);
                    foreach (var pair in showSeasonNumericInfos)
                    {
                        // Entries with the same buff id are summed, and GetValueOrDefault yields 0
                        // for a new key: pairs (5, 10) and (5, 20) leave key 5 at 30.
                        mBuffInfos[pair.Item1] = mBuffInfos.GetValueOrDefault(pair.Item1) + pair.Item2;
                    }
                }
            }
            // With no entries the widget hides and returns, so RefreshChildCount is not called for
            // this pass.
            if (mBuffInfos.Count == 0)
            {
                Hide();
                return;
            }

            mChildGroupContent.RefreshChildCount(mBuffInfos.Count);
        }

        void BindItemData(int index, BuffItem model)
        {
            // The index comes from the child group; an index at or past the entry count leaves the
            // row untouched. ElementAt walks the dictionary's enumeration on each call, so row
            // order follows that enumeration.
            if (mBuffInfos.Count > index)
            {
                var pair = mBuffInfos.ElementAt(index);
                model.SetData(pair.Key, pair.Value);
            }
        }
    }
}
