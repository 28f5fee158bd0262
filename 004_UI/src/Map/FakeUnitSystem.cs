/*
 * Keeps units whose movement component is in the fake state alive after they leave the scene,
 * ticking them until the fake state ends and then tearing them down. OnUnitExit records non-NPC
 * fake units in mFakeUnits by unit ID, and OnUnitEnter clears and drops the record of a unit that
 * comes back. Update ticks each recorded unit and clears those whose fake flag has turned false.
 * Clearing turns the flag off, exits and destroys the held components and detaches the unit from
 * its scene. After PreDestroy, exiting fake units are cleared at once instead of being recorded.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GameCommon;
using GameCommon.Pool;
using GameEvent;

namespace Map
{
    /// <summary>
    /// Fake单位系统，管理Fake
    /// </summary>
    public class FakeUnitSystem : SceneSystem
    {
        /// <summary>
        /// Set by PreDestroy. From then on OnUnitExit destroys fake units directly, because nothing
        /// will clear the dictionary again.
        /// </summary>
        private bool mIsDestroyed;

        public override void OnUnitEnter(Unit unit)
        {
            base.OnUnitEnter(unit);

            // A record left from an earlier exit is cleared before it is removed, because
            // ClearFakeUnit(long) finds the data by looking it up in mFakeUnits.
            if (mFakeUnits.ContainsKey(unit.ID))
            {
                ClearFakeUnit(unit.ID);
                mFakeUnits.Remove(unit.ID);
            }
        }

        public override void OnUnitExit(Unit unit)
        {
            base.OnUnitExit(unit);

            //NPC的不退出
            var troopComp = unit.GetComponent<TroopComp>();
            // NPC troops return early, so they are never recorded even when fake.
            if (troopComp != null && troopComp.IsNpc)
                return;

            //不是fakeUnit的不管
            var moveComp = unit.GetComponent<MovementComp>();
            if (moveComp != null && moveComp.IsFake)
            {
                //isDestroy后所有Fake不能再离开，直接销毁
                if (mIsDestroyed)
                {
                    ClearFakeUnit(new FakeUnitData(unit));
                    return;
                }

                // The indexer overwrites an earlier record with the same ID instead of throwing.
                mFakeUnits[unit.ID] = new FakeUnitData(unit);
            }
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if (mFakeUnits.Count == 0)
                return;

            // IDs are gathered first and removed after the loop, because removing from mFakeUnits
            // while enumerating its Values would throw.
            using (HashSetPool<long>.Get(out var clearIDs))
            {
                foreach (var unitData in mFakeUnits.Values)
                {
                    // IsFake is read live from the movement component. Once it turns false the
                    // unit is queued for clearing, otherwise it is ticked with this scene as its
                    // BelongScene.
                    if (unitData.IsFake)
                        unitData.Update(deltaTime, Scene);
                    else
                        clearIDs.Add(unitData.Unit.ID);
                }

                foreach (long id in clearIDs)
                {
                    // Must run before Remove, since ClearFakeUnit(long) finds the data through
                    // mFakeUnits.
                    ClearFakeUnit(id);
                    mFakeUnits.Remove(id);
                }
            }
        }

        public override Task PreDestroy(bool removeFromDB)
        {
            // Set before the records are cleared, so any later exit of a fake unit skips the
            // dictionary.
            mIsDestroyed = true;

            foreach (var unit in mFakeUnits.Values)
            {
                ClearFakeUnit(unit);
            }

            mFakeUnits.Clear();
            return base.PreDestroy(removeFromDB);
        }

        private void ClearFakeUnit(long unitID)
        {
            // Non-positive IDs are ignored without a lookup.
            if (unitID <= 0L)
                return;

            if (mFakeUnits.TryGetValue(unitID, out var unitData))
            {
                ClearFakeUnit(unitData);
            }
        }

        private void ClearFakeUnit(FakeUnitData fakeUnitData)
        {
            // The steps run in order: the fake line state is turned off, then every held component
            // exits the scene, then Destroy removes them and nulls BelongScene.
            fakeUnitData.IsFake = false;
            fakeUnitData.ExitScene();
            fakeUnitData.Destroy();
        }

        /// <summary>
        /// Units that have left the scene but are still fake, keyed by unit ID.
        /// </summary>
        private Dictionary<long, FakeUnitData> mFakeUnits = new();

        /// <summary>
        /// Snapshot taken at exit time. It caches the unit's MovementComp and whichever
        /// ManagerComps types the unit has, in that array's order.
        /// </summary>
        private class FakeUnitData
        {
            public bool IsFake
            {
                // A unit without a MovementComp counts as not fake, so the next Update clears it.
                // In that case the setter does nothing.
                get { return MovementComp?.IsFake ?? false; }
                set { MovementComp?.SetFakeLineState(value); }
            }

            /// <summary>
            /// Only MovementComp and BattleStateComp are ticked in Update. DisplayComp is only
            /// exited and destroyed.
            /// </summary>
            private static readonly System.Type[] ManagerComps = new System.Type[]
            {
                typeof(MovementComp), typeof(BattleStateComp), typeof(DisplayComp)
            };

            private readonly MovementComp MovementComp;
            public readonly Unit Unit;
            private readonly List<UnitComp> UnitComps = new();

            public FakeUnitData(Unit unit)
            {
                Unit = unit;

                MovementComp = unit.GetComponent<MovementComp>();

                foreach (var type in ManagerComps)
                {
                    // Missing components are skipped, so UnitComps holds zero to three entries.
                    var comp = Unit.GetComponent(type);
                    if (comp != null)
                    {
                        UnitComps.Add(comp);
                    }
                }
            }

            public void Update(float deltaTime, Scene belongScene = null)
            {
                if (belongScene != null)
                {
                    Unit.BelongScene = belongScene;
                }

                // Follows ManagerComps order, so MovementComp is ticked before BattleStateComp.
                foreach (var comp in UnitComps)
                {
                    switch (comp)
                    {
                        case BattleStateComp battleStateComp:
                            battleStateComp.Update(deltaTime);
                            break;
                        case MovementComp movementComp:
                            movementComp.Update(deltaTime);
                            break;
                    }
                }
            }

            public void ExitScene()
            {
                foreach (var comp in UnitComps)
                {
                    comp?.ExitScene();
                }
            }

            public void Destroy()
            {
                foreach (var comp in UnitComps)
                {
                    comp?.Destroy();
                }

                // Runs after all components are destroyed, leaving the unit with no scene.
                Unit.BelongScene = null;
            }
        }
    }
}
