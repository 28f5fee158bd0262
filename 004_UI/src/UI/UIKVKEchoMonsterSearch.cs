/*
 * A window for picking an echo monster level and asking to search for one. On show, it builds a
 * sorted list of level config keys and restores the last chosen level into a counter widget.
 * Counter changes refresh the level art and power range. The button sends a find request for the
 * chosen key. The counter is 1-based, so counter value n always maps to mLevels[n - 1]. The window
 * closes itself when no expedition activity or scene is present.
 */
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using Logic;
using Map;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;
using GameCommon.Cfg;

namespace UI
{
    /// <summary>
    ///寻找冥都回声（怪物）
    /// </summary>
    [Identifier(1436280031)]
    [UIDescribe("Assets/Res/UI/Prefab/KVKMonster/UIKVKEchoMonsterSearch.prefab", nameof(UILayer.Window))]
    public class UIKVKEchoMonsterSearch : UIBase
    {
        /// <summary>
        /// The counter whose value selects the level; it is created in OnLoad, after OnAutoLoad has
        /// found its node.
        /// </summary>
        UICommonUseCount mUICommonUseCount;

        protected GameObject mGoUICommonUseCount;
        protected GameObject mGoUIBtnCommon;
        protected GARBEZOImage mGARBEZOImageRawImage;
        protected GARBEZOImage mGARBEZOImageLevelImg;
        protected GARBEZOText mGARBEZOTextLevelTxt;
        protected GARBEZOText mGARBEZOTextPowerMin;
        protected GARBEZOText mGARBEZOTextPowerMax;
        protected GARBEZOText mGARBEZOTextTips;
        protected GARBEZOText mGARBEZOTextTips1;
        protected GARBEZOText mGARBEZOTextLV;
        protected GameObject mBtnUIBtnCommon;

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUICommonUseCount = (UICommonUseCount) WidgetContainer.AddSingle<UICommonUseCount>(mGoUICommonUseCount);
            // Every counter change goes through RefreshExpdMonster, which shows the level and
            // remembers the choice.
            mUICommonUseCount.OnValueChange += OnValueSelectChange;
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The key list is rebuilt on every show, so config changes between opens are picked
            // up. Sorting makes the order ascending: keys {30, 10, 20} become [10, 20, 30], and
            // counter value 2 selects key 20.
            mLevels.Clear();
            foreach (var kv in CKVKEchoMonsterLevel.Instance.Configs)
            {
                mLevels.Add(kv.Key);
            }
            mLevels.Sort();
            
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
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Sorted level config keys filled in OnShown; they are read by the counter handlers and
        /// the request button.
        /// </summary>
        private List<int> mLevels = new List<int>();

        private void Refresh()
        {
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageRawImage, "DK_img_research_monsteravatar");
            
            // The counter's maximum is the number of levels, not the largest key, and it is held
            // at 1 or more.
            int maxLv = mLevels.Count;
            mUICommonUseCount.Show();
            mUICommonUseCount.SetMinMax(1, Mathf.Max(maxLv, 1), 1);
            // This restores the level chosen last time, kept in the shared PanelTabRecord, clamped
            // into the counter's range.
            mUICommonUseCount.Cur = Mathf.Clamp(PanelTabRecord.TabIndex.EchoMonsterLevel, 1, maxLv);
            
            var unionId = G.Player.GetMeta<UnionMeta>().UnionID;
            var expdMeta = G.Player.GetMeta<ExpdMeta>();
            // An activity ID of 0 or a missing scene closes the window before the tips are filled.
            if (expdMeta.ExpdActivityID == 0)
            {
                CloseSelf();
                return;
            }
            var scene = G.GetScene(expdMeta.ExpdActivityID);
            if (scene is null)
            {
                CloseSelf();
                return;
            }
            var expdUnion = scene.GetSystem<UnitSystem>().GetUnit(unionId)?.GetComponent<ExpdUnionBaseComp>();
            // The reward-count tip is set only when the union unit and its expedition component
            // exist; otherwise it keeps its prior text.
            if (expdUnion != null)
            {
                mGARBEZOTextTips.text = LocalizationMgr.Format("Text_EchoMonsterSearch_RewardTimes_Des", expdUnion.GetPlayerKillMonsterRewardLeftCount(G.PlayerID));
            }
            
            mGARBEZOTextTips1.text = expdMeta.GetExpdMonsterDebuffCountStr();
        }

        private void OnValueSelectChange(int last,int cur)
        {
            RefreshExpdMonster(cur);
        }

        private void RefreshExpdMonster(int index)
        {
            // Out-of-range values are ignored, so the record and the labels keep the last valid
            // level.
            if(index < 1 || index > mLevels.Count)
            {
                return;
            }
            
            // The level is saved before the config lookup, so the next show restores it even if
            // the lookup fails.
            PanelTabRecord.TabIndex.EchoMonsterLevel = index;
            CKVKEchoMonsterLevelCfg echoMonsterLevelCfg = CKVKEchoMonsterLevel.I(mLevels[index - 1]);
            if (echoMonsterLevelCfg == null)
            {
                return;
            }
            mGARBEZOTextLevelTxt.text = echoMonsterLevelCfg.Level;
            mGARBEZOTextLV.text = echoMonsterLevelCfg.Level;
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageLevelImg, echoMonsterLevelCfg.DKDifficultyIcon);

            // Item1 and Item2 of the returned pair fill the minimum and maximum power labels,
            // comma-grouped.
            var range = G.Player.GetMeta<ExpdMeta>().GetExpdMonsterPowerRange(echoMonsterLevelCfg.ID);
            mGARBEZOTextPowerMin.text = UIHelper.ThreeDigitsCommaSeparated(range.Item1);
            mGARBEZOTextPowerMax.text = UIHelper.ThreeDigitsCommaSeparated(range.Item2);
        }

        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            int cur = mUICommonUseCount.Cur;
            // The counter value is checked again, because it could fall outside the key list.
            if (cur < 1 || cur > mLevels.Count)
            {
                return;
            }

            var ret = G.Player.GetMeta<ExpdMeta>().ReqFindExpdMonsterUnit(mLevels[cur - 1]);
            // The window stays open when the request returns an error code and closes only on
            // success.
            if (!UIHelper.CheckErrorCode(ret))
            {
                return;
            }
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoUICommonUseCount = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/Num/UICommonUseCount");
            mGoUIBtnCommon = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/Btn/UIBtnCommon");
            mGARBEZOImageRawImage = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, "Root/Animation/Content/bg/mask/Model/RawImage");
            mGARBEZOImageLevelImg = GameObjectExtensions.GetComponent<GARBEZOImage>(GameObject, "Root/Animation/Content/Level/LevelImg");
            mGARBEZOTextLevelTxt = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Content/Level/LevelTxt");
            mGARBEZOTextPowerMin = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Content/Power/PowerMin");
            mGARBEZOTextPowerMax = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Content/Power/PowerMax");
            mGARBEZOTextTips = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Content/Tips");
            mGARBEZOTextTips1 = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Content/Tips1");
            mGARBEZOTextLV = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/Animation/Content/Num/LV");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/Btn/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
        }
    }
}
