/*
 * Shows a troop capacity breakdown. The total goes into one standalone unit widget and the list
 * holds the parts. RefreshTotalCapacity computes the total and base capacity, collects the soldier
 * types whose extra capacity is positive, sorts them by key, and sets the list to one row more
 * than that count. The list's refresh callback then fills row 0 with the base capacity and each
 * later row with one soldier type's extra. So RefreshTotalCapacity must run before the rows
 * refresh, since they read mBaseCapacity and mSoldierTypeList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GameCommon.Hero;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = System.Random;

namespace UI
{
[GameCommon.Identifier(1396391360)]
[UIDescribe("Assets/Res/UI/Prefab/Map/UIHeroSkillCapacity.prefab", "Window")]
public class UIHeroSkillCapacity : UIBase<UIMapCreateTroopCreateData>
{
    #region auto code !please do not modify!
    protected GameObject mGoUIHeroSkillCapacityUnit;
    protected GameObject mGoUIHeroAffixInfoUnit;
    protected ChildGroupController mChildGroupControllerList;
    protected GameObject mBtnCloseBtn;
    private void OnAutoLoad()
    {
        mGoUIHeroSkillCapacityUnit = GameObject.FindByFullPath($"Root/List/UIHeroSkillCapacityUnit");
        mGoUIHeroAffixInfoUnit = GameObject.FindByFullPath($"Root/UIHeroAffixInfoUnit");
        mChildGroupControllerList = GameObject.GetComponent<ChildGroupController>($"Root/List");
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, $"Root/CloseBtn", OnBtnCloseBtnTrigger, out mBtnCloseBtn);
    }
    #endregion

    private UIHeroSkillCapacityUnit mTotalCapacityUnit;
    /// <summary>
    /// Set by RefreshTotalCapacity from CalcTroopCapacity's out value and read by row 0.
    /// </summary>
    private long mBaseCapacity;
    
    /// <summary>
    /// Reused across shows and cleared on each refresh. Position i holds the type shown in list row
    /// i + 1.
    /// </summary>
    private List<int> mSoldierTypeList = new (10);
    
    protected override void OnLoad()
    {
        OnAutoLoad();
        mTotalCapacityUnit = (UIHeroSkillCapacityUnit)WidgetContainer.AddSingle<UIHeroSkillCapacityUnit>(mGoUIHeroAffixInfoUnit);
        // Rows are filled lazily through this callback whenever the list's child count is
        // refreshed.
        mChildGroupControllerList.AddRefreshBarEvent<UIHeroSkillCapacityUnit>(RefreshCapacityUnit);
    }

    protected override void OnShown()
    {
        base.OnShown();
        RefreshTotalCapacity();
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
        // Also removes this window from the global EventMgr on top of the base unregistering.
        EventMgr.I.UnregisterEvent(this);
    }
    
    private void RefreshTotalCapacity()
    {
        var createData = Data.CreateData;
        int soldierCapacity = createData.CalcTroopCapacity(out int baseCapacity);
        mBaseCapacity = baseCapacity;
        mTotalCapacityUnit.Show();
        mTotalCapacityUnit.Refresh("Text_Hero_Skill_Capacity_Max", soldierCapacity);
        mSoldierTypeList.Clear();
        // Types with zero or negative extra capacity get no row. For example, {3:0, 2:500, 1:200}
        // gives [1, 2] after sorting and 3 rows: base, then type 1 at 200, then type 2 at 500.
        foreach (var t in createData.SoldierTypeExtraCapacities.Where(kv => kv.Value>0))
        {
            mSoldierTypeList.Add(t.Key);
        }
        mSoldierTypeList.Sort();
        mChildGroupControllerList.RefreshChildCount(mSoldierTypeList.Count + 1);
    }
    
    private void RefreshCapacityUnit(int index, UIHeroSkillCapacityUnit unit)
    {
        if (index == 0)
        {
            unit.Refresh("Text_Hero_Skill_Capacity_Base", mBaseCapacity);
        }
        else
        {
            var createData = Data.CreateData;
            // The index is shifted by one because row 0 is the base row.
            var soldierType = mSoldierTypeList[index - 1];
            int capacity = createData.SoldierTypeExtraCapacities.GetValueOrDefault(soldierType, 0);
            unit.Refresh(LocalizationMgr.Format("Text_Hero_Skill_Capacity_Special", LocalizationMgr.Get(UIHelper.GetEquipSoliderTypeName(soldierType))), capacity);
        }
    }
    
    private void OnBtnCloseBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
    {
        CloseSelf();
    }
  
}
}
