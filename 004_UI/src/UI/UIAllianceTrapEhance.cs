/*
 * Shows the alliance trap's current level and buff value next to the next level's, an experience
 * bar, and the player's stock of the trap enhance item named in CConstCfg. RefreshView reads
 * UnionMeta and the CUnionTrap row for each level. It runs when the window is shown and on the
 * UnionTrapStrengthen event; storage changes for the enhance item only update the stock through
 * RefreshNum. The donate button opens UIAllianceTrapDonate with that item and a callback that
 * calls UnionTrapStrengthen with the chosen count.
 */
using GameCommon;
using Const = GameCommon.Const;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-253561342)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceTrapEhance.prefab", "Window")]
    public class UIAllianceTrapEhance : UIBase
    {
        protected GameObject mGoArrowLevel;
        protected GameObject mGoArrowBuff;
        
        protected GARBEZOText mTextValueBeforeLevel;
        protected GARBEZOText mTextValueAfterLevel;
        protected GARBEZOText mTextValueBeforeBuff;
        protected GARBEZOText mTextValueAfterBuff;
        protected Slider  mExpSlider;
        protected GARBEZOText mTextSlider;
        protected GARBEZOText mTextNum;
        protected GARBEZOText mTextNameBuff;
           
        protected GameObject mBtnReturn;
        protected GameObject mBtnInfo;
        protected GameObject mBtnDenote;

        #region 生命周期函数
        #region override
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Strengthening changes level, experience and buff, so the whole view is rebuilt.
            EventMgr.I.RegisterEvent(TEventType.UnionTrapStrengthen, OnUnionTrapStrengthen, this);
            EventMgr.I.RegisterEvent<System.Collections.Generic.HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #region 事件监听回调相关
        private void OnUnionTrapStrengthen()
        {
            RefreshView();
        }

        private void OnStorageChanged(System.Collections.Generic.HashSet<int> updateItemCfgIDs)
        {
            // Only the enhance item's count depends on storage, so changes to other items are
            // ignored.
            if (updateItemCfgIDs.Contains(CConstCfg.Instance.GuildTrapEnhanceItem))
            {
                RefreshNum();
            }
        }
        #endregion
        #endregion
        #endregion

        #region private function

        private void RefreshView()
        {
            UnionMeta unionMeta = Logic.G.Player.GetMeta<UnionMeta>();
            // At max level the arrows and after-values are hidden, leaving only the current level
            // and buff.
            bool isMaxLevel     = unionMeta.IsTrapMaxLevel;
            mGoArrowLevel.SetActive(!isMaxLevel);
            mTextValueAfterLevel.gameObject.SetActive(!isMaxLevel);
            mGoArrowBuff.SetActive(!isMaxLevel);
            mTextValueAfterBuff.gameObject.SetActive(!isMaxLevel);
            // The buff shown is chosen from the trap's battle start time, not from its level; the
            // level only sets the buff parameter.
            int buffId = Utils.UnionUtils.GetTrapBuffID(unionMeta.TrapBattleStartTime);
            mTextNameBuff.text = UIHelper.GetAffixName(buffId);
            
            
            mTextValueBeforeLevel.text = LocalizationMgr.Format("Text_Title_Level", unionMeta.TrapLv);
            // Falls back to parameter 0 when the current level has no config row.
            var affixParam = CUnionTrap.I(unionMeta.TrapLv)?.BuffParameter ?? 0;
            mTextValueBeforeBuff.text = UIHelper.GetAffixShowVal(buffId, affixParam);
            if (isMaxLevel)
            {
                // At max level there is no next requirement, so the bar is filled and its label is
                // set to this key.
                mTextSlider.text = "Text_Player_Level_Max_Ui";
                mExpSlider.value = 1f;
            }
            else
            {
                mTextValueAfterLevel.text = LocalizationMgr.Format("Text_Title_Level", unionMeta.TrapLv + 1);
                // Progress is measured against the next level's Exp: 30 experience toward 120
                // shows 30/120 and a bar at 0.25. If the next level has no config row, the
                // after-buff text, label and bar keep their previous values.
                var traperConfig = CUnionTrap.I(unionMeta.TrapLv + 1);
                if (traperConfig != null)
                {
                    mTextValueAfterBuff.text = UIHelper.GetAffixShowVal(buffId, traperConfig.BuffParameter);
                    mTextSlider.text = $"{unionMeta.TrapExp}/{traperConfig.Exp}";
                    mExpSlider.value = (float)unionMeta.TrapExp / traperConfig.Exp;
                }
            }
            
            // Stock is refreshed on every full rebuild as well as on storage changes.
            RefreshNum();
        }

        private void RefreshNum()
        {
            var num = Logic.G.Player.GetMeta<StorageMeta>().GetItemNum(CConstCfg.Instance.GuildTrapEnhanceItem, alteria.ItemQualityType.White);
            mTextNum.text = $"x{num}";
            // The donate button takes events only while at least one enhance item is held.
            UIHelper.SetEventEnabled(mBtnDenote, num > 0);
        }
        #endregion
        #region Event Handler
        private void OnBtnDenoteTrigger(GameObject go, PointerEventData data)
        {
            // Stock is checked again on click; with none held, showObtain lets the check show
            // where to get the item.
            if (!Logic.G.Player.GetMeta<StorageMeta>().CheckItemEnough(CConstCfg.Instance.GuildTrapEnhanceItem, 1, showObtain: true))
            {
                return;
            }

            // At max level a message box comes first, and OpenDonateWndTrigger is passed as its
            // callback instead of opening the window directly.
            if (Logic.G.Player.GetMeta<UnionMeta>().IsTrapMaxLevel)
            {
                UIHelper.ShowMsgBoxOptions(null, "Text_Union_Trap_Max_Level_Donate",
                    OpenDonateWndTrigger);
            }
            else
            {
                OpenDonateWndTrigger();
            }
        }

        private void OpenDonateWndTrigger()
        {
            // min and max stay at 0, so the donate window offers 1 up to the whole stock;
            // showGuildReward keeps its default of true.
            WndMgr.Show<UIAllianceTrapDonate>(new UIAllianceTrapDonateData()
            {
                itemId = CConstCfg.Instance.GuildTrapEnhanceItem,
                onDonate = OnBtnDonateTrigger
            });
        }

        /// <summary>
        /// Used as the donate window's onDonate. itemId is not used, and num goes straight to
        /// UnionTrapStrengthen. A false result shows error tips and keeps the donate window open;
        /// true closes it.
        /// </summary>
        private bool OnBtnDonateTrigger(int itemId, int num)
        {
            var ret = Logic.G.Player.GetMeta<UnionMeta>().UnionTrapStrengthen(num);
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
            }

            return ret;
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            // Opens the upgrade preview for the alliance trap tech, with the research id taken
            // from the union research config.
            WndMgr.Show<UITechUpgradePreview>(new UITechUpgradePreviewData()
            {
                TechType = Const.TechType.AllianceTrap,
                ResearchID = CUnionResearchCfg.Instance.UnionTrapResearchID,
            });
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        #endregion
        private void OnAutoLoad()
        {
            mGoArrowLevel = GameObject.FindByFullPath("Root/Animation/Level/arrow");
            mGoArrowBuff = GameObject.FindByFullPath("Root/Animation/Buff/Value/arrow");
            mTextValueBeforeLevel = GameObject.GetComponent<GARBEZOText>("Root/Animation/Level/ValueBefore");
            mTextValueAfterLevel = GameObject.GetComponent<GARBEZOText>("Root/Animation/Level/ValueAfter");
            mTextValueBeforeBuff = GameObject.GetComponent<GARBEZOText>("Root/Animation/Buff/Value/ValueBefore");
            mTextValueAfterBuff = GameObject.GetComponent<GARBEZOText>("Root/Animation/Buff/Value/ValueAfter");
            mExpSlider = GameObject.GetComponent<Slider>("Root/Animation/Progress/ExpSlider");
            mTextSlider = GameObject.GetComponent<GARBEZOText>("Root/Animation/Progress/ExpSlider/Txt");
            mTextNum = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_count/Icon/txt_value");
            mTextNameBuff = GameObject.GetComponent<GARBEZOText>("Root/Animation/Buff/Name");
        
            UIHelper.AddListener(
                GARBEZO.EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/ReturnBtn",
                OnBtnReturnTrigger,
                out mBtnReturn
            );
            UIHelper.AddListener(
                GARBEZO.EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/BtnInfo",
                OnBtnInfoTrigger,
                out mBtnInfo
            );
            // mBtnDenote is kept from this call so that RefreshNum can switch its events on and
            // off.
            UIHelper.AddListener(
                GARBEZO.EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/BtnDenote",
                OnBtnDenoteTrigger,
                out mBtnDenote
            );
        }
    }
}
