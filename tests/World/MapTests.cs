/*
 * Drives map scripts directly with plain objects. Timers and turns advance by calling their update
 * methods with fixed time steps, and cities, obstacles and a thief's visit state go through their
 * enter, update and exit calls. Each test asserts on counters or flags set from callbacks, or on
 * the state that results. The obstacle test fills the shared type registry and event manager, so
 * it clears the registry again and unregisters its handlers.
 */
using alteria;
using EasyBuildSystem.Features;
using GameCommon;
using GameCommon.Const;
using GameEvent;
using Map;
using Render.AI;
using UnityEngine;
using Xunit;

namespace Tests.World
{
    // Map scripts: per-frame timers, the city index per owner, chained turns, a home thief's visit,
    // obstacles.
    public class MapTests
    {
        [Fact]
        public void TimerAddedByACallbackRunsFromTheNextFrame()
        {
            var timers = new TimerSystem();
            timers.Initialize();
            int update = 0, fixedUpdate = 0;
            long first = 0, firstFixed = 0;
            // Each first timer deletes itself and adds a new timer from inside its own callback;
            // the new timer must not run in the frame that added it.
            first = timers.AddUpdateTimer(_ => { timers.DelUpdateTimer(first); timers.AddUpdateTimer(_ => update++); });
            firstFixed = timers.AddFixedUpdateTimer(_ => { timers.DelFixedUpdateTimer(firstFixed); timers.AddFixedUpdateTimer(_ => fixedUpdate++); });

            timers.Update(0.1f);
            timers.FixedUpdate(0.02f);
            // Both counters are 0 after one frame: the added timers did not run during the pass
            // that created them.
            Assert.Equal((0, 0), (update, fixedUpdate));

            timers.Update(0.1f);
            timers.FixedUpdate(0.02f);
            // The second frame runs each added timer once.
            Assert.Equal((1, 1), (update, fixedUpdate));
        }

        [Fact]
        public void OlderCityLeavingKeepsTheOwnersNewerCity()
        {
            var cities = new CitySystem();
            // Both cities belong to owner 9, and the older one enters first.
            var older = City(101, 9);
            cities.OnUnitEnter(older);
            cities.OnUnitEnter(City(102, 9));

            // Removing the older city must not clear owner 9's entry while the newer city 102 is
            // still there.
            cities.OnUnitExit(older);

            Assert.True(cities.HasCity(9));
        }

        [Fact]
        public void TurnStartedByACompletedTurnReportsItsOwnEnd()
        {
            var move = new MoveData(null, 7);
            move.Agent.Rotation = Quaternion.identity;
            var done = false;
            // The first turn's completion callback starts a second turn, from facing right to
            // facing back.
            move.RotationTo(Quaternion.LookRotation(Vector3.right),
                () => move.RotationTo(Quaternion.LookRotation(Vector3.back), () => done = true));

            move.Update(1f);   // 120 degrees a second: the first 90 degree turn ends here
            // Right to back is another 90 degrees, so this second update at 120 degrees a second
            // finishes that turn and sets done.
            move.Update(1f);

            Assert.True(done);
        }

        [Fact]
        public void ThiefWithNoFurnitureToVisitLeavesTheVisitState()
        {
            var build = new GameObject("BuildManager").AddComponent<BuildManager>();
            var pieces = new GameObject("Pieces").AddComponent<PieceManager>();
            pieces.transform.SetParent(build.transform);
            // The build manager holds a piece manager with no pieces, which is the case under
            // test.
            build.AddManager(pieces);
            var scene = new Render.Scene.Scene(1);
            scene.AddSystem<Render.Scene.EventSystem>();
            scene.AddSystem<Render.Scene.VisitFurnitureSystem>();
            scene.InitFromData(new Render.Scene.SceneData("Home"));
            var thief = new Render.Scene.Unit(7, 0) { BelongScene = scene };
            thief.AddComponent<Render.Scene.AIComp>();
            // The creator is a ScriptableObject, so it is made with CreateInstance rather than
            // new.
            var creator = (ThiefVisitFurnitureStateCreator)ScriptableObject.CreateInstance(typeof(ThiefVisitFurnitureStateCreator));
            var state = creator.Create("Visit");
            state.Agent = thief;
            try
            {
                state.OnEnter();
                state.OnUpdate(0.1f);   // the home has no piece to visit
                state.OnUpdate(0.1f);

                // CanExit being true after two updates shows the state gave up instead of waiting
                // for a piece.
                Assert.True(state.CanExit);
            }
            finally
            {
                // OnExit runs in finally so the state is left even when the assertion fails.
                state.OnExit();
                Object.Destroy(build.gameObject);
            }
        }

        [Fact]
        public void ObstacleAddedOnEnterIsRemovedOnExit()
        {
            // The registry is filled from the assembly holding Unit so LoadUnitBuilders can find
            // the unit builders, then cleared so later tests start empty.
            TypeManager.Instance.Clear();
            TypeManager.Instance.ScanTypes(new[] { typeof(Unit).Assembly });
            UnitSystem.LoadUnitBuilders();
            TypeManager.Instance.Clear();
            var scene = new Scene(1);
            scene.AddSystem(new UnitSystem());
            var troop = new Unit(11, CUnitType.TROOP, 1, 1) { BelongScene = scene };
            var obstacle = new ObstacleComp();
            obstacle.OnBindMaster(troop);
            troop.AddComponent(obstacle);
            obstacle.SetDynamicRangeRadius(new[] { 5, 0 }); // collide radius 5, no occupant
            int added = 0, removed = 0;
            var owner = new object();
            // Both handlers are registered under one private owner object so the finally block
            // removes exactly these two.
            EventMgr.I.RegisterEvent<Unit, int, bool>(TEventType.SceneObstacleAdded, (u, r, moved) => added++, owner);
            EventMgr.I.RegisterEvent<Unit>(TEventType.SceneObstacleRemoved, u => removed++, owner);
            try
            {
                troop.EnterScene();
                troop.ExitScene();
            }
            finally
            {
                EventMgr.I.UnregisterEvent(owner);
            }

            // One add on entering and one remove on leaving: the obstacle does not stay in the
            // scene after its troop exits.
            Assert.Equal((1, 1), (added, removed));
        }

        /// <summary>
        /// Builds a city unit with the given id and owner, the only two values the city tests vary.
        /// </summary>
        private static Unit City(long id, long ownerID)
        {
            var unit = new Unit(id, (int)UnitType.City, 1, 1);
            unit.InitFromData(new UnitInfo { id = id, ownerID = ownerID, name = "city" });
            return unit;
        }
    }
}
