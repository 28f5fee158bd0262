/*
 * Repair screen for one ship equipment item. OnShown looks up the ShipEquipData for the equipId
 * passed in the screen data, and Refresh shows its current durability, the durability after a
 * repair, the gold cost and the gem cost. Each button sends ReqRepairShipEquip with a flag that
 * selects gems or gold. RepairShipEquipSuccess runs Refresh again, reading the same data object
 * that was fetched on show.
 */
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
using alteria;
using Logic;

namespace UI
{
[UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipFix.prefab")]
[Identifier(46993640)]
public class UIShipEquipFix : UIBase<UIShipEquipData>
{
    protected GameObject mGoUIBtnGemUnlock;
    protected GameObject mGoUIBtnGoldUnlock;
    protected GARBEZOText mGARBEZOTextNextDurable;
    protected GARBEZOText mGARBEZOTextCurDurable;
    protected GameObject mBtnReturn;
    protected GameObject mBtnComposeTips;
    private UIBtnGemUnlock mBtnGemUnlock;
    private UIBtnGoldUnlock mBtnGoldUnlock;
    /// <summary>
    /// Fetched once in OnShown and read by Refresh and both repair requests.
    /// </summary>
    private ShipEquipData mEquipData;

    private void OnAutoLoad()
    {
        mGoUIBtnGemUnlock = GameObjectExtensions.FindByFullPath(GameObject, "Root/UIBtnGemUnlock");
        mGoUIBtnGoldUnlock = GameObjectExtensions.FindByFullPath(GameObject, "Root/UIBtnGoldUnlock");
        mGARBEZOTextNextDurable = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/TxtGroup/NextDurable");
        mGARBEZOTextCurDurable = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Root/TxtGroup/CurDurable");
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BG/ComposeTips", OnBtnComposeTipsTrigger, out mBtnComposeTips);
    }

    protected override void OnLoad()
    {
        OnAutoLoad();
        // The button wrappers are built only after OnAutoLoad, because they need the found child
        // objects.
        mBtnGoldUnlock = new UIBtnGoldUnlock(mGoUIBtnGoldUnlock);
        mBtnGemUnlock = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
    }

    protected override void OnShown()
    {
        base.OnShown();
        mEquipData = G.Player.GetMeta<ShipMeta>().GetShipEquip(Data.equipId);
        Refresh();
    }

    protected override void OnHidden()
    {
        base.OnHidden();
        // Both cost buttons are hidden when the screen closes.
        mBtnGemUnlock.Hide();
        mBtnGoldUnlock.Hide();
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.RepairShipEquipSuccess, OnRepairShipEquipSuccess, this);
    }

    private void OnRepairShipEquipSuccess(long obj)
    {
        Refresh();
    }

    void Refresh()
    {
        UIHelper.SetLongText(mGARBEZOTextCurDurable,mEquipData.durability);
        // The preview adds the constant repair amount and caps it at max durability. Durability
        // 40, an amount of 30 and a maximum of 60 show 60, not 70.
        UIHelper.SetLongText(mGARBEZOTextNextDurable, Mathf.Min(mEquipData.durability + GameCommon.Cfg.CConstCfg.Instance.ShipEquipDiamondFixDurability,mEquipData.maxDurability));
        // The cost comes from the equipment data, and the click sends the gold repair request.
        mBtnGoldUnlock.Refresh(mEquipData.GoldRepairCost,OnClickGoldUnlock,0);
        mBtnGemUnlock.ShowGem(GameCommon.Cfg.CConstCfg.Instance.ShipEquipDiamondFix,OnClickGemUnlock);
    }
        
    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();
        GameEvent.EventMgr.I.UnregisterEvent(this);
    }

    void OnBtnReturnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
    {
        CloseSelf();
    }
    private void OnBtnComposeTipsTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
    {
        UIHelper.ShowRuleTips(6668);
    }

    void OnClickGoldUnlock()
    {
        // A false flag requests a gold repair; any error code from the request goes to
        // CheckErrorCode.
        UIHelper.CheckErrorCode(G.Player.GetMeta<ShipMeta>().ReqRepairShipEquip(mEquipData.equipId,false));
    }

    void OnClickGemUnlock()
    {
        // A true flag requests a gem repair, which costs the ShipEquipDiamondFix constant shown on
        // the gem button.
        UIHelper.CheckErrorCode(G.Player.GetMeta<ShipMeta>().ReqRepairShipEquip(mEquipData.equipId,true));
    }
}
}
