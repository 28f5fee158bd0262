/*
 * Shows, while a unit is being placed on the map, a hole marker over each nearby occupant, and
 * tints a marker red when it overlaps the unit being placed. Start binds to a PlaceUnit and
 * subscribes to its drag event and to the LocationSystem's occupant added and removed events. Stop
 * undoes those subscriptions and releases every marker. On each drag, UpdateHole compares the
 * occupants currently around the unit with the tracked set. The add and remove paths keep the
 * occupant dictionary and the marker dictionary keyed by the same IDs. UpdateHole and a successful
 * OnAddOccupant both finish with RefreshPlaceHint on the placed unit.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using GARBEZO;
using GARBEZO.Collections;
using GameCommon;
using GameCommon.Const;
using GameCommon.Pool;
using Logic;
using Services.Effect;
using UnityEngine;

namespace Map
{
    public class OccupantsDisplayManager
    {
        private PlaceUnit mPlaceUnit;
        
        /// <summary>
        /// Occupants that currently have a marker, keyed by occupant ID. It holds the same IDs as
        /// mOtherOccupantHoleEffects, because AddOccupant adds to both and RemoveOccupant and Stop
        /// remove from both.
        /// </summary>
        private GARBEZO.Collections.OrderedDictionary<int, Occupant> mSurroundingOccupants = new GARBEZO.Collections.OrderedDictionary<int, Occupant>();
        private Dictionary<int, EffectManager.EffectHandler> mOtherOccupantHoleEffects = new Dictionary<int, EffectManager.EffectHandler>();

        /// <summary>
        /// A second Start without a Stop in between is refused. So is a null unit while nothing is
        /// bound. In both cases nothing is subscribed. The closing UpdateHole call builds the
        /// markers before the first drag happens.
        /// </summary>
        public void Start(PlaceUnit placeUnit)
        {
            if (placeUnit == mPlaceUnit || mPlaceUnit != null)
            {
                D.Error("invalid place unit");
                return;
            }

            mPlaceUnit = placeUnit;
            mPlaceUnit.OnDrag += UpdateHole;
            var locationSys = mPlaceUnit.GetSceneSystem<LocationSystem>();
            if (locationSys != null)
            {
                locationSys.OnOccupantAdded += OnAddOccupant;
                locationSys.OnOccupantRemoved += OnRemoveOccupant;
            }
            
            UpdateHole();
        }

        /// <summary>
        /// Can run when nothing is bound: the unsubscription is skipped, but all tracked occupants
        /// and markers are still cleared, so Start may be called again afterwards.
        /// </summary>
        public void Stop()
        {
            if (mPlaceUnit != null)
            {
                var locationSys = mPlaceUnit.GetSceneSystem<LocationSystem>();
                if (locationSys != null)
                {
                    locationSys.OnOccupantAdded -= OnAddOccupant;
                    locationSys.OnOccupantRemoved -= OnRemoveOccupant;
                }
                mPlaceUnit.OnDrag -= UpdateHole;

                mPlaceUnit = null;
            }

            mSurroundingOccupants.Clear();
            foreach (var (_, handler) in mOtherOccupantHoleEffects)
            {
                handler.Release();
            }
            mOtherOccupantHoleEffects.Clear();
        }

        private void UpdateHole()
        {
            using var _ = ListPool<Occupant>.Get(out var occupants);
            {
                using var __ = HashSetPool<int>.Get(out var ids);
                {
                    // The pooled list and set go back to their pools when each using scope ends.
                    // ids first carries the IDs the placed unit wants ignored into the surrounding
                    // query, and is then reused for the IDs that query found.
                    mPlaceUnit.GetIgnoreOccupantIDs(ids);
                    mPlaceUnit.GetSceneSystem<LocationSystem>().GetSurroundingOccupants(0, mPlaceUnit.Position,
                        2, ids, occupants);
                    var radius = mPlaceUnit.UnitConfig.OccupyRadius;
                    var pos = mPlaceUnit.Position;

                    // From here ids holds the found occupants. For example, if 4 and 7 are found
                    // while 4 and 9 are tracked, then 9 is removed, 4 is re-checked for overlap at
                    // the new position, and 7 is added.
                    ids.Clear();
                    ids.UnionWith(occupants.Select(o => o.ID));

                    // Removals are collected first so that mSurroundingOccupants is not modified
                    // inside its own foreach.
                    using var ___ = ListPool<int>.Get(out var toBeRemoved);
                    {
                        foreach (var (id, occupant) in mSurroundingOccupants)
                        {
                            if (!ids.Contains(id))
                            {
                                toBeRemoved.Add(id);
                            }
                            else
                            {
                                CheckIntersect(pos, radius, occupant);
                            }
                        }

                        toBeRemoved.ForEach(RemoveOccupant);

                        foreach (var occupant in occupants)
                        {
                            // An occupant that AddOccupant rejects is not tracked, so it is
                            // offered again on every later drag.
                            if (!mSurroundingOccupants.ContainsKey(occupant.ID) && AddOccupant(occupant))
                            {
                                CheckIntersect(pos, radius, occupant);
                            }
                        }

                        mPlaceUnit.RefreshPlaceHint();
                    }
                }
            }
        }

        private void CheckIntersect(Vector3 pos, int radius, Occupant occupant)
        {
            // Two circles overlap when the squared distance between centres is below the squared
            // sum of the radii. For example, radius 3, occupant radius 2 and distance 4 give 16 <
            // 25, so the marker turns red. The distance uses the full Vector3, y included.
            var intersect = (pos - occupant.Position).sqrMagnitude <
                (radius + occupant.Radius) * (radius + occupant.Radius);

            // The indexer relies on the marker existing, which holds for every tracked occupant.
            // The colour is applied only once the marker's SpriteRenderer is found, so it may land
            // after this method returns; the intersect flag is computed before that.
            var effectHandler = mOtherOccupantHoleEffects[occupant.ID];
            effectHandler.GetComponentInChildrenAsync<SpriteRenderer>().ContinueWith(sr =>
            {
                if (sr != null)
                {
                    sr.color = intersect ? Color.red : Color.white;
                }
            });
        }
        
        /// <summary>
        /// Handles occupants added anywhere in the LocationSystem. The ID is not checked against
        /// the surrounding radius here, so the next UpdateHole drops it if the surrounding query
        /// does not return it.
        /// </summary>
        private void OnAddOccupant(int id)
        {
            if (mSurroundingOccupants.ContainsKey(id))
            {
                return;
            }

            var occupant = mPlaceUnit.GetSceneSystem<LocationSystem>().GetOccupant(id);
            if (occupant == null)
            {
                return;
            }
            
            if (AddOccupant(occupant))
            {
                CheckIntersect(mPlaceUnit.Position, mPlaceUnit.UnitConfig.OccupyRadius, occupant);
                mPlaceUnit.RefreshPlaceHint();
            }
        }

        /// <summary>
        /// Unlike the add path, this does not refresh the place hint.
        /// </summary>
        private void OnRemoveOccupant(int id)
        {
            if (!mSurroundingOccupants.ContainsKey(id))
            {
                return;
            }

            RemoveOccupant(id);
        }

        /// <summary>
        /// Returns false and leaves both dictionaries untouched when the owner unit is not found or
        /// its origin sea area does not match the current one. Otherwise it records the occupant
        /// and creates a marker at its position, with x and z scale equal to the occupant's radius.
        /// </summary>
        private bool AddOccupant(Occupant occupant)
        {
            var unit = mPlaceUnit.GetSceneSystem<UnitSystem>().GetUnit(occupant.OwnerID);
            if (unit == null)
            {
                return false;
            }
            
            if (!SeaAreaConst.IsMatched(Logic.G.CurSeaArea, unit.OriginSeaArea))
            {
                return false;
            }
            
            mSurroundingOccupants.Add(occupant.ID, occupant);
            var handler = EffectManager.Instance.CreateEffect("DK_TeleportCityBkg", occupant.Position, Quaternion.identity, new Vector3(occupant.Radius, 1, occupant.Radius), -1);
            mOtherOccupantHoleEffects.Add(occupant.ID, handler);
            return true;
        }

        /// <summary>
        /// The marker is released only when the occupant was tracked; an unknown ID does nothing.
        /// </summary>
        private void RemoveOccupant(int id)
        {
            if (mSurroundingOccupants.Remove(id))
            {
                if (mOtherOccupantHoleEffects.Remove(id, out var handler))
                {
                    handler.Release();
                }
            }
        }
    }
}
