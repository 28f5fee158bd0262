/*
 * Shows a panel for picking a rally monster level, previewing that monster and jumping to it. The
 * level counter widget is created in OnLoad, and each value change feeds RefreshRallyMonster,
 * which updates the model, name and power and remembers the level in PanelTabRecord. Refresh sets
 * the counter's range from the highest unlocked level and shows how many rewards are left. The
 * button checks the unlock again before leaving.
 */
using alteria;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Numeric;
using GameCommon.Pool;
using GameCommon.Troop;
using Logic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using static GARBEZO.Common;
using GARBEZO.Localization;
using Map;
using UnityEngine.SceneManagement;

namespace UI
{
    [GameCommon.Identifier(710078266)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceRallySearch.prefab", "Window", default(UILabel))]
    public class UIAllianceRallySearch : UIBase
    {
        protected GameObject mGoModel;
        protected GameObject mGoUICommonUseCount;
        protected GARBEZOText mGARBEZOTextPowerText;
        protected GARBEZOText mGARBEZOTextName;
        protected GARBEZOText mGARBEZOTextTips;
        protected GameObject mBtnUIBtnCommon;

        private UICommonUseCount mUICommonUseCount;

        private void OnAutoLoad()
        {
            this.mGoModel = this.GameObject.FindByFullPath("Root/Animation/Content/bg/mask/Model");
            this.mGoUICommonUseCount = this.GameObject.FindByFullPath("Root/Animation/Content/Num/UICommonUseCount");
            this.mGARBEZOTextPowerText = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Power/PowerText");
            this.mGARBEZOTextName = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Name");
            this.mGARBEZOTextTips = this.GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/Tips");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Content/Btn/UIBtnCommon", this.OnBtnUIBtnCommonTrigger, out this.mBtnUIBtnCommon);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUICommonUseCount = (UICommonUseCount)WidgetContainer.AddSingle<UICommonUseCount>(mGoUICommonUseCount);
            mUICommonUseCount.OnValueChange += OnValueSelectChange;
        }

        protected override void OnShown()
        {
            base.OnShown();
            Refresh();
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
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void Refresh()
        {
            mUICommonUseCount.Show();
            // Falls back to level 1 when there is no player, and the maximum below is kept at 1 or
            // more.
            var level = Logic.G.Player?.GetMeta<WorldTrendMeta>().GetRallyMonsterMaxUnlockLevel() ?? 1;
            mUICommonUseCount.SetMinMax(1, Mathf.Max(level, 1), 1, false);
            // Restores the level chosen last time, clamped into 1..level. Example: a saved level
            // of 7 with only 5 unlocked opens at 5.
            mUICommonUseCount.Cur = Mathf.Clamp(PanelTabRecord.TabIndex.RallyMonsterLevel, 1, level);
            var currentTimes = Logic.G.City?.GetComponent<CityComp>().RallyMonsterReceiveRewardTimes ?? 0;
            // Rewards still available are RallyRewardLimit minus rewards the city has received,
            // with 0 received assumed when there is no city. Example: a limit of 5 with 2 received
            // shows 3.
            mGARBEZOTextTips.text = LocalizationMgr.Format("Text_Rally_Search_Tips",
                CConstCfg.Instance.RallyRewardLimit - currentTimes);
        }
        
        private void OnValueSelectChange(int last,int cur)
        {
            RefreshRallyMonster(cur);
        }

        private void RefreshRallyMonster(int level)
        {
            // A level with no mapped monster changes nothing, not even the remembered level, so
            // the previous preview stays on screen.
            if (CUnitConfigMonster.Instance.RallyLevelToMonsterID.TryGetValue(level,out var key))
            {
                PanelTabRecord.TabIndex.RallyMonsterLevel = level;
                var cfg = CUnitConfigMonster.I(key);
                // Adds the display component to the model node if it is missing, then sets which
                // prefab it shows.
                var config = UIHelper.GetAddComponent<ModelDisplayConfig>(mGoModel);
                config.DisplayKey = cfg.DKPrefab;
                mGARBEZOTextName.text = cfg.Name;
                mGARBEZOTextPowerText.text = UIHelper.ThreeDigitsCommaSeparated(GetRallyMonsterPower(cfg));
            }
        }
        
        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            var currentLevel = mUICommonUseCount.Cur;
            // Both the unlock check and the level-to-monster lookup must pass; otherwise the click
            // does nothing here and the panel stays open.
            if (G.Player.GetMeta<WorldTrendMeta>().CheckRallyMonsterUnlock(currentLevel, true) && CUnitConfigMonster.Instance.RallyLevelToMonsterID.TryGetValue(currentLevel, out var key))
            {
                CloseSelf();
                UIHelper.GoToRallyMonster(key);
            }
        }

        private long GetRallyMonsterPower(CUnitConfigMonsterCfg cfg)
        {
            // The pooled dictionary is returned when the method exits. Nothing is added to it, so
            // the soldiers are evaluated against an empty set of numeric values.
            using var pool = DictionaryPool<long, long>.Get(out var numeric);
            var unitNumeric = new NumericValueDictionary(numeric);
            return TroopUtils.CalcSoldierCombatPower(cfg.Soldiers, unitNumeric, NumericEffectType.NONE, null, true);
        }
    }
}
