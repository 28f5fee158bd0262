/*
 * Shows a bubble tip listing the monsters of one union pirate config with each monster's level,
 * name and combat power, placed next to a RectTransform the caller supplies. The caller fills
 * UIAlliancePirateBubbleData and shows the window. On show, RefreshView copies the config's
 * PiratGroup IDs into mMonsterIDs, sizes the child group to that count and asks
 * AutoFollowBubbleTip to place the root. The child group then calls BindUnitData for each row,
 * which passes the ID at that index to a PirateUnit. A click on the Touch node closes the window.
 */
using UnityEngine;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Numeric;
using GameCommon.Pool;
using GameCommon.Troop;
using Logic;
using GameCommon.Cfg;
using UnityEngine.EventSystems;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;

namespace UI
{
    public class UIAlliancePirateBubbleData : UIData
    {
        /// <summary>
        /// 海盗结点CFGID
        /// </summary>
        public int pirateCfgID;
        /// <summary>
        /// Handed to DelayFollowPosition together with pos and rectTransform; the three values
        /// decide where the bubble is placed.
        /// </summary>
        public ArrowDir arrowDir;
        public RectTransform rectTransform;
        public Vector3 pos;
    }
    [IdentifierAttribute(-1840143506)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAlliancePirateBubble.prefab")]
    public class UIAlliancePirateBubble : UIBase<UIAlliancePirateBubbleData>
    {
        protected GameObject mGoUIAlliancePirateTemplate;
        protected AutoFollowBubbleTip mAutoFollowBubbleTipRoot;
        protected ChildGroupController mChildGroupPirate;
        protected GameObject mBtnTouch;

        /// <summary>
        /// Rebuilt on every show. BindUnitData indexes into it, so it must be filled before
        /// RefreshChildCount creates the rows.
        /// </summary>
        List<int> mMonsterIDs = new List<int>();
        protected override void OnLoad()
        {
            OnAutoLoad();
            // The row binder is registered before any refresh, so RefreshChildCount in RefreshView
            // can fill each PirateUnit.
            mChildGroupPirate.AddRefreshBarEvent<PirateUnit>(BindUnitData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        private void RefreshView()
        {
            // Cleared first so a shown-again window drops the previous config's monsters. If the
            // config is missing, the list stays empty and zero rows are shown.
            mMonsterIDs.Clear();
            CUnionPirateCfg pirateCfg = CUnionPirate.I(Data.pirateCfgID);
            if (pirateCfg != null)
            {
                mMonsterIDs.AddRange(pirateCfg.PiratGroup);
            }
            // Runs after the list is filled, because each row's binding reads mMonsterIDs at its
            // own index.
            mChildGroupPirate.RefreshChildCount(mMonsterIDs.Count);
            // Forget starts the placement without awaiting it, so OnShown returns while the
            // positioning finishes asynchronously.
            mAutoFollowBubbleTipRoot.DelayFollowPosition(Data.pos, Data.rectTransform, Data.arrowDir).Forget();
        }

        private void BindUnitData(int index, PirateUnit model)
        {
            model.Refresh(mMonsterIDs[index]);
        }

        private void OnBtnTouchTrigger(GameObject arg0, PointerEventData arg1)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoUIAlliancePirateTemplate = GameObject.FindByFullPath("Touch/Root/List/viewport/ItemList/UIAlliancePirateTemplate");
            mAutoFollowBubbleTipRoot = GameObject.GetComponent<AutoFollowBubbleTip>("Touch/Root");
            mChildGroupPirate = GameObject.GetComponent<ChildGroupController>("Touch/Root/List/viewport/ItemList");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Touch", OnBtnTouchTrigger, out mBtnTouch);
        }

        private class PirateUnit : UIWidget
        {
            private GARBEZOText mTextLv;
            private GARBEZOText mTextName;
            private GARBEZOText mTextPower;

            public PirateUnit()
            {
            }

            public PirateUnit(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOText TextLv => mTextLv;
            public GARBEZOText TextName => mTextName;
            public GARBEZOText TextPower => mTextPower;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Combat power is computed from the monster's Soldiers with an empty pooled dictionary
            /// as the numeric values and NumericEffectType.NONE, then shown with comma grouping.
            /// </summary>
            public void Refresh(int monsterID)
            {
                var monsterCfg = CUnitConfigMonster.I(monsterID);
                mTextLv.text = LocalizationMgr.Format("Text_Title_Level", monsterCfg.Level);
                mTextName.text = monsterCfg.Name;
                // The dictionary is rented from a pool and returned when the using block ends, so
                // numericValues must not be kept beyond it.
                using (DictionaryPool<long, long>.Get(out var values))
                {
                    var numericValues = new NumericValueDictionary(values);
                    long power = TroopUtils.CalcSoldierCombatPower(monsterCfg.Soldiers, numericValues, NumericEffectType.NONE, null, true);
                    mTextPower.text = UIHelper.ThreeDigitsCommaSeparated(power);
                }
            }

            private void OnAutoLoad()
            {
                mTextLv = mGo.GetComponent<GARBEZOText>("txt_lv");
                mTextName = mGo.GetComponent<GARBEZOText>("txt_name");
                mTextPower = mGo.GetComponent<GARBEZOText>("Power");
            }
        }
    }

}
