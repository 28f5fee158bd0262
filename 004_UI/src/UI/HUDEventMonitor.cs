/*
 * Turns battle events into floating damage text. Init registers four EventMgr handlers, calling
 * DeInit first so that a repeated Init does not register twice. Each handler wraps its payload in
 * a UIBattleDamageList and routes it by its isWorld flag to the world or the screen damage window.
 * A window that is already open and active receives the data through its Helper; otherwise the
 * window is shown with the data as its argument. The public PopDamage overloads do the same under
 * a host window type T.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using UI;
using UnityEngine;

namespace UI
{
public class HUDEventMonitor : Singleton<HUDEventMonitor>
{
    public readonly List<BattleDamageData> UIBattleDamageDatas = new List<BattleDamageData>();
    public readonly List<BattleDamageData> WorldBattleDamageDatas = new List<BattleDamageData>();
    /// <summary>
    /// Starts at 1 and grows with every skill text, giving each one a new randomPosIndex, so
    /// successive skill texts take different offsets.
    /// </summary>
    private int skillIndex = 1;
    
    public void Init()
    {
        DeInit();
        
        EventMgr.I.RegisterEvent<alteria.JumpTextNtf>(TEventType.OnJumpTextNtf, OnJumpTextNtf, this);
        EventMgr.I.RegisterEvent<BattleDamageData, bool>(TEventType.OnJumpBattleText, OnJumpBattleText, this);
        EventMgr.I.RegisterEvent<List<BattleDamageData>, bool>(TEventType.OnJumpBattleTextList, OnJumpBattleTextList, this);
        EventMgr.I.RegisterEvent<int, Vector3>(TEventType.OnJumpSkillText, OnJumpSkillText, this);
    }

    public void DeInit() {
        // Drops every registration made with this object as owner.
        EventMgr.I.UnregisterEvent(this);
        UIBattleDamageDatas.Clear();
        WorldBattleDamageDatas.Clear();
    }

    private void OnJumpBattleTextList(List<BattleDamageData> dataList, bool isWorld) {
        // Numbers the items 1, 2, 3… in list order, writing into the caller's objects;
        // UIBattleFloatTipsBase uses the index to stack the texts instead of randomising them.
        int i = 1;
        foreach (var VARIABLE in dataList)
        {
            VARIABLE.randomPosIndex = i;
            i++;
        }
        
        var data = new UIBattleDamageList{
            damageDatas = dataList
        };
        InternalPopDamage(data, isWorld);
    }

    /// <summary>
    /// T is handed to WndMgr as the host of the damage window; see InternalPopDamage&lt;T, U&gt;.
    /// </summary>
    public void PopDamage<T>(List<BattleDamageData> dataList, bool isWorld = false)
        where T : UIBase
    {
        var data = new UIBattleDamageList{
            damageDatas = dataList
        };
        InternalPopDamage<T>(data, isWorld);
    }
    
    public void PopDamage<T>(BattleDamageData data, bool isWorld = false)
        where T : UIBase
    {
        var attackerData = new UIBattleDamageList{
            damageData = data
        };
        InternalPopDamage<T>(attackerData, isWorld);
    }

    private void OnJumpBattleText(BattleDamageData data, bool isWorld) {
        var attackerData = new UIBattleDamageList{
            damageData = data
        };
        
        InternalPopDamage(attackerData, isWorld);
    }

    private void OnJumpSkillText(int skillId, Vector3 pos)
    {
        // A missing skill or skill-info config shows nothing; the info is looked up by the skill
        // config's SkillId, not by skillId itself.
        var skillConfig = CHeroSkill.I(skillId);
        if (skillConfig == null)
        {
            return;
        }
        var skillInfoConfig = CHeroSkillInfo.I(skillConfig.SkillId);
        if (skillInfoConfig == null)
        {
            return;
        }

        string showStr = "";
        // SkillShowType 4 selects a different localization key; both keys format the localized
        // skill name into the text.
        if (skillInfoConfig.SkillShowType == 4)
        {
            showStr = GARBEZO.Localization.LocalizationMgr.Format("Text_LingShuang_Skill_OnSea", GARBEZO.Localization.LocalizationMgr.Get(skillInfoConfig.Name));
        }
        else
        {
            showStr = GARBEZO.Localization.LocalizationMgr.Format("Text_OneHitKill_OnSea", GARBEZO.Localization.LocalizationMgr.Get(skillInfoConfig.Name));
        }
        // damage stays 0, and damageShowStr overrides the number in ShowDamage.
        var data = new BattleDamageData {
            typ = DamageType.Normal,
            position = pos,
            damageShowStr = showStr,
            randomPosIndex = skillIndex
        };
        
        skillIndex++;

        InternalPopDamage(new UIBattleDamageList{
            damageData = data
        }, true);
    }

    private void OnJumpTextNtf(alteria.JumpTextNtf ntf) {
        if (ntf.attackerID == 0)
        {
            return;
        }

        var isOwn = UIBattleDamageHelper.IsOwnUnit(ntf.unitID, out var unit);
        // Shown only when isAll is set, or when the attacker or the hit unit is the player's own;
        // an attacker ID of 0 never shows.
        if (!ntf.isAll && !UIBattleDamageHelper.IsOwnUnit(ntf.attackerID, out _)
         && !isOwn)
        {
            return;
        }

        // The value is negated, so a positive value is shown without a plus sign; randomPosIndex 0
        // makes the tip randomise its offset.
        var data = new BattleDamageData {
            damage = -ntf.value,
            typ = DamageType.Normal,
            followUnit = unit,
            isOwn = isOwn,
            randomPosIndex = 0
        };
        InternalPopDamage(new UIBattleDamageList{
            damageData = data
        }, true);
    }

    private void InternalPopDamage<T> (UIBattleDamageList damageData, bool isWorld) where T : UIBase {
        if (isWorld)
        {
            InternalPopDamage<T, UIMapBattleWorldDamage>(damageData);
        }
        else
        {
            InternalPopDamage<T, UIMapBattleDamage>(damageData);
        }
    }

    private void InternalPopDamage(UIBattleDamageList damageData, bool isWorld) {
        if (isWorld)
        {
            InternalPopDamage<UIMapBattleWorldDamage>(damageData);           
        }
        else
        {
            InternalPopDamage<UIMapBattleDamage>(damageData);
        }
    }

    /// <summary>
    /// U is the damage window hosted under T; only a window that exists and is active takes the
    /// data directly.
    /// </summary>
    private void InternalPopDamage<T, U>(UIBattleDamageList damageData)
        where T : UIBase
        where U : UIBase, IDamageHelperGet, new() {
        var ui = WndMgr.GetSub<T, U>();
        if (ui != null && ui.IsActive)
        {
            ui.Helper?.PopDamage(damageData);
        }
        else
        {
            WndMgr.ShowAsSub<T, U>(damageData);
        }
    }
    /// <summary>
    /// The same rule, without a host window.
    /// </summary>
    private void InternalPopDamage<T>(UIBattleDamageList damageDatas) where T : UIBase, IDamageHelperGet, new()
    {
        var ui = WndMgr.Get<T>();
        if (ui != null && ui.IsActive)
        {
            ui.Helper?.PopDamage(damageDatas);
        }
        else
        {
            WndMgr.Show<T>(damageDatas);
        }
    }
}
}
