/*
 * Tracks the ordered list of customer units at a shop counter and which one is currently selected
 * for serving. The SelectedUnitID setter is the single point where selection changes: it restores
 * the old unit's interaction and selection, locks the new one and points the camera at it, or
 * clears everything when no unit is left. ServeCustomer picks a sell HUD and ShopSell window or an
 * NPC dialogue window from the customer's type and dialogue config. Dialogue-finished and served
 * events then re-serve the same customer or advance to the next one. If a window is still open,
 * that step is deferred into the hidden callback.
 */
using System;
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using Cfg = GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using GARBEZO;
using UI;
using UnityEngine;

namespace Render.Scene;

public class CounterSystem : SceneSystem, IShopCounter
{
    /// <summary>
    /// Selection state shared by serving, cleanup and the event handlers, reused across selections
    /// rather than recreated.
    /// </summary>
    private class SelectedInfo
    {
        public long shopSellHudID;
        public Type showUIType;
        public Action uiHiddenCallback;
        public Func<int?, UniTask<int>> finishDialogueStep;
        public long unitID = INVALID_UNIT_ID;

        /// <summary>
        /// The callback is cleared before it is invoked, so a callback that calls ServeCustomer and
        /// installs a fresh StopVisit callback keeps that new one instead of having it wiped.
        /// </summary>
        public void OnUIHidden()
        {
            showUIType = null;
            var callback = uiHiddenCallback;
            uiHiddenCallback = null;
            callback?.Invoke();
        }

        /// <summary>
        /// With no delegate installed, for example after CleanSelect has cleared it, the step
        /// resolves to 0.
        /// </summary>
        public UniTask<int> FinishDialogueStep(int? option)
        {
            return finishDialogueStep?.Invoke(option) ?? UniTask.FromResult(0);
        }
    }

    /// <summary>
    /// Insertion order defines the cycling order used by previous/next selection.
    /// </summary>
    private readonly List<long> UnitIDs = new();

    /// <summary>
    /// Non-null while a finish-dialogue request is awaiting its ShopCustomerFinishDialogue event,
    /// so repeated step calls share one pending result.
    /// </summary>
    private UniTaskCompletionSource<int> mTcs;

    private SelectedInfo mSelectedInfo = new();

    private const long INVALID_CUSTOMER_ID = -1;
    private const long INVALID_UNIT_ID = -1;

    public event Action OnCustomerCountChanged;

    public event Action OnSelectCustomer;

    /// <summary>
    /// The HUD id is 0 until the first ServeCustomer generates one.
    /// </summary>
    MapWidgetShopSell IShopCounter.CustomerHUD =>
        UIHUDMapWidgets.Get<MapWidgetShopSell>(mSelectedInfo.shopSellHudID);

    /// <summary>
    /// These selected-customer properties are resolved from SelectedUnitID on every access and
    /// yield null or INVALID_CUSTOMER_ID when that unit no longer exists.
    /// </summary>
    public CustomerData SelectedCustomerData =>
        GetSystem<UnitSystem>().GetUnit(SelectedUnitID)?.GetComponent<ShopVisitorComp>().CustomerData;

    public long SelectedCustomerID =>
        GetSystem<UnitSystem>().GetUnit(SelectedUnitID)?.GetComponent<ShopVisitorComp>().CustomerID ?? INVALID_CUSTOMER_ID;

    public Transform SelectedNpcTransform =>
        GetSystem<UnitSystem>().GetUnit(SelectedUnitID)?.GetComponent<DisplayComp>()?.GameObject.transform;

    public int UnitCount => UnitIDs.Count;

    public override bool OnInit()
    {
        return true;
    }

    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();
        // All three handlers use this as listener, so the single UnregisterEvent(this) in
        // OnDestroy removes them together.
        GetSystem<EventSystem>().RegisterEvent<long, bool>(GameEvent.TEventType.OnItemUnlockChanged, OnItemUnlockChanged, this);
        GetSystem<EventSystem>().RegisterEvent<long, ErrorCode, int>(GameEvent.TEventType.ShopCustomerFinishDialogue, OnCustomerDialogueFinished, this);
        GetSystem<EventSystem>().RegisterEvent<long, ErrorCode>(GameEvent.TEventType.OnShopServeCustomer, OnCustomerServed, this);
    }

    public override void OnDestroy()
    {
        OnCustomerCountChanged = null;
        OnSelectCustomer = null;
        // CleanSelect nulls the hidden callback before hiding the window, so StopVisit is not run
        // during teardown.
        CleanSelect();
        WndMgr.Hide<ShopSell>();
        GetSystem<EventSystem>().UnregisterEvent(this);
        base.OnDestroy();
    }

    public bool AddCustomer(long unitID)
    {
        // Duplicates are rejected with false and raise no count-changed event.
        if (UnitIDs.Contains(unitID))
        {
            return false;
        }

        UnitIDs.Add(unitID);
        OnCustomerCountChanged?.Invoke();
        return true;
    }

    public void RemoveCustomer(long unitID)
    {
        // The replacement is chosen before the unit leaves the list because TryGetAdjacentUnitID
        // needs the current selection's index; with no other Buyer or Seller the selection becomes
        // invalid, which triggers CleanSelect.
        if (unitID == SelectedUnitID)
        {
            using var poolObj = HashSetPool<CustomerType>.Get(out var matchTypes);
            matchTypes.Add(CustomerType.Buyer);
            matchTypes.Add(CustomerType.Seller);
            var selectID = TryGetAdjacentUnitID(1, matchTypes, out var id)
                               ? id
                               : INVALID_UNIT_ID;
            SelectedUnitID = selectID;
        }

        UnitIDs.Remove(unitID);
        // Raised even when the id was not in the list.
        OnCustomerCountChanged?.Invoke();
    }

    public void ServeCustomer(long unitID)
    {
        var unit = GetSystem<UnitSystem>().GetUnit(unitID);
        if (unit == null)
        {
            return;
        }

        // The selection and camera change happen before the data check, so a unit without customer
        // data stays selected with no window shown.
        SelectedUnitID = unitID;
        var customerData = unit.GetComponent<ShopVisitorComp>().CustomerData;
        if (customerData == null)
        {
            GARBEZO.D.I?.ErrorFormat("unit {0} has no customer data", unitID);
            return;
        }

        // Generated once and reused for every later serve, so one HUD widget follows whichever
        // customer is served.
        if (mSelectedInfo.shopSellHudID == 0)
        {
            mSelectedInfo.shopSellHudID = Singleton<IdGenerater>.Instance.GenerateId();
        }

        // Reassigned here because CleanSelect clears it.
        mSelectedInfo.finishDialogueStep ??= FinishDialogueStep;
        Type uiType = default;
        UIData uiData = default;
        switch (customerData.type)
        {
            case CustomerType.Buyer:
            {
                UIHUDMapWidgets.ShowUnit<long>(mSelectedInfo.shopSellHudID, HudTypes.ShopSell, Scene.ID);
                uiType = typeof(ShopSell);
                uiData = new ShopSellUIData { shopCounter = this };
            }
                break;
            case CustomerType.Seller:
            {
                var dialogueData = customerData.dialogueData;
                // A seller whose dialogue config exists talks first; otherwise it goes straight to
                // the sell window like a buyer.
                if (dialogueData != null && Cfg.CDialogue.ContainsKey(dialogueData.dialogueCfgID))
                {
                    uiType = typeof(UINpcDialogue);
                    uiData = new UINpcDialogueData
                    {
                        firstDialogueCfgID = dialogueData.dialogueCfgID,
                        onFinishStep = mSelectedInfo.FinishDialogueStep
                    };
                }
                else
                {
                    UIHUDMapWidgets.ShowUnit<long>(mSelectedInfo.shopSellHudID, HudTypes.ShopSell, Scene.ID);
                    uiType = typeof(ShopSell);
                    uiData = new ShopSellUIData { shopCounter = this };
                }
            }
                break;
            case CustomerType.Dialogue:
            {
                var comp = unit.GetComponent<HeroTalentTrailComp>();
                // This path opens no window and clears the selection at once through StopVisit.
                if (comp != null)
                {
                    comp.Select();
                    StopVisit();
                }
                else
                {
                    uiType = typeof(UINpcDialogue);
                    uiData = new UINpcDialogueData
                    {
                        firstDialogueCfgID = GetDialogueCfgID(),
                        onFinishStep = mSelectedInfo.FinishDialogueStep
                    };
                }
            }
                break;
        }

        // Hiding the shown window ends the visit through OnUIHidden unless a handler has swapped
        // in a different callback first.
        if (uiType != null)
        {
            mSelectedInfo.showUIType = uiType;
            mSelectedInfo.uiHiddenCallback = StopVisit;
            WndMgr.Show(uiType, uiData).OnHiddenCallback += mSelectedInfo.OnUIHidden;
        }
        else
        {
            mSelectedInfo.showUIType = null;
            mSelectedInfo.uiHiddenCallback = null;
        }
    }

    /// <summary>
    /// False when nothing is selected or no other Buyer or Seller qualifies.
    /// </summary>
    public bool CanSwitchCustomer()
    {

        using var poolObj = HashSetPool<CustomerType>.Get(out var matchTypes);
        matchTypes.Add(CustomerType.Buyer);
        matchTypes.Add(CustomerType.Seller);

        return TryGetAdjacentUnitID(1, matchTypes, out _);
    }

    public void SelectPrevCustomer()
    {
        using var poolObj = HashSetPool<CustomerType>.Get(out var matchTypes);
        matchTypes.Add(CustomerType.Buyer);
        matchTypes.Add(CustomerType.Seller);
        if (TryGetAdjacentUnitID(-1, matchTypes, out var unitID))
        {
            SelectedUnitID = unitID;
        }
    }

    public void SelectNextCustomer()
    {
        using var poolObj = HashSetPool<CustomerType>.Get(out var matchTypes);
        matchTypes.Add(CustomerType.Buyer);
        matchTypes.Add(CustomerType.Seller);
        if (TryGetAdjacentUnitID(1, matchTypes, out var unitID))
        {
            SelectedUnitID = unitID;
        }
    }

    private void StopVisit()
    {
        SelectedUnitID = INVALID_UNIT_ID;
    }

    private void CleanSelect()
    {
        // The window's callbacks are cleared before hiding so its hidden handler neither ends the
        // visit again nor reaches the dialogue step delegate.
        UIHUDMapWidgets.HideUnit(mSelectedInfo.shopSellHudID);
        if (mSelectedInfo.showUIType != null)
        {
            mSelectedInfo.uiHiddenCallback = null;
            mSelectedInfo.finishDialogueStep = null;
            var callback = mSelectedInfo.showUIType;
            mSelectedInfo.showUIType = null;
            WndMgr.Hide(callback);
        }

        if (SceneCameraManager.I?.Current is CameraControllerNormal ccn)
        {
            ccn.CancelWatch();
            UIHUDMapWidgets.CancelFocus();
        }
    }

    /// <summary>
    /// Walks the list circularly by step from the selected unit. It skips missing units, units
    /// without data, units with a valid dialogue config and units of other types, and fails once it
    /// wraps back to the selection. For example, with 4 units, index 3 and step 1 gives 4 % 4 = 0,
    /// and index 0 and step -1 gives -1 % 4 = -1, then 3.
    /// </summary>
    private bool TryGetAdjacentUnitID(int step, HashSet<CustomerType> matchTypes, out long unitID)
    {
        var curIndex = UnitIDs.IndexOf(SelectedUnitID);
        if (curIndex < 0)
        {
            unitID = INVALID_UNIT_ID;
            return false;
        }

        var unitSystem = GetSystem<UnitSystem>();
        do
        {
            curIndex += step;
            if (curIndex >= UnitIDs.Count)
            {
                curIndex %= UnitIDs.Count;
            }
            else if (curIndex < 0)
            {
                // The C# remainder keeps the dividend's sign, so a negative result is shifted up
                // by Count.
                var mod = curIndex % UnitIDs.Count;
                curIndex = mod == 0 ? 0 : mod + UnitIDs.Count;
            }

            unitID = UnitIDs[curIndex];
            // A full lap back to the selection means nothing else qualified; this also ends the
            // loop for a one-unit list.
            if (unitID == SelectedUnitID)
            {
                unitID = INVALID_UNIT_ID;
                return false;
            }

            var unit = unitSystem.GetUnit(unitID);
            if (unit != null)
            {
                var customerData = unit.GetComponent<ShopVisitorComp>().CustomerData;
                if (customerData == null)
                {
                    GARBEZO.D.I?.ErrorFormat("unit {0} has no customer data", unitID);
                    continue;
                }

                // A customer with a valid dialogue config is skipped even when its type matches.
                if (customerData.dialogueData is { } data)
                {
                    if (Cfg.CDialogue.ContainsKey(data.dialogueCfgID))
                    {
                        continue;
                    }
                }

                if (matchTypes.Contains(customerData.type))
                {
                    break;
                }
            }
        } while (true);

        return true;
    }

    /// <summary>
    /// Setting the same value does nothing; otherwise OnSelectCustomer fires on every change,
    /// including a change to INVALID_UNIT_ID.
    /// </summary>
    private long SelectedUnitID
    {
        get => mSelectedInfo.unitID;
        set
        {
            if (mSelectedInfo.unitID == value)
            {
                return;
            }

            var unitSystem = GetSystem<UnitSystem>();
            var unit = unitSystem.GetUnit(mSelectedInfo.unitID);
            if (unit != null)
            {
                unit.GetComponent<ShopVisitorComp>().RestoreInteract();
                unit.GetComponent<AIComp>().EnableSelect();
            }

            mSelectedInfo.unitID = value;
            unit = unitSystem.GetUnit(value);
            if (unit != null)
            {
                unit.GetComponent<ShopVisitorComp>().DisableInteract();
                unit.GetComponent<AIComp>().DisableSelect();
                WatchCustomer(unit);
            }
            else
            {
                // No unit behind the new id (INVALID_UNIT_ID included) tears down the HUD, window
                // and camera watch.
                CleanSelect();
            }

            OnSelectCustomer?.Invoke();
        }
    }

    private void WatchCustomer(Unit unit)
    {
        var ccn = SceneCameraManager.I?.Current as CameraControllerNormal;
        if (ccn != null)
        {
            var comp = unit.GetComponent<DisplayComp>();
            // The camera watches one unit above the unit's display position.
            var focusPos = comp.Position + new Vector3(0, 1, 0);
            ccn.WatchTarget(focusPos);
            UIHUDMapWidgets.SetFocusWithType(0.2f, HudTypes.Visitor, HudTypes.ShopSell);
        }
    }

    private void OnItemUnlockChanged(long itemID, bool locked)
    {
        // Any unlock change re-checks every listed customer, whichever item changed.
        var tradeMeta = Logic.G.Player.GetMeta<TradeMeta>();
        var unitSystem = GetSystem<UnitSystem>();
        foreach (var unitID in UnitIDs)
        {
            var unit = unitSystem.GetUnit(unitID);
            if (unit != null)
            {
                var customerData = unit.GetComponent<ShopVisitorComp>()?.CustomerData;
                if (CheckRefuseBuyer(customerData))
                {
                    tradeMeta.RequestRefuseCustomer(customerData.ID);
                }
            }
        }
    }

    /// <summary>
    /// True for a Buyer with no buy data, or whose wanted item is locked and whose suggested item
    /// is missing or locked. A wanted item that is not found at all returns false.
    /// </summary>
    public static bool CheckRefuseBuyer(CustomerData customerData)
    {
        if (customerData == null || customerData.type != CustomerType.Buyer)
        {
            return false;
        }

        var buyData = customerData.buyData;
        if (buyData == null)
        {
            return true;
        }

        var storageMeta = Logic.G.Player.GetMeta<StorageMeta>();
        var itemData = storageMeta.GetItemDataByID(buyData.itemID);
        if (itemData != null && itemData.locked)
        {
            itemData = storageMeta.GetItemDataByID(buyData.suggestItemID);
            return itemData == null || itemData.locked;
        }

        return false;
    }

    /// <summary>
    /// Returns 0 when there is no selected unit or it has no dialogue data.
    /// </summary>
    private int GetDialogueCfgID()
    {
        var unit = GetSystem<UnitSystem>().GetUnit(SelectedUnitID);
        if (unit == null)
        {
            return 0;
        }

        var dialogueData = unit.GetComponent<ShopVisitorComp>().CustomerData.dialogueData;
        return dialogueData == null ? 0 : dialogueData.dialogueCfgID;
    }

    /// <summary>
    /// Sends option, or -1 when it is null, to the trade meta. If the request is accepted, it
    /// returns a task completed later by OnCustomerDialogueFinished. A rejected request or a
    /// missing unit resolves to 0.
    /// </summary>
    private UniTask<int> FinishDialogueStep(int? option)
    {
        var unit = GetSystem<UnitSystem>().GetUnit(SelectedUnitID);
        if (unit == null)
        {
            return UniTask.FromResult(0);
        }

        if (mTcs != null)
        {
            return mTcs.Task;
        }

        var customerData = unit.GetComponent<ShopVisitorComp>().CustomerData;
        var tradeMeta = Logic.G.Player.GetMeta<TradeMeta>();
        if (tradeMeta.RequestFinishDialogue(customerData.ID, option ?? -1))
        {
            mTcs = new UniTaskCompletionSource<int>();
            return mTcs.Task;
        }

        return UniTask.FromResult(0);
    }

    /// <summary>
    /// For the selected customer: once removed, a non-dialogue customer hands over to the next
    /// Buyer or Seller. A customer that stays but has no valid dialogue left is re-served, which
    /// opens the sell window. In both cases the step waits for the open window to hide.
    /// </summary>
    private void OnCustomerDialogueFinished(long customerID, ErrorCode errCode, int choiceOption)
    {
        var unit = GetUnit(customerID);
        if (unit != null)
        {
            unit.GetComponent<ShopVisitorComp>().SetHUDVisible(true);

            if (SelectedUnitID == unit.ID)
            {
                var customerData = unit.GetComponent<ShopVisitorComp>().CustomerData;
                if (customerData.isRemoved)
                {
                    if (customerData.type != CustomerType.Dialogue && CanSwitchCustomer())
                    {
                        var ui = WndMgr.Get(mSelectedInfo.showUIType);
                        if (ui is { IsActive: true })
                        {
                            mSelectedInfo.uiHiddenCallback = () =>
                            {
                                SelectNextCustomer();
                                ServeCustomer(SelectedUnitID);
                            };
                        }
                        else
                        {
                            SelectNextCustomer();
                            ServeCustomer(SelectedUnitID);
                        }
                    }
                }
                else
                {
                    var dialogueData = customerData.dialogueData;
                    if (dialogueData == null || !Cfg.CDialogue.ContainsKey(dialogueData.dialogueCfgID))
                    {
                        var ui = WndMgr.Get(mSelectedInfo.showUIType);
                        if (ui is { IsActive: true })
                        {
                            mSelectedInfo.uiHiddenCallback = () => { ServeCustomer(unit.ID); };
                        }
                        else
                        {
                            ServeCustomer(unit.ID);
                        }
                    }
                }
            }
        }

        // Resolved after any selection change above, so the id comes from the possibly new
        // selection, or is 0 if none.
        if (mTcs != null)
        {
            var dialogueCfgID = GetDialogueCfgID();
            mTcs.TrySetResult(dialogueCfgID);
            mTcs = null;
        }
    }

    /// <summary>
    /// A served seller that now has a valid dialogue config is re-served to open the dialogue
    /// window. An open window is hidden first, and its hidden callback performs the re-serve.
    /// </summary>
    private void OnCustomerServed(long customerID, ErrorCode errCode)
    {
        var unit = GetUnit(customerID);
        if (unit == null)
        {
            return;
        }

        var customerData = unit.GetComponent<ShopVisitorComp>()?.CustomerData;
        if (customerData == null)
        {
            return;
        }

        if (customerData.type == CustomerType.Seller)
        {
            var dialogueData = customerData.dialogueData;
            if (dialogueData != null && Cfg.CDialogue.ContainsKey(dialogueData.dialogueCfgID))
            {
                unit.GetComponent<ShopVisitorComp>().SetHUDVisible(true);

                if (SelectedUnitID == unit.ID)
                {
                    var ui = WndMgr.Get(mSelectedInfo.showUIType);
                    if (ui is { IsActive: true })
                    {
                        mSelectedInfo.uiHiddenCallback = () => { ServeCustomer(unit.ID); };
                        WndMgr.Hide(mSelectedInfo.showUIType);
                    }
                    else
                    {
                        ServeCustomer(unit.ID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear scan mapping a customer id to its counter unit; null when no listed unit matches.
    /// </summary>
    private Unit GetUnit(long customerID)
    {
        var unitSystem = GetSystem<UnitSystem>();
        foreach (var unitID in UnitIDs)
        {
            var unit = unitSystem.GetUnit(unitID);
            if (unit != null)
            {
                var customerData = unit.GetComponent<ShopVisitorComp>()?.CustomerData;
                if (customerData != null && customerData.ID == customerID)
                {
                    return unit;
                }
            }
        }

        return null;
    }
}
