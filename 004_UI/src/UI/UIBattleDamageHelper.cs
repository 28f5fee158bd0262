/*
 * Runs the floating texts of one damage window. A BattleDamageData with a positive id refreshes
 * the running element that has the same id. Otherwise an element class is chosen by damage type,
 * and the element is taken from the pool, parented under the pool root on the UI or Default layer,
 * and registered. Update returns finished elements to the pool and ticks the rest, and Clear
 * returns them all. IsOwnUnit decides whether a unit counts as the local player's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Map;
using UnityEngine;

namespace UI
{
public class UIBattleDamageHelper
{
    private HUDUIElementPoolManager mElementPoolManager;
    private bool mUI;
    private Dictionary<DamageType, Type> SourceToUIDictionary = new Dictionary<DamageType, Type>
    {
        { DamageType.Normal, typeof(UIHUDBattleNormal) },
        { DamageType.Recovery, typeof(UIHUDBattleNormal) },
        { DamageType.Collider, typeof(UIHUDBattleSpriteText) },
        { DamageType.Skill, typeof(UIHUDBattleNormal) },
        { DamageType.TotalDamage, typeof(UIHUDBattleDPS) },
        { DamageType.Attack, typeof(UIHUDBattleSpriteText) },
        { DamageType.Defense, typeof(UIHUDBattleSpriteText) },
        { DamageType.Fishing, typeof(UIHUDBattleNormal) },
    };
    private readonly List<UIBattleFloatTipsBase> ListRunningTxt = new List<UIBattleFloatTipsBase>();

    /// <summary>
    /// isUI selects the UI layer for roots and is passed to the Init of every element.
    /// </summary>
    public UIBattleDamageHelper(HUDUIElementPoolManager elementPoolManager, bool isUI)
    {
        mElementPoolManager = elementPoolManager;
        mUI = isUI;
    }

    public bool HasElement => ListRunningTxt.Count > 0;

    /// <summary>
    /// A list may carry both a single entry and a list; the single entry pops first.
    /// </summary>
    public void PopDamage(UIBattleDamageList damageList)
    {
        if (damageList.damageData != null)
        {
            PopDamage(damageList.damageData);
        }
        if (damageList.damageDatas != null)
        {
            PopDamage(damageList.damageDatas);
        }
    }

    public void PopDamage(IReadOnlyList<BattleDamageData> damageDatas)
    {
        foreach (var damageText in damageDatas)
        {
            PopDamage(damageText);
        }
    }

    public void PopDamage(BattleDamageData damageData)
    {
        UIBattleFloatTipsBase uiHUDBattleDPS = null;
        // Only positive ids are matched, so data sent repeatedly with one id keeps updating one
        // element, while id 0 always creates a new one.
        if (damageData.id > 0)
        {
            uiHUDBattleDPS = ListRunningTxt.Find(p => p.ID == damageData.id);
        }

        if (uiHUDBattleDPS == null)
        {
            SourceToUIDictionary.TryGetValue(damageData.typ, out var type);
            // 创建对象
            uiHUDBattleDPS = (UIBattleFloatTipsBase)mElementPoolManager.Get(type);
            uiHUDBattleDPS.SetParent(mElementPoolManager.GetRoot(type, 0,
                (int)(mUI ? Global.UnityLayers.UI : Global.UnityLayers.Default)));
            
            // Activation and Init run before Refresh, so the reused element's offsets and tween
            // hook are reset before the new data plays.
            uiHUDBattleDPS.Active = true;
            uiHUDBattleDPS.Init(mUI);
            uiHUDBattleDPS.ApplyLogicActive();

            ListRunningTxt.Add(uiHUDBattleDPS);
        }

        uiHUDBattleDPS.Refresh(damageData);
    }

    /// <summary>
    /// Same filtering as HUDEventMonitor.OnJumpTextNtf, but pops straight into this helper.
    /// </summary>
    private void OnJumpTextNtf(alteria.JumpTextNtf ntf)
    {
        if (ntf.attackerID == 0)
        {
            return;
        }

        var isOwn = IsOwnUnit(ntf.unitID, out var unit);
        if (!ntf.isAll && !IsOwnUnit(ntf.attackerID, out _)
         && !isOwn)
        {
            return;
        }

        var data = new BattleDamageData {
            damage = -ntf.value,
            typ = DamageType.Normal,
            followUnit = unit,
            isOwn = isOwn,
        };
        PopDamage(data);
    }

    private void OnJumpBattleText(BattleDamageData ntf)
    {
        PopDamage(ntf);
    }

    private void OnJumpBattleTextList(List<BattleDamageData> list)
    {
        foreach (var data in list)
        {
            OnJumpBattleText(data);
        }
    }

    public static bool IsOwnUnit(long unitId, out Unit unit)
    {
        // With no current scene or an unknown id, returns false with unit null.
        unit = Logic.G.CurScene?.GetSystem<UnitSystem>().GetUnit(unitId);
        if (unit == null)
        {
            return false;
        }

        // Troops are compared by player, and a rally troop belongs to anyone listed in its
        // playerTroops; other units are compared by owning city.
        if (unit.UnitType == (int)alteria.UnitType.TroopUnit) // 部队
        {
            var troop = unit.GetComponent<TroopComp>();
            // 集结部队算权限主的部队
            if (troop.IsRallyTroop)
            {
                return troop.TroopInfo.rallyInfo.playerTroops.ContainsKey(Logic.G.PlayerID);
            }

            return troop.PlayerID == Logic.G.PlayerID;
        }

        return unit.OwnerID == Logic.G.CityID;
    }

    public void Update(float deltaTime)
    {
        if (ListRunningTxt.Count == 0)
        {
            return;
        }

        // 回收死掉的
        foreach (var uiHUDBattleBase in ListRunningTxt.Where(txt => txt.IsRemove))
        {
            mElementPoolManager.Release(uiHUDBattleBase);
        }

        // Release has to come first: once removed from the list, the finished elements could no
        // longer be found to return them to the pool.
        ListRunningTxt.RemoveAll(p => p.IsRemove);
        // Ticks run after removal, so an element that finishes during its own Update is released
        // on the next call.
        ListRunningTxt.ForEach(p =>
        {
            p.Update();
        });
    }
    
    public void Clear()
    {
        // Returns every element to the pool, finished or not.
        foreach (var uiHUDBattleBase in ListRunningTxt)
        {
            mElementPoolManager.Release(uiHUDBattleBase);
        }

        ListRunningTxt.Clear();
    }
}
}
