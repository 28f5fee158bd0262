/*
 * Confirmation screen for breaking down the equipment listed in the screen data. Refresh adds up
 * the decompose items of each equipment into one reward list sorted by item ID and shows it, with
 * a tip when any piece is high grade. The confirm button sends ReqDecomposeShipEquip. On
 * ShipEquipDecomposeSuccess the screen closes and opens the item receive screen with the same
 * preview list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GameCommon;
using GARBEZO;
using GameEvent;
using GARBEZO.UI;
using Game.Extensions;
using alteria;
using Logic;

namespace UI
{
[UIDescribe("Assets/Res/UI/Prefab/Ship/ShipEquip/UIShipEquipInto.prefab")]
[Identifier(1456897005)]
public class UIShipEquipInto : UIBase<UIShipEquipIntoData>
{
    protected GameObject mGoTips;
    protected UnityEngine.UI.LoopHorizontalScrollRect mLoopHorizontalScrollRectItemList;
    protected GameObject mBtnReturn;
    protected GameObject mBtnUIBtnCommon;
    protected GameObject mBtnComposeTips;

    private void OnAutoLoad()
    {
        mGoTips = GameObjectExtensions.FindByFullPath(GameObject, "Root/Tips");
        mLoopHorizontalScrollRectItemList = GameObjectExtensions.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>(GameObject, "Root/ItemList");
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BG/ComposeTips", OnBtnComposeTipsTrigger, out mBtnComposeTips);
    }

    protected override void OnLoad()
    {
        OnAutoLoad();
    }

    protected override void OnShown()
    {
        base.OnShown();
        Refresh();
    }

    void Refresh()
    {
        // Both collections are fields kept across showings, so they are emptied first to avoid
        // adding to the previous totals.
        rewardList.Clear();
        rewardDic.Clear();
        var hasGetWish = false;
        foreach (var equipId in Data.equipIds)
        {
            var shipEquipData = G.Player.GetMeta<ShipMeta>().GetShipEquip(equipId);
            // IDs that ShipMeta no longer knows are skipped and add nothing to the rewards.
            if(shipEquipData != null)
            {
                // The tip appears if any piece has a term color of at least 3 or a quality of at
                // least 4.
                if(shipEquipData.TermHighestColor >= 3 || shipEquipData.EquipQuality >= 4)
                {
                    hasGetWish = true;
                }
                foreach(var item in Utils.ShipUtils.GetShipEquipDecomposeItems(shipEquipData.cfgId, shipEquipData.level))
                {
                    // The same item from several pieces is summed. Two pieces each giving 5 of
                    // item 100 produce one entry of 10.
                    rewardDic[item.Key] = rewardDic.GetValueOrDefault(item.Key) + item.Value;
                }
            }
        }
        foreach(var one in rewardDic)
        {
            // Every merged entry is given itemType 1.
            rewardList.Add(new EndowItemData{itemID = one.Key,itemType = 1,num = one.Value});
        }
        // The list is sorted by item ID from highest to lowest.
        rewardList.Sort((a,b)=>{return b.itemID.CompareTo(a.itemID);});
        ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectItemList.gameObject, rewardList);
        mGoTips.SetActive(hasGetWish);
    }

    private void OnShipEquipDecomposeSuccess(List<long> ids)
    {
        CloseSelf();
        
        // The receive screen is shown the preview totals computed in Refresh.
        WndMgr.Push<UIItemReceive>(new UIItemReceiveData{ source = UIItemReceiveData.Source.Endow,items = rewardList});
    }

    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        GameEvent.EventMgr.I.RegisterEvent<List<long>>(GameEvent.TEventType.ShipEquipDecomposeSuccess, OnShipEquipDecomposeSuccess, this);
    }

    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();
        GameEvent.EventMgr.I.UnregisterEvent(this);
    }

    void OnBtnUIBtnCommonTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
    {
        UIHelper.CheckErrorCode(G.Player.GetMeta<ShipMeta>().ReqDecomposeShipEquip(Data.equipIds));
    }

    void OnBtnReturnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
    {
        CloseSelf();
    }

    private void OnBtnComposeTipsTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
    {
        UIHelper.ShowRuleTips(6669);
    }
    /// <summary>
    /// Maps item ID to total count. It is rebuilt on each Refresh and then turned into rewardList.
    /// </summary>
    Dictionary<int,long> rewardDic = new Dictionary<int, long>();
    List<EndowItemData> rewardList = new List<EndowItemData>();
}
}
