/*
 * Draws a bar of resource counters from a pooled list of entries cloned from a hidden template. On
 * show, the panel registers itself with UIResourceFly, rebuilds the set of shown resource IDs from
 * its data and activates one entry per ID. On hide, it deactivates the entries in use and resets
 * the count so the next show reuses them. Resource, storage and union resource events refresh only
 * entries that are currently active. Each entry reads its amount from StorageMeta and, after its
 * first value, animates changes with a DOTween tween whose speed and duration limits come from the
 * prefab's config.
 */
using System;
using System.Collections.Generic;
using alteria;
using DG.Tweening;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Public/TopResources.prefab")]
    public class UITopResource : UIPart<UITopResourceData>
    {
        /// <summary>
        /// Hidden in OnLoad and only ever cloned, so it never shows as a counter itself.
        /// </summary>
        protected GameObject mGoTemplate;
        /// <summary>
        /// Counts the entries at the front of Entries that are in use; entries past this count are
        /// hidden and kept for reuse.
        /// </summary>
        private int mShowCount;
        private UITopResourceConfig.ValueTweenSettings mValueTweenSettings;

        private readonly List<ResEntry> Entries = new List<ResEntry>();
        /// <summary>
        /// Holds the IDs shown in the current session and filters resource and storage events. It
        /// is cleared at the start of each show.
        /// </summary>
        private HashSet<int> mResIDs = new HashSet<int>();

        public UITopResource()
        {
        }

        private void OnAutoLoad()
        {
            mGoTemplate = GameObject.FindByFullPath("Root/Template");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mGoTemplate.SetActive(false);
            UITopResourceConfig config = GameObject.GetComponent<UITopResourceConfig>();
            // Without a config component on the prefab, a default-constructed settings object is
            // used, so entries always have settings to read.
            mValueTweenSettings = config != null ? config.valueTweenSettings : new UITopResourceConfig.ValueTweenSettings();
        }

        protected override void OnShown()
        {
            UIResourceFly.SetTopResource(this);
            mResIDs.Clear();
            var showResIDs = Data?.ShowResIDs;
            if (showResIDs != null && showResIDs.Count > 0)
            {
                // Resource 1003 is left out when the game state module reports that state 1001 is
                // entered or about to be, or when the Popularity function is not unlocked.
                bool hidePopularity = GameApp.I.GetModule<GameStateModule>().IsAlreadyOrWillEnterState(1001)
                    || !UIHelper.IsUnlock(GameCommon.Const.FunctionType.Popularity, false);
                // The list is walked from its last ID to its first. With IDs [a, b, c], entry 0
                // shows c, entry 1 shows b and entry 2 shows a.
                for (int i = Data.ShowResIDs.Count - 1; i >= 0; i--)
                {
                    int resID = Data.ShowResIDs[i];
                    if (resID == 1003 && hidePopularity)
                    {
                        continue;
                    }
                    ShowEntry(resID);
                    // Only IDs that were actually shown are added, so events for skipped IDs are
                    // ignored.
                    mResIDs.Add(resID);
                }
            }
        }

        protected override void OnHidden()
        {
            UIResourceFly.CleanTopResource();
            // Only the entries in use are hidden. The pool keeps them, so the next ShowEntry calls
            // reuse the same objects.
            for (int i = 0; i < mShowCount; i++)
            {
                Entries[i].Hide();
            }
            mShowCount = 0;
        }

        protected override void RegisterEvent()
        {
            // Each registration passes this as its owner, which lets UnregisterEvent drop all of
            // them in one call.
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.UpdateUnionRes, OnUpdateUnionRes, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        private void ShowEntry(int resID)
        {
            ResEntry entry;
            // A free pooled entry is reused when one exists. Otherwise the template is cloned and
            // the new entry gets the tween settings loaded in OnLoad, so entries must only be
            // created after OnLoad.
            if (mShowCount < Entries.Count)
            {
                entry = Entries[mShowCount];
            }
            else
            {
                entry = new ResEntry(mGoTemplate.Clone())
                {
                    ValueTweenSettings = mValueTweenSettings
                };
                Entries.Add(entry);
            }
            mShowCount++;
            // IDs 1003 and 1006 are shown with their capacity, and all others show only the
            // amount. Set must run before Show because Show refreshes using the ID just set.
            entry.Set(resID, resID == 1003 || resID == 1006);
            entry.Show();
        }

        private void OnResChanged(int resID, long resCount, string reason)
        {
            if (mResIDs.Contains(resID))
            {
                RefreshRes(resID);
            }
        }

        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            foreach (int itemCfgID in updateItemCfgIDs)
            {
                if (mResIDs.Contains(itemCfgID))
                {
                    RefreshRes(itemCfgID);
                }
            }
        }

        private void OnUpdateUnionRes(int resID)
        {
            // This event is not filtered by mResIDs. FindEntry returns null for IDs that are not
            // active, so such events do nothing.
            RefreshRes(resID);
        }

        private void RefreshRes(int resID)
        {
            FindEntry(resID)?.Refresh();
        }

        private ResEntry FindEntry(int resID)
        {
            foreach (ResEntry entry in Entries)
            {
                // Only active entries match, so hidden pooled entries that still hold an old ID
                // are skipped. The first active match wins.
                if (entry.IsActive && entry.ResID == resID)
                {
                    return entry;
                }
            }
            return null;
        }

        public Vector3 GetResPosition(int resID)
        {
            // Falls back to this panel's own position when no active entry shows the resource, so
            // callers always get a point.
            return FindEntry(resID)?.GetNumPosition() ?? RectTransform.position;
        }

        [UINodeDescribe(typeof(UITopResource), "Root/Template")]
        private class ResEntry : UIWidget
        {
            /// <summary>
            /// A static cache shared by all entries. Renaming a reused entry therefore allocates no
            /// new string for an ID seen before.
            /// </summary>
            private static readonly Dictionary<int, string> ID2Names = new Dictionary<int, string>();
            
            private UIBubbleTipsBind mBubbleTipsBind;
            private GARBEZOText mTextNum;
            private GARBEZOImage mImgIcon;
            private GameObject mBtnAdd;

            private int mResID;
            private UITopResourceConfig.ValueTweenSettings mValueTweenSettings;

            public ResEntry()
            {
            }

            public ResEntry(GameObject go)
            {
                GameObject = go;
            }

            public UIBubbleTipsBind BubbleTipsBind => mBubbleTipsBind;
            public GARBEZOText TextNum => mTextNum;
            public GARBEZOImage ImgIcon => mImgIcon;
            public GameObject BtnAdd => mBtnAdd;

            private void OnAutoLoad()
            {
                mBubbleTipsBind = mGo.GetComponent<UIBubbleTipsBind>("");
                mTextNum = mGo.GetComponent<GARBEZOText>("Num/Txt");
                mImgIcon = mGo.GetComponent<GARBEZOImage>("Icon");
                mBtnAdd = mGo.FindByFullPath("Num/BtnAdd");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnAdd, OnBtnAddTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            protected override void OnShow()
            {
                base.OnShow();
                Refresh();
            }

            protected override void OnHide()
            {
                // Kill(false) stops the tween without jumping it to its end. Resetting the
                // expected amount makes the first Refresh after the next show snap to the current
                // value instead of animating from an old one.
                mTweener?.Kill(false);
                mTweener = null;
                mAmountExpect = UNSET_VALUE;
            }

            public int ResID => mResID;

            public UITopResourceConfig.ValueTweenSettings ValueTweenSettings
            {
                init => mValueTweenSettings = value;
            }

            public void Set(int resID, bool showMax)
            {
                mResID = resID;
                mGo.name = GetName(resID);
                CItemCfg item = CItem.I(resID);
                // When the item config is missing, the error is logged and the tip and icon are
                // left as they were, but the ID and mShowMax are still set.
                if(item != null)
                {
                    mBubbleTipsBind.itemID = resID;
                    UIHelper.SetImageWithDisplayKey(mImgIcon, item.DKIcon);
                }
                else
                {
                    D.I?.ErrorFormat("TopResource item {0} not found!", resID);
                }
                mShowMax = showMax;
            }

            public void Refresh()
            {
                long amount = G.Player.GetMeta<StorageMeta>().GetItemNum(mResID, ItemQualityType.White, true);

                if (mShowMax)
                {
                    // The value snaps on the first refresh after a show, or when both the current
                    // and expected amounts already equal it. Otherwise any running tween is killed
                    // and a new one moves mAmountCur from where it is now to the new amount, even
                    // if an earlier tween was already heading there.
                    if(mAmountExpect == UNSET_VALUE || (mAmountCur == amount && mAmountExpect == amount))
                    {
                        mAmountExpect = mAmountCur = amount;
                        SetNum(amount);
                    }
                    else
                    {
                        mTweener?.Kill(false);
                        mAmountExpect = amount;
                        float duration = GetTweenDuration(mAmountCur, amount);
                        // Each tween step writes mAmountCur, so a later Refresh can start a new
                        // tween from the value currently on screen. OnComplete clears mTweener so
                        // a finished tween is not killed later.
                        mTweener = DOTween.To(() => mAmountCur, value =>
                        {
                            mAmountCur = value;
                            SetNum(value);
                        }, amount, duration)
                            .SetEase(mValueTweenSettings.ease)
                            .OnComplete(() => { mTweener = null; });
                    }
                }
                else
                {
                    if(mAmountExpect == UNSET_VALUE || (mAmountCur == amount && mAmountExpect == amount))
                    {
                        mAmountExpect = mAmountCur = amount;
                        SetNum(amount);
                    }
                    else
                    {
                        mTweener?.Kill(false);
                        mAmountExpect = amount;
                        float duration = GetTweenDuration(mAmountCur, amount);
                        mTweener = DOTween.To(() => mAmountCur, value =>
                        {
                            mAmountCur = value;
                            SetNum(value);
                        }, amount, duration)
                            .SetEase(mValueTweenSettings.ease)
                            .OnComplete(() => { mTweener = null; });
                    }
                }

                // The plus button appears only for resources that UIHelper reports as obtainable.
                bool showPlus = UIHelper.CanShowItemObtain(mResID);
                mBtnAdd.SetActive(showPlus);
            }

            public Vector3 GetNumPosition()
            {
                return mTextNum.rectTransform.position;
            }

            private bool mShowMax;

            /// <summary>
            /// -1 marks that no amount has been shown since the entry was created or last hidden.
            /// </summary>
            private const long UNSET_VALUE = -1;
            private long mAmountCur = UNSET_VALUE;
            private long mAmountExpect = UNSET_VALUE;
            private Tweener mTweener;

            private void SetNum(long value)
            {
                if (mShowMax)
                {
                    // Capacity is read on every call, so during a tween it is fetched on every
                    // step.
                    long maxNum = G.Player.GetMeta<StorageMeta>().GetMaxCapacityByCfgID(mResID);
                    // ID 1002 is written with comma-separated digits. Other IDs go through
                    // ExchangeValue, with argument 1 in the capacity form and 2 in the plain form.
                    mTextNum.text = mResID == 1002 ?
                        $"{UIHelper.ThreeDigitsCommaSeparated(value)}/{UIHelper.ThreeDigitsCommaSeparated(maxNum)}" :
                        $"{UIHelper.ExchangeValue(value, 1)}/{UIHelper.ExchangeValue(maxNum, 1)}";
                }
                else
                {
                    mTextNum.text = mResID == 1002 ?
                        UIHelper.ThreeDigitsCommaSeparated(value) :
                        UIHelper.ExchangeValue(value, 2);
                }
            }

            private float GetTweenDuration(long from, long to)
            {
                // The duration is the size of the change divided by valueChangeSpeed, clamped to
                // the min and max. With speed 1000, min 0.2 and max 1, a change of 500 lasts 0.5,
                // a change of 5000 lasts 1 and a change of 50 lasts 0.2.
                return Mathf.Clamp(Mathf.Abs(to - from) / mValueTweenSettings.valueChangeSpeed,
                    mValueTweenSettings.durationMin, mValueTweenSettings.durationMax);
            }

            private void OnBtnAddTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                // The action runs through CheckAutoIdentify. For 1002 it opens the recharge window
                // on the diamond mall, but only if Recharge is unlocked; every other ID opens its
                // obtain panel.
                UIHelper.CheckAutoIdentify(() =>
                {
                    if (mResID == 1002)
                    {
                        if (UIHelper.IsUnlock(GameCommon.Const.FunctionType.Recharge, true))
                        {
                            WndMgr.Show<UIRecharge>(new UIRechargeData()
                            {
                                mallType = GameCommon.Const.MallType.Diamond
                            });
                        }
                    }
                    else
                    {
                        UIHelper.ShowItemObtain(mResID);
                    }
                });
            }

            private static string GetName(int id)
            {
                if (!ID2Names.TryGetValue(id, out string name))
                {
                    name = id.ToString();
                    ID2Names.Add(id, name);
                }
                return name;
            }
        }
    }
}
