/*
 * Shows a stall unit and one dialogue customer for it, driven by the player's GiftMeta. Scene
 * load, stall gift changes, gift purchases and the stall function opening all run CheckStall and
 * then CheckCustomers. Each check creates or removes its unit from the meta and unlock state, and
 * the stored unit IDs stop duplicates from being created. A change of stall ID first tears both
 * units down at once. The customer stays hidden for a stall ID that UpdateClickSaveValue has
 * stored for the role.
 */
using alteria;
using GameCommon;
using GameCommon.Const;
using GameCommon.Pool;
using Logic;
using UI;
using UnityEngine;

namespace Render.Scene
{
    /// <summary>
    /// 摊位 系统
    /// </summary>
    public class StallSystem : SceneSystem
    {
        /// <summary>
        /// Stall ID the current units belong to; 0 when there is no player or meta.
        /// </summary>
        private int mCurShowStallID;
        private long mStallUnitID;
        private long mStallCustomersUnitID;
        /// <summary>
        /// Replaced on every customer check, but its ID is reused, so the customer keeps one ID for
        /// the life of this system.
        /// </summary>
        private CustomerData mCustomerData;
        
        private const string PLAYER_CLICK_SAVE_KEY = "PlayerClickGotoStall";

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            GetSystem<EventSystem>().RegisterEvent(GameEvent.TEventType.OnStallGiftChange, RefreshAll, this);
            GetSystem<EventSystem>().RegisterEvent<int, bool>(GameEvent.TEventType.FunctionStateChange, OnFunctionStateChange, this);
            GetSystem<EventSystem>().RegisterEvent<long, int>(GameEvent.TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);

            RefreshAll();
        }

        private void RefreshAll()
        {
            var showStallID = G.Player?.GetMeta<GiftMeta>()?.StallId ?? 0;
            // Only a change of stall ID tears units down; an unchanged ID leaves the existing
            // units to the checks below.
            if (mCurShowStallID != showStallID)
            {
                RemoveStall();
                // true deletes the customer at once instead of letting it finish.
                DestroyCustomers(true);
            }

            mCurShowStallID = showStallID;

            CheckStall();
            CheckCustomers();
        }

        private void OnBuyGiftSuccess(long giftId, int num)
        {
            CheckStall();
            CheckCustomers();
        }

        private void OnFunctionStateChange(int functionId, bool open)
        {
            if (functionId == (int)FunctionType.Stall && open)
            {
                CheckStall();
                // When the stall function opens, the customer data is generated with Deal status
                // instead of WaitToServe.
                CheckCustomers(immediately: true);
            }
        }

        public override void OnDestroy()
        {
            GetSystem<EventSystem>().UnregisterEvent(this);
            base.OnDestroy();
        }

        #region Stall

        private void CheckStall()
        {
            var meta = G.Player?.GetMeta<GiftMeta>();
            if (meta == null) return;

            if (meta.IsShowStall() && UIHelper.IsUnlock(FunctionType.Stall))
            {
                CreateStall();
            }
            else
            {
                RemoveStall();
            }
        }

        private void CreateStall()
        {
            // A stored ID means the stall already exists, so repeated checks create nothing.
            if (mStallUnitID > 0) return;

            using var _ = ListPool<UnitComp>.Get(out var comp);
            comp.Add(new DisplayComp
            {
                DisplayKey = "DK_Stall",
                Name = "Stall",
                Position = StallPos,
                Rotation = Quaternion.identity
            });
            comp.Add(new StallComp());
            var unit = GetSystem<UnitSystem>().CreateUnit((int)UnitType.Stall, comp);
            if (unit != null)
            {
                // The ID is kept only when creation succeeded, so a failed attempt is retried on
                // the next check.
                mStallUnitID = unit.ID;
            }
        }

        private void RemoveStall()
        {
            if (mStallUnitID <= 0) return;
            GetSystem<UnitSystem>().DeleteUnit(mStallUnitID);
            mStallUnitID = 0;
        }

        #endregion

        #region Customer

        private void CheckCustomers(bool immediately = false)
        {
            var meta = G.Player?.GetMeta<GiftMeta>();
            if (meta == null) return;

            var clickID = GamePlayerPrefs.GetIntByRole(PLAYER_CLICK_SAVE_KEY);

            // The customer shows only while the stall is visible, unlocked, not already clicked
            // for this stall ID, and not in its cycle.
            if (meta.IsShowStall() && UIHelper.IsUnlock(FunctionType.Stall) && clickID != meta.StallId && !meta.IsStallCycle())
            {
                // Data is regenerated on each check even when the unit exists. A live unit keeps
                // the data it was built with, and the new data is used only by a newly created
                // unit.
                GenerateCustomerData(immediately);
                CreateCustomer();
            }
            else
            {
                DestroyCustomers();
            }
        }

        private void GenerateCustomerData(bool immediately = false)
        {
            var customerID = mCustomerData?.ID ?? Singleton<IdGenerater>.Instance.GenerateId();
            mCustomerData = new CustomerData
            {
                ID = customerID,
                specialEventCfgID = 101006,
                type = CustomerType.Dialogue,
                createSource = CustomerCreateSource.NormalProduceLine,
                status = immediately ? CustomerStatus.Deal : CustomerStatus.WaitToServe,
            };

            // The integer overload of Random.Range excludes its upper bound, so any list entry can
            // be drawn.
            var dialogueCfgID = GameCommon.Cfg.CConstCfg.Instance.StallGuideDialogue[UnityEngine.Random.Range(0, GameCommon.Cfg.CConstCfg.Instance.StallGuideDialogue.Count)];
            mCustomerData.dialogueData = new CustomerDialogueData
            {
                dialogueCfgID = dialogueCfgID
            };
        }

        private void CreateCustomer()
        {
            // The stored ID counts only while its unit still exists. Once the unit is gone, the ID
            // is cleared and a new unit is built.
            if (mStallCustomersUnitID > 0 && GetSystem<UnitSystem>().GetUnit(mStallCustomersUnitID) != null) return;
            mStallCustomersUnitID = 0;

            using var _ = ListPool<UnitComp>.Get(out var comp);
            comp.Add(new DisplayComp { DisplayKey = GameCommon.Cfg.CConstCfg.Instance.StallGuideModel });
            comp.Add(new MovementComp());
            comp.Add(new AIComp { AIAssetDisplayKey = "DK_DialogueChoiceAI", IsFaker = true });
            comp.Add(new ShopVisitorComp(mCustomerData));
            comp.Add(new StallCustomerComp { CustomerData = mCustomerData });

            var unit = GetSystem<UnitSystem>().CreateUnit((int)UnitType.Customer, comp);
            if (unit != null)
            {
                // Named after creation, because the ID comes from UnitSystem.
                unit.GetComponent<DisplayComp>().Name = "Stall_".Append(unit.ID);
                mStallCustomersUnitID = unit.ID;
            }
        }

        private void DestroyCustomers(bool immediately = false)
        {
            if (mStallCustomersUnitID <= 0) return;

            var unitSys = GetSystem<UnitSystem>();
            if (immediately)
            {
                unitSys.DeleteUnit(mStallCustomersUnitID);
                mStallCustomersUnitID = 0;
            }
            else
            {
                // Removal that is not immediate only signals the customer component and keeps the
                // ID; CreateCustomer notices later when the unit is gone.
                unitSys.GetUnit  (mStallCustomersUnitID)?.GetComponent<StallCustomerComp>()?.SetServerComplete();
            }
        }

        #endregion

        public static Vector3 StallPos => new Vector3(-13.3f, -0.03f, -19.24f);

        public void UpdateClickSaveValue()
        {
            var meta = G.Player?.GetMeta<GiftMeta>();
            // Storing the current StallId makes CheckCustomers hide the customer until the stall
            // ID changes.
            if (meta != null) GamePlayerPrefs.SetByRole(PLAYER_CLICK_SAVE_KEY, meta.StallId);
        }
    }
}
