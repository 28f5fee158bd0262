/*
 * Compares buff values between the own side and the enemy, read from the battle replay in a mail.
 * RefreshView collects buffs from both sides into two dictionaries keyed by buff id, left value
 * from the own side and right value from the enemy. Entries whose third tuple item is false fill
 * the Content list, one row per entry bound through BindItemData; the rest are kept for the More
 * popup, which receives both sets. Each row colours the side with the larger absolute value green.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon.Cfg;
using TGS;
using TMPro;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/Mail/UILedgerBuff.prefab")]
    public class UILedgerBuff : UIWidget
    {
        private MailDataEx mMailData;
        /// <summary>
        /// Buffs shown in the Content list; the row index maps to the dictionary's enumeration
        /// order.
        /// </summary>
        private Dictionary<int, BuffCompareData> mBuffCompareDatas = new Dictionary<int, BuffCompareData>();
        /// <summary>
        /// Buffs shown only in the More popup, after the entries of the main list.
        /// </summary>
        private Dictionary<int, BuffCompareData> mAllBuffCompareDatas = new Dictionary<int, BuffCompareData>();
        #region Auto Attributes

        #region Variables

        private GameObject mGoItem;
        private ChildGroupController mChildGroupContent;
        private GameObject mBtnMore;

        #endregion

        public GameObject GoItem { get { return mGoItem; } }
        public ChildGroupController ChildGroupContent { get { return mChildGroupContent; } }
        public GameObject BtnMore { get { return mBtnMore; } }

        public UILedgerBuff()
        {
        }

        public UILedgerBuff(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoItem = mGo.FindByFullPath("Item");
            mChildGroupContent = mGo.GetComponent<ChildGroupController>("Content");
            mBtnMore = mGo.FindByFullPath("More/Btn");
            // The More button opens the popup with both dictionaries.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnMore, OnBtnMoreTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // RefreshChildCount sets the row count, and this callback fills each BuffItem row by
            // its index.
            this.mChildGroupContent.AddRefreshBarEvent<BuffItem>(this.BindItemData);
        }

        protected override void OnHide()
        {
            base.OnHide();
        }

        #endregion

        public void Show(MailDataEx mailDataEx)
        {
            Show();
            mMailData = mailDataEx;
            RefreshView();
        }

        private void RefreshView()
        {
            // These early returns keep the previous mail's dictionaries and row count, since
            // clearing happens only below.
            if (CMailType.I(mMailData.MailType) == null)
            {
                return;
            }

            if (mMailData.MailTypeDetailInfo == null)
            {
                return;
            }

            ReplayInfos replayInfoRepeatedField = mMailData.MailTypeDetailInfo.replayInfo;

            // Cleared before filling, so buff ids from an earlier mail do not carry over.
            mBuffCompareDatas.Clear();
            mAllBuffCompareDatas.Clear();

            if (replayInfoRepeatedField != null)
            {
                // GetReplayFightInfo with the own isAttacker flag gives the own side for left
                // values; the negated flag below gives the enemy for right values.
                var selfFightInfo = mMailData.MailTypeDetailInfo
                    .GetReplayFightInfo(mMailData.MailTypeDetailInfo.battleExtraInfo
                        .isAttacker);
                if (selfFightInfo != null)
                {
                    foreach (var triple in selfFightInfo.GetShowNumericInfos(true))
                    {
                        // Item1 is the buff id and Item2 its value; Item3 picks which dictionary
                        // the entry goes into.
                        if (!triple.Item3)
                        {
                            // One entry per buff id is shared by both sides. A later tuple with
                            // the same id overwrites that side's value, and a buff seen on only
                            // one side keeps the field's default on the other.
                            if (!mBuffCompareDatas.TryGetValue(triple.Item1, out var buffData))
                            {
                                buffData = new BuffCompareData()
                                { buffId = triple.Item1 };
                                mBuffCompareDatas.Add(buffData.buffId, buffData);
                            }

                            buffData.buffValLeft = triple.Item2;
                        }
                        else
                        {
                            if (!mAllBuffCompareDatas.TryGetValue(triple.Item1, out var buffData))
                            {
                                buffData = new BuffCompareData()
                                { buffId = triple.Item1 };
                                mAllBuffCompareDatas.Add(buffData.buffId, buffData);
                            }

                            buffData.buffValLeft = triple.Item2;
                        }
                    }
                }

                var enemyFightInfo = mMailData.MailTypeDetailInfo
                    .GetReplayFightInfo(!mMailData.MailTypeDetailInfo.battleExtraInfo
                        .isAttacker);
                if (enemyFightInfo != null)
                {
                    foreach (var triple in enemyFightInfo.GetShowNumericInfos(true))
                    {
                        if (!triple.Item3)
                        {
                            if (!mBuffCompareDatas.TryGetValue(triple.Item1, out var buffData))
                            {
                                buffData = new BuffCompareData()
                                { buffId = triple.Item1 };
                                mBuffCompareDatas.Add(buffData.buffId, buffData);
                            }

                            buffData.buffValRight = triple.Item2;
                        }
                        else
                        {
                            if (!mAllBuffCompareDatas.TryGetValue(triple.Item1, out var buffData))
                            {
                                buffData = new BuffCompareData()
                                { buffId = triple.Item1 };
                                mAllBuffCompareDatas.Add(buffData.buffId, buffData);
                            }

                            buffData.buffValRight = triple.Item2;
                        }
                    }
                }
            }

            mChildGroupContent.RefreshChildCount(mBuffCompareDatas.Count);
        }

        private void BindItemData(int index, BuffItem model)
        {
            // Indexes past the dictionary count leave the row unchanged; ElementAt walks the
            // dictionary to reach each index.
            if (mBuffCompareDatas.Count > index)
            {
                var item = mBuffCompareDatas.ElementAt(index);
                model.SetData(item.Value);
            }
        }

        private void OnBtnMoreTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIBuffPopMore>(new UIBuffPopMoreData()
            {
                buffCompareDatas = mBuffCompareDatas.Values.Concat(mAllBuffCompareDatas.Values).ToList(),
            });
        }

        #region View

        [UINodeDescribe(typeof(UILedgerBuff), "Item")]
        class BuffItem : UIWidget
        {
            private GARBEZOText mTextTitle;

            public GARBEZOText TextTitle
            {
                get { return mTextTitle; }
            }

            private GARBEZOText mTextLeftNum;

            public GARBEZOText TextLeftNum
            {
                get { return mTextLeftNum; }
            }

            private GARBEZOText mTextRightNum;

            public GARBEZOText TextRightNum
            {
                get { return mTextRightNum; }
            }

            public BuffItem()
            {
            }

            public BuffItem(GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mTextTitle = mGo.GetComponent<GARBEZOText>("Title");
                mTextLeftNum = mGo.GetComponent<GARBEZOText>("LeftNum");
                mTextRightNum = mGo.GetComponent<GARBEZOText>("RightNum");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void SetData(BuffCompareData buff)
            {
                // The title comes from the buff's name key via localization, and both values are
                // formatted for display by GetAffixShowVal.
                var title = LocalizationMgr.Get(UIHelper.GetAffixName(buff.buffId));
                var leftVal = UIHelper.GetAffixShowVal(buff.buffId, buff.buffValLeft, true);
                var rightVal = UIHelper.GetAffixShowVal(buff.buffId, buff.buffValRight, true);

                mTextTitle.text = title;
                mTextLeftNum.text = leftVal;
                // Compares by absolute value, and a tie favours the left side. Example: left -15
                // and right 10 give left green and right red.
                var leftValBigger = Math.Abs(buff.buffValLeft) >= Math.Abs(buff.buffValRight);
                var color = UIHelper.GameColors;
                mTextLeftNum.color = leftValBigger ? color.mailGreen : color.mailRed;

                mTextRightNum.text = rightVal;
                mTextRightNum.color = (!leftValBigger) ? color.mailGreen : color.mailRed;
            }
        }

        #endregion
    }
}
