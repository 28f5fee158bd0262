/*
 * Filter popup for ship equipment, with a multi-select tier list and a single-select term effect
 * list built from ShipConst show lists. Each open resets the choice to the first tier and the
 * first term. Clicks change the selection state and redraw the whole list. Confirm passes the tier
 * list and the chosen term to the caller's sureEvent, but only when at least one tier is selected
 * and the term is not 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Linq;
using GameCommon;
using GARBEZO;
using GameEvent;
using GARBEZO.UI;
using Game.Extensions;

namespace UI
{
[UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipIntoSizerPop.prefab")]
[Identifier(2078910221)]
public class UIShipEquipIntoSizerPop : UIBase<UIShipEquipIntoSizerPopData>
{
    protected GameObject mGoUIShipEquipFilterUnit;
    protected ChildGroupController mControllerEffectSizer;
    protected ChildGroupController mControllerTierSizer;
    protected GameObject mBtnUIBtnCommon;
    protected GameObject mBtnReturn;

    private void OnAutoLoad()
    {
        mGoUIShipEquipFilterUnit = GameObjectExtensions.FindByFullPath(GameObject, "Root/TierSizer/UIShipEquipFilterUnit");
        mControllerEffectSizer = GameObjectExtensions.GetComponent<ChildGroupController>(GameObject, "Root/EffectSizer");
        mControllerTierSizer = GameObjectExtensions.GetComponent<ChildGroupController>(GameObject, "Root/TierSizer");
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BG/BgTitle/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);

    }

    protected override void OnLoad()
    {
        OnAutoLoad();
        // Each controller calls its callback once per child index when RefreshChildCount runs, so
        // both lists are drawn through these callbacks.
        mControllerEffectSizer.AddRefreshBarEvent<UIShipEquipFilterUnit>(OnRefreshBarTerm);
        mControllerTierSizer.AddRefreshBarEvent<UIShipEquipFilterUnit>(OnRefreshBarTier);
    }

    /// <summary>
    /// The selected tier values, not list indexes; toggled by clicks and passed to sureEvent on
    /// confirm.
    /// </summary>
    List<int> mTierSelect = new List<int>();
    /// <summary>
    /// Holds one term value, since only one term effect can be chosen at a time.
    /// </summary>
    int mCurSelectTerm;

    void RefreshTier()
    {
        mControllerTierSizer.RefreshChildCount(GameCommon.Const.ShipConst.SettingTierShowList.Count);
    }
    void OnRefreshBarTier(int index,UIShipEquipFilterUnit unit)
    {
        int tier = GameCommon.Const.ShipConst.SettingTierShowList[index];
        unit.RefreshDesc(tier,UIHelper.GetShipEquipTierName(tier));
        // A cell is highlighted when its tier is in mTierSelect.
        unit.SetSelect(mTierSelect.Contains(tier));
        unit.clickEvent = OnClickTier;
    }

    void OnClickTier(UIShipEquipFilterUnit unit)
    {
        // Clicking a selected tier removes it and clicking an unselected one adds it, so several
        // tiers can be active at once.
        if(mTierSelect.Contains(unit.ID))
        {
            mTierSelect.Remove(unit.ID);
        }
        else
        {
            mTierSelect.Add(unit.ID);
        }
        // The list is redrawn so every cell's highlight matches the new selection.
        RefreshTier();
    }

    void RefreshTermEffect()
    {
        mControllerEffectSizer.RefreshChildCount(GameCommon.Const.ShipConst.SettingTermShowList.Count);
    }
    void OnRefreshBarTerm(int index, UIShipEquipFilterUnit unit)
    {
        int term = GameCommon.Const.ShipConst.SettingTermShowList[index];
        unit.RefreshDesc(term,UIHelper.GetShipEquipTermEffectName(term));
        unit.SetSelect(mCurSelectTerm == term);
        unit.clickEvent = OnClickTerm;
    }
    void OnClickTerm(UIShipEquipFilterUnit unit)
    {
        // Choosing a term replaces the previous one, and redrawing clears the old highlight.
        mCurSelectTerm = unit.ID;
        RefreshTermEffect();
    }
    protected override void OnShown()
    {
        base.OnShown();
        // Defaults are loaded before both lists are drawn so the first draw shows the default
        // highlights.
        LoadDefaultData();
        RefreshTier();
        RefreshTermEffect();
    }

    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();
        GameEvent.EventMgr.I.UnregisterEvent(this);
    }

    void LoadDefaultData()
    {
        mTierSelect.Clear();
        // The show lists must each have at least one entry, or these index reads throw.
        mTierSelect.Add(GameCommon.Const.ShipConst.SettingTierShowList[0]);
        mCurSelectTerm = GameCommon.Const.ShipConst.SettingTermShowList[0];
    }
    void OnBtnUIBtnCommonTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
    {
        if(mTierSelect.Count == 0)
        {
            return;
        }
        // A term of 0 counts as no choice, so confirm does nothing.
        if(mCurSelectTerm == 0)
        {
            return;
        }
        // The live mTierSelect list is passed to the caller; it is cleared again on the next open.
        Data.sureEvent?.Invoke(mTierSelect,mCurSelectTerm);
        CloseSelf();
    }

    private void OnBtnReturnTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
    {
        CloseSelf();
    }
}
}
