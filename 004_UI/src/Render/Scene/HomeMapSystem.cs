/*
 * Keeps the home scene's walkable area and visitor placement in step with its furniture. Furniture
 * events and NavMesh modifier calls only raise a dirty flag and record a reason. Update then
 * rebuilds the "roomPlace" NavMeshSurface once, and on a later Update fires OnSceneNavMeshBuilt
 * with every reason gathered since the last event. Seats are hidden GameObjects with disabled box
 * colliders, one per unit ID, and their colliders are passed to BuildManager as occupied areas
 * when another unit looks for a stand point. Any furniture change discards every seat, so seat
 * positions must be requested again through RegisterSeat. OnSceneLoaded must run before the other
 * members, since it creates the parent roots and reads the walk settings.
 */
using System;
using System.Collections.Generic;
using EasyBuildSystem.Features;
using GameCommon;
using GameCommon.Pool;
using GameCommon.Random;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.AI;
using GARBEZO;
using UnityEngine.UI.Extensions;
using Utils;
using Object = UnityEngine.Object;


namespace Render.Scene
{
    public class HomeMapSystem : SceneSystem, IUpdate
    {
        /// <summary>
        /// Visitor walk points from the scene's "walkSettings" object, or empty appear and
        /// disappear arrays when the scene has none.
        /// </summary>
        private HomeWalkSettings.Settings mWalkSettings;
        private NavMeshSurface mShopPlaceSurface;

        /// <summary>
        /// Maps a unit ID to its seat object; each seat's BoxCollider marks ground that other
        /// units' seat searches must avoid.
        /// </summary>
        private Dictionary<long, GameObject> mRegisteredSeats = new Dictionary<long, GameObject>();
        private Transform mSeatRoot;

        /// <summary>
        /// Maps a modifier ID to a GameObject carrying a NavMeshModifierVolume under mModifierRoot.
        /// </summary>
        private Dictionary<long, GameObject> mModifiers = new Dictionary<long, GameObject>();
        private Transform mModifierRoot;

        /// <summary>
        /// The rebuild takes two steps: mCanBuildNavMesh asks Update to build, and
        /// mCanFireBuiltEvent asks the next Update to announce the result.
        /// </summary>
        private bool mCanBuildNavMesh;
        private bool mCanFireBuiltEvent;
        /// <summary>
        /// Reasons gathered since the last OnSceneNavMeshBuilt event; because this is a set, many
        /// furniture changes before one build send the furniture reason only once.
        /// </summary>
        private readonly HashSet<string> BuildNavMeshReasons = new HashSet<string>();
        public const string BUILD_NAV_MESH_REASON_FURNITURE = "BuildNavMeshReasonFurniture";
        public const string BUILD_NAV_MESH_REASON_NPC = "BuildNavMeshReasonNPC";
        

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            // Fresh roots are made on every load; destroying them in OnDestroy also destroys every
            // seat and modifier object parented under them.
            mSeatRoot = new GameObject("HouseSeat").transform;
            mModifierRoot = new GameObject("HouseNavMeshModifier").transform;

            // If the surface is missing, mShopPlaceSurface stays null and Update never builds or
            // fires the built event.
            USceneObjectRegistry.TryGetComponent(Scene.Name, "roomPlace", out mShopPlaceSurface);
            if (USceneObjectRegistry.TryGetComponent(Scene.Name, "walkSettings", out HomeWalkSettings walkSettings))
            {
                mWalkSettings = walkSettings.settings;
            }
            else
            {
                mWalkSettings = new HomeWalkSettings.Settings
                {
                    appearPoints = Array.Empty<HomeWalkSettings.PointData>(), disappearPoints = Array.Empty<HomeWalkSettings.PointData>()
                };
            }

            // All three handlers are registered with this as owner, so the single
            // UnregisterEvent(this) in OnDestroy removes them.
            GetSystem<EventSystem>().RegisterEvent<PieceBehaviour>(GameEvent.TEventType.OnPieceInstantiated, OnFurnitureInstantiated, this);
            GetSystem<EventSystem>().RegisterEvent<PieceBehaviour>(GameEvent.TEventType.OnPieceDestroyed, OnFurnitureDestroyed, this);
            GetSystem<EventSystem>().RegisterEvent<long>(GameEvent.TEventType.OnFurnitureInfoChange, OnFurnitureInfoChanged, this);
        }

        public override void OnDestroy()
        {
            if (mSeatRoot != null)
            {
                GameObject.Destroy(mSeatRoot.gameObject);
                mSeatRoot = null;
            }

            if (mModifierRoot != null)
            {
                GameObject.Destroy(mModifierRoot.gameObject);
                mModifierRoot = null;
            }

            mRegisteredSeats.Clear();
            GetSystem<EventSystem>().UnregisterEvent(this);
            base.OnDestroy();
        }

        /// <summary>
        /// update Map 
        /// </summary>
        /// <param name="deltaTime">dt</param>
        public void Update(float deltaTime)
        {
            // Rebuild requests made in the same frame collapse into one BuildNavMesh. The return
            // moves the event to a later call. If another request arrives before then, the build
            // runs again first, and the one event that follows carries the reasons of both rounds.
            if (mCanBuildNavMesh)
            {
                mCanBuildNavMesh = false;
                // Without a surface the flag is dropped, but BuildNavMeshReasons keeps its entries
                // until a later build succeeds.
                if (mShopPlaceSurface != null)
                {
                    mShopPlaceSurface.BuildNavMesh();
                    mCanFireBuiltEvent = true;
                }

                return;
            }

            if (mCanFireBuiltEvent)
            {
                mCanFireBuiltEvent = false;

                // Handlers get a copy, so clearing BuildNavMeshReasons before firing does not
                // empty what they receive. The copy lives only for this using block, so a handler
                // that needs the reasons later has to copy them.
                using (HashSetPool<string>.Get(out var reasons))
                {
                    reasons.UnionWith(BuildNavMeshReasons);
                    BuildNavMeshReasons.Clear();
                    GetSystem<EventSystem>().FireEvent<string, ICollection<string>>(GameEvent.TEventType.OnSceneNavMeshBuilt, Scene.Name, reasons);
                }
            }
        }

        /// <summary>
        /// Returns a random configured appear point, or a default PointData when the array is null
        /// or empty, as it is with the fallback settings.
        /// </summary>
        public HomeWalkSettings.PointData RandomVisitorAppearPoint()
        {
            var appearPoints = mWalkSettings.appearPoints;
            if (appearPoints != null && appearPoints.Length > 0)
            {
                var index = RandomUtils.Range(0, appearPoints.Length);
                return appearPoints[index];
            }

            return default;
        }

        /// <summary>
        /// Works like RandomVisitorAppearPoint, but over the disappear points.
        /// </summary>
        public HomeWalkSettings.PointData RandomVisitorDisappearPoint()
        {
            var disappearPoints = mWalkSettings.disappearPoints;
            if (disappearPoints != null && disappearPoints.Length > 0)
            {
                var index = RandomUtils.Range(0, disappearPoints.Length);

                return disappearPoints[index];
            }

            return default;
        }

        public Vector3 ShopEntrancePoint => mWalkSettings.shopEntrance.position;

        /// <summary>
        /// Finds a stand point near basePosition that avoids every other unit's seat, then creates
        /// or moves this unit's seat there. The unit's own seat is left out of the obstacle list,
        /// so a re-registration can reuse its old spot. On failure it returns false, and any
        /// earlier seat of this unit stays where it was.
        /// </summary>
        public bool RegisterSeat(long unitID, BoxCollider basePosition, out Vector3 position,
            float length = 1f, float width = 1f, Func<Vector3, bool> filter = null, bool bCounter = false)
        {
            using (ListPool<BoxCollider>.Get(out var boxColliders))
            {
                foreach (var kv in mRegisteredSeats)
                {
                    if (kv.Key == unitID)
                    {
                        continue;
                    }

                    boxColliders.Add(kv.Value.GetComponent<BoxCollider>());
                }

                // bCounter selects Branch_F for BuildManager's search; otherwise Branch_F_R_B_L is
                // used.
                var branch = bCounter
                    ? AreaRectangleRoundCalculator.Branch_F
                    : AreaRectangleRoundCalculator.Branch_F_R_B_L;

                if (!BuildManager.GetNearestRoomStandPoint(basePosition, out position, boxColliders, length, width, filter, branch))
                {
                    return false;
                }

                if (!mRegisteredSeats.TryGetValue(unitID, out GameObject seat))
                {
                    // A seat is made once per unit ID and afterwards only moved.
                    seat = new GameObject($"HouseSeat_{unitID}");
                    seat.transform.SetParent(mSeatRoot);
                    seat.transform.localScale = Vector3.one;
                    seat.transform.rotation = Quaternion.identity;

                    BoxCollider seatCollider = seat.AddComponent<BoxCollider>();
                    // The collider is kept disabled; it only serves as an occupied area in later
                    // RegisterSeat calls. Its box spans length by width on the ground and 0 to 1
                    // in height, e.g. length 2 and width 1 give size (2, 1, 1) with center y 0.5.
                    seatCollider.enabled = false;
                    seatCollider.size = new Vector3(length, 1f, width);
                    seatCollider.center = new Vector3(0f, 0.5f, 0f);

                    mRegisteredSeats.Add(unitID, seat);
                }

                seat.transform.position = position;
                return true;
            }
        }

        /// <summary>
        /// Moves an existing seat to a position chosen elsewhere; unknown unit IDs are ignored and
        /// no seat is created.
        /// </summary>
        public void CorrectsSeat(long unitID, Vector3 position)
        {
            if (mRegisteredSeats.TryGetValue(unitID, out GameObject seat))
            {
                seat.transform.position = position;
            }
        }

        /// <summary>
        /// Frees the unit's seat so later RegisterSeat calls no longer avoid it; unknown IDs do
        /// nothing.
        /// </summary>
        public void UnregisterSeat(long unitID)
        {
            if (mRegisteredSeats.TryGetValue(unitID, out GameObject seat))
            {
                GameObject.Destroy(seat);
                mRegisteredSeats.Remove(unitID);
            }
        }

        /// <summary>
        /// Creates or updates the modifier volume for id and requests a rebuild with the NPC
        /// reason. The "!modifier" test also catches an entry whose GameObject was destroyed in
        /// Unity's sense, and a new object then replaces it under the same id. The area name is
        /// resolved with NavMesh.GetAreaFromName and defaults to "RoomLeave".
        /// </summary>
        public void AddNavMeshModifier(long id, Vector3 position, Quaternion rotation, Vector3 size, string area = "RoomLeave")
        {
            if (!mModifiers.TryGetValue(id, out GameObject modifier) || !modifier)
            {
                modifier = new GameObject($"HouseNavMeshModifier_{id}");
                modifier.transform.SetParent(mModifierRoot);
                modifier.layer = (int)Global.UnityLayers.Road;
                mModifiers[id] = modifier;
            }

            modifier.transform.position = position;
            modifier.transform.rotation = rotation;

            NavMeshModifierVolume modifierVolume = modifier.GetOrAddComponent<NavMeshModifierVolume>();
            modifierVolume.enabled = true;
            modifierVolume.area = NavMesh.GetAreaFromName(area);
            modifierVolume.center = new Vector3(0, 0, 0);
            modifierVolume.size = new Vector3(size.z, 1, size.z);
            mCanBuildNavMesh = true;
            BuildNavMeshReasons.Add(BUILD_NAV_MESH_REASON_NPC);
        }

        /// <summary>
        /// Requests a rebuild only when the id was known; removing an unknown id changes nothing.
        /// </summary>
        public void RemoveNavMeshModifier(long id)
        {
            if (mModifiers.TryGetValue(id, out GameObject modifier))
            {
                Object.Destroy(modifier);
                mModifiers.Remove(id);
                mCanBuildNavMesh = true;
                BuildNavMeshReasons.Add(BUILD_NAV_MESH_REASON_NPC);
            }
        }

        /// <summary>
        /// Only pieces of category furniture count; other pieces neither trigger a rebuild nor
        /// touch seats. Seats are cleared because their stand points were found against the old
        /// furniture layout.
        /// </summary>
        void OnFurnitureInstantiated(PieceBehaviour piece)
        {
            if (piece.Category != FurnitureCategory.furniture)
            {
                return;
            }

            mCanBuildNavMesh = true;
            BuildNavMeshReasons.Add(BUILD_NAV_MESH_REASON_FURNITURE);
            ClearSeats();
        }

        void OnFurnitureDestroyed(PieceBehaviour piece)
        {
            if (piece.Category != FurnitureCategory.furniture)
            {
                return;
            }

            mCanBuildNavMesh = true;
            BuildNavMeshReasons.Add(BUILD_NAV_MESH_REASON_FURNITURE);
            ClearSeats();
        }

        /// <summary>
        /// The changed piece is looked up by ID; a missing piece or a non-furniture piece is
        /// ignored.
        /// </summary>
        void OnFurnitureInfoChanged(long id)
        {
            PieceBehaviour pieceBehaviour = BuildManager.GetBehaviourByID(id);
            if (pieceBehaviour == null || pieceBehaviour.Category != FurnitureCategory.furniture)
            {
                return;
            }

            mCanBuildNavMesh = true;
            BuildNavMeshReasons.Add(BUILD_NAV_MESH_REASON_FURNITURE);
            ClearSeats();
        }

        /// <summary>
        /// Destroys every seat object and empties the map, so the next RegisterSeat calls meet no
        /// seats as obstacles until seats are placed again.
        /// </summary>
        void ClearSeats()
        {
            foreach (var kv in mRegisteredSeats)
            {
                Object.Destroy(kv.Value);
            }

            mRegisteredSeats.Clear();
        }
    }
}
