/*
 * Shows a result window that lists either the attribute gains from a hero star upgrade or the
 * before and after values of an intelligence level-up, using one looping scroll list for both.
 * OnLoad resolves the prefab children and registers ProvideData to fill each visible cell. OnShown
 * branches on Data.dataType, fills one of the two private lists, sets the scroll count to that
 * list's length and refreshes the cells. ProvideData reads the same dataType to pick which list to
 * index, so it relies on OnShown having filled the matching list. The OK button closes the window.
 */
using System.Collections.Generic;
using GameCommon;
using GARBEZO;
using GameCommon.Hero;
using GARBEZO.Localization;
using alteria;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
namespace UI
{
    [Identifier(1751630512)]
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroStarUp.prefab", "Window", UILabel.Interhierarchy)]
    public class UIHeroStarUp : UIBase<UIHeroStarUpData>
    {
      protected UnityEngine.GameObject mGoUIHeroAttributeUpItem;
    protected UnityEngine.UI.LoopVerticalScrollRect mLoopScroll;
    protected GARBEZO.UI.GARBEZOText mTextDesc;
    protected GARBEZO.UI.GARBEZOText mTextTitle;
    protected UnityEngine.GameObject mBtnOK;
      /// <summary>
      /// Paths are relative to the window root and must match the hierarchy of the prefab named in
      /// UIDescribe.
      /// </summary>
      private void OnAutoLoad()
      {
          mGoUIHeroAttributeUpItem = GameObject.FindByFullPath("Root/CollectContent/UIHeroAttributeUpItem");
          mLoopScroll = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/CollectContent/ItemScroll");
          mTextDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/CollectContent/Title/Txt _desc");
          mTextTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/CollectContent/Title/Txt");
          UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/CollectContent/BtnOK", OnBtnOKTrigger, out mBtnOK);
      }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Must run after OnAutoLoad because it needs mLoopScroll and the item template
            // resolved there; ProvideData is then called with each visible cell and its index.
            LoopScrollFactory.Create<UIHeroAttributeUpItem>(mLoopScroll, mGoUIHeroAttributeUpItem, ProvideData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // If dataType matches neither case, neither list nor the scroll count is updated.
            switch (Data.dataType)
            {
                case UIHeroStarUpData.DataType.HeroStarUp:
                {
                    ShowForHeroStarUp(Data.heroStarUpData);
                    break;
                }
                case UIHeroStarUpData.DataType.IntelligenceLevelUp:
                {
                    ShowForIntelligenceLevelUp(Data.intelligenceLevelUpData);
                    break;
                }
            }
        }

        protected override void UnregisterEvent(){
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed() {
        }

        void ShowForHeroStarUp(UIHeroStarUpData.HeroStarUpData data)
        {
            mTextTitle.text = "Text_Hero_Star_Upgrade_Succeed";
            mTextDesc.text = LocalizationMgr.Format("Text_Hero_Star_Upgrade_Desc", data.heroData.starLevel);
            // The list is a reused field and GetHeroImprovedAffixes takes it by ref, so it is
            // cleared first to stop rows from an earlier show from piling up.
            mAttributeImproveDatas.Clear();
            var curHeroData = data.heroData;
            // Builds a "before" hero by cloning the current one and setting its star level and
            // step back to the values before the upgrade, so the two states can be compared.
            var preHeroData = curHeroData.Clone();
            preHeroData.starLevel = data.fromStarLevel;
            preHeroData.starStep = data.fromStarStep;
            UIHelper.GetHeroImprovedAffixes(preHeroData, curHeroData, ref mAttributeImproveDatas);
            mLoopScroll.totalCount = mAttributeImproveDatas.Count;
            mLoopScroll.RefreshCells();
        }
        
        void ShowForIntelligenceLevelUp(UIHeroStarUpData.IntelligenceLevelUpData data){
            mTextTitle.text = "Text_Player_Level_UP_Title_UI";
            mTextDesc.text = LocalizationMgr.Format("Text_Intelligence_LevelUp", data.toLevel);
            var fromCfg = GameCommon.IntelligenceUtils.GetIntelligenceCfg(data.fromLevel);
            var toCfg = GameCommon.IntelligenceUtils.GetIntelligenceCfg(data.toLevel);
            // Always yields three rows of (label key, old value, new value); for example, if the
            // old config has TaskNum 3 and the new one 5, the first row is
            // ("Text_Intelligence_ShowCount", "3", "5").
            mValues.Clear();
            mValues.Add(("Text_Intelligence_ShowCount", fromCfg.TaskNum.ToString(), toCfg.TaskNum.ToString()));
            mValues.Add(("Text_Intelligence_Capacity", fromCfg.TaskNumMax.ToString(), toCfg.TaskNumMax.ToString()));
            mValues.Add(("Text_Intelligence_ChargeTime", GameCommon.IntelligenceUtils.FormatChargeTime(fromCfg.TaskNumAddTime), GameCommon.IntelligenceUtils.FormatChargeTime(toCfg.TaskNumAddTime)));
            mLoopScroll.totalCount = mValues.Count;
            mLoopScroll.RefreshCells();
        }
        private void ProvideData(UIHeroAttributeUpItem model, int index){
            switch (Data.dataType){
                case UIHeroStarUpData.DataType.HeroStarUp:
                {
                    model.Show(mAttributeImproveDatas[index]);
                    break;
                }
                case UIHeroStarUpData.DataType.IntelligenceLevelUp:
                {
                    // index runs from 0 to totalCount - 1, which OnShown set to this list's count.
                    var (title, from, to) = mValues[index];
                    model.Show(title, from.ToString(), to.ToString());
                    break;
                }
            }
        }
        
        private void OnBtnOKTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data) {
            CloseSelf();
        }

         /// <summary>
         /// Persists across shows and is rebuilt by ShowForHeroStarUp.
         /// </summary>
         private List<AffixImproveData> mAttributeImproveDatas = new List<AffixImproveData>();
     private List<(string itemTitle, string from, string to)> mValues = new List<( string, string,string)>();
    }
}
