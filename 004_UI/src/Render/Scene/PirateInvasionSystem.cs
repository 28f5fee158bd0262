/*
 * Shows one visitor unit per pirate-invasion battle record held in PirateInvadeMeta.
 * mCustomerDatas caches a generated CustomerData per battle ID, and mCustomerIDs keeps those IDs
 * sorted. Each refresh first adds data for new battles, then creates units for cached entries that
 * lack one, up to EventNumMax of special event 105001. Each unit is created with its ID set to the
 * battle ID, so UnitSystem.GetUnit and DestroyCustomers look it up by the same key. Add and remove
 * events re-run the refresh, and removal first retires the unit and drops its cache entry.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using alteria;
using Logic;
using GARBEZO;
using UnityEngine;

namespace Render.Scene
{
    public class PirateInvasionSystem : SceneSystem
    {
        /// <summary>
        /// Special event config ID shared by every generated customer; its refresh row supplies
        /// both the visit cap and the display model.
        /// </summary>
        private const int SPECIAL_EVENT_CFG_ID = 105001;
        /// <summary>
        /// Keyed by battle ID. Entries are added only for IDs not yet present, so a battle keeps
        /// its randomly picked dialogue across refreshes.
        /// </summary>
        private Dictionary<long, CustomerData> mCustomerDatas = new Dictionary<long, CustomerData>();
        private List<long> mCustomerIDs = new List<long>();

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();

            GetSystem<EventSystem>().RegisterEvent<PirateInvadeBattleData>(GameEvent.TEventType.AddPirateInvasionBattleData, OnAddPirateInvasionBattleData, this);
            GetSystem<EventSystem>().RegisterEvent<PirateInvadeBattleData>(GameEvent.TEventType.RemovePirateInvasionBattleData, OnRemovePirateInvasionBattleData, this);

            // Passing true marks customer data generated at load as displaying from the start;
            // later additions keep the default status.
            RefreshAll(true);
        }

        private void RefreshAll(bool immediately = false)
        {
            RefreshAllCustomerData(immediately);
            RefreshAllCustomers();
        }

        private void OnRemovePirateInvasionBattleData(PirateInvadeBattleData battleData)
        {
            DestroyCustomers(battleData.Id);
            RefreshAllCustomerData();
            RefreshAllCustomers();
        }

        private void OnAddPirateInvasionBattleData(PirateInvadeBattleData battleData)
        {
            RefreshAllCustomerData();
            RefreshAllCustomers();
        }

        public override void OnDestroy()
        {
            GetSystem<EventSystem>().UnregisterEvent(this);
            base.OnDestroy();
        }

        private void RefreshAllCustomerData(bool immediately = false)
        {
            foreach (var battleData in G.Player.GetMeta<PirateInvadeMeta>().GetAllBattleDatas())
            {
                var dataID = battleData.Key;
                if (!mCustomerDatas.ContainsKey(dataID))
                {
                    mCustomerDatas.Add(dataID, GenerateCustomerData(battleData.Value, immediately));
                    mCustomerIDs.Add(dataID);
                }
            }

            // Ascending order decides which battles get creation slots first when the cap is
            // reached.
            mCustomerIDs.Sort();
        }

        private void RefreshAllCustomers()
        {
            // With no config row the cap is int.MaxValue, so every pending customer is created.
            int remainCreateDataNum = CSpecialEventRefresh.I(SPECIAL_EVENT_CFG_ID)?.EventNumMax ?? int.MaxValue;
            foreach (var id in mCustomerIDs)
            {
                var data = mCustomerDatas[id];
                if (data.isRemoved)
                {
                    continue;
                }
                var unit = GetSystem<UnitSystem>().GetUnit(id);
                // An existing unit uses up a slot and is not created again.
                if (unit != null)
                {
                    remainCreateDataNum--;
                    continue;
                }

                // Example with cap 3 and sorted IDs 1 to 5, where only 1 already has a unit: 1
                // uses a slot, leaving 2; 2 and 3 are created, leaving 0; the loop returns at 4,
                // so 4 and 5 wait for a later refresh.
                if (remainCreateDataNum <= 0)
                {
                    return;
                }

                CreateCustomer(data);
                remainCreateDataNum--;
            }
        }

        private CustomerData GenerateCustomerData(PirateInvadeBattleData invadeBattleData, bool immediately)
        {
            var customerData = new CustomerData
            {
                ID = invadeBattleData.Id,
                specialEventCfgID = SPECIAL_EVENT_CFG_ID,
                type = CustomerType.Dialogue,
                createSource = CustomerCreateSource.NormalProduceLine
            };
            // 创建初始帖时，立即显示
            customerData.status = immediately ? CustomerStatus.Displaying : default(CustomerStatus);

            // Winning battles use group 1 and all others use group 2. Random.Range with integer
            // arguments excludes its upper bound, so the index stays below Vals.Count.
            var state = invadeBattleData.isWin ? 1 : 2;
            var cfg = CPirateInvasion.Instance.GroupTypeIDs.GetValueOrDefault(state);
            var cfgID = cfg.Vals[Random.Range(0, cfg.Vals.Count)];
            var pirateCfg = CPirateInvasion.I(cfgID);
            customerData.dialogueData = new CustomerDialogueData
            {
                dialogueCfgID = pirateCfg.Dialogue
            };
            return customerData;
        }

        private void DestroyCustomers(long stallCustomersUnitID, bool immediately = false)
        {
            // IDs of zero or below are ignored and leave the cache untouched.
            if (stallCustomersUnitID <= 0)
            {
                return;
            }

            var unitSystem = GetSystem<UnitSystem>();
            if (immediately)
            {
                unitSystem.DeleteUnit(stallCustomersUnitID);
            }
            else
            {
                // The default path does not delete the unit; it marks its PirateInvisionComp as
                // server-complete and leaves the unit in place.
                unitSystem.GetUnit(stallCustomersUnitID)?.GetComponent<PirateInvisionComp>()?.SetServerComplete();
            }
            
            // Both collections are updated together, so RefreshAllCustomers never looks up an ID
            // missing from the dictionary.
            mCustomerDatas.Remove(stallCustomersUnitID);
            mCustomerIDs.Remove(stallCustomersUnitID);
        }

        private void CreateCustomer(CustomerData customerData)
        {
            var cfg = CSpecialEventRefresh.I(customerData.specialEventCfgID);
            if (cfg == null)
            {
                return;
            }
            using (ListPool<UnitComp>.Get(out var lsUnitComp))
            {
                lsUnitComp.Add(new DisplayComp { DisplayKey = cfg.DKModel });
                lsUnitComp.Add(new MovementComp());
                lsUnitComp.Add(new AIComp { AIAssetDisplayKey = "DK_DialogueChoiceAI", IsFaker = true });
                lsUnitComp.Add(new ShopVisitorComp(customerData));
                lsUnitComp.Add(new PirateInvisionComp { CustomerData = customerData });
                // The unit ID is forced to the customer ID, which is the battle ID, tying this
                // unit to its cache entry.
                var unit = GetSystem<UnitSystem>().CreateUnit((int)UnitType.Visitor, lsUnitComp, new UnitData() { ID = customerData.ID });
                if (unit != null)
                {
                    unit.GetComponent<DisplayComp>().Name = "PirateInvasion_".Append(unit.ID);
                }
            }
        }
    }
}
