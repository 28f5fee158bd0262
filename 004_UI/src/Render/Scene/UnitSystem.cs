/*
 * Owns the units of one scene and indexes them by ID and by type. It drives their fixed, frame and
 * late updates through one shared Updater. Units are deleted by calling ExitScene and then
 * OnDestroy. A new unit gets its components, then InitFromData and PostInit, and enters the scene
 * unless a component implements IEnterSceneNotifier. It also keeps a Unity transform hierarchy:
 * one root per scene that survives scene loads and is destroyed with this system, with one child
 * per unit type named after the UnitTypes constants.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GameCommon;
using GameCommon.Pool;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Render.Scene
{
    public class UnitSystem : SceneSystem, IFixedUpdate, IUpdate, ILateUpdate
    {
        /// <summary>
        /// Maps unit ID to unit. TypedUnits holds the same units grouped by type, and CreateUnit
        /// and DeleteUnit keep both in step.
        /// </summary>
        private readonly Dictionary<long, Unit> Units = new();
        private readonly Dictionary<long, List<Unit>> TypedUnits = new();
        /// <summary>
        /// Handed to each unit as UpdatesCollection, so the three update methods below reach the
        /// units through it.
        /// </summary>
        private readonly Updater Updater = new();
        
        private Transform mUnitRoot;

        /// <summary>
        /// Shared by all scenes and built by reflection on the first root-name lookup.
        /// </summary>
        private static Dictionary<int, string> sUnitTypeNames;

        public void FixedUpdate(float fixedDeltaTime)
        {
            Updater.FixedUpdate(fixedDeltaTime);
        }

        public void Update(float deltaTime)
        {
            Updater.Update(deltaTime);
        }

        public void LateUpdate(float deltaTime)
        {
            Updater.LateUpdate(deltaTime);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            
            // Each remaining unit exits and is then destroyed, in the same order DeleteUnit uses.
            foreach (var (id, unit) in Units)
            {
                unit.ExitScene();
                unit.OnDestroy();
            }

            Units.Clear();
            TypedUnits.Clear();
            
            if (mUnitRoot != null)
            {
                Object.Destroy(mUnitRoot.gameObject);
            }
        }

        public Unit CreateUnit(int unitType, IReadOnlyCollection<UnitComp> components = null, UnitData data = null)
        {
            if (Scene.IsDestroyed)
            {
                D.I?.Error("scene is destroyed");
                return null;
            }
            
            // Null data or an ID of 0 takes a generated ID. For example, data.ID 42 gives unit 42.
            long unitID = data != null && data.ID != 0 ? data.ID : Singleton<IdGenerater>.Instance.GenerateId();
            // A duplicate ID returns null and leaves the existing unit untouched.
            if (Units.ContainsKey(unitID))
            {
                return null;
            }

            var unit = new Unit(unitID, unitType)
            {
                BelongScene = this.Scene,
                UpdatesCollection = Updater,
            };
            Units.Add(unitID, unit);
            if (TypedUnits.TryGetValue(unitType, out var list))
            {
                list.Add(unit);
            }
            else
            {
                TypedUnits[unitType] = new List<Unit> { unit };
            }

            if (components != null && components.Count > 0)
            {
                foreach (var comp in components)
                {
                    unit.AddComponent(comp);
                }
            }
            
            // InitFromData receives data even when it is null.
            unit.InitFromData(data);
            unit.PostInit();

            // Units with an IEnterSceneNotifier component are returned without EnterScene being
            // called here.
            if (!unit.TryGetComponent(out IEnterSceneNotifier _))
            {
                unit.EnterScene();
            }

            return unit;
        }

        public void DeleteUnit(long unitID)
        {
            // An unknown ID is ignored.
            if (!Units.Remove(unitID, out var unit))
            {
                return;
            }
            
            if (TypedUnits.TryGetValue(unit.Type, out var list))
            {
                list.Remove(unit);
            }
            unit.ExitScene();
            unit.OnDestroy();
        }

        public void DeleteUnitsByType(int unitType)
        {
            if (!TypedUnits.TryGetValue(unitType, out var list))
            {
                return;
            }

            // A copy is needed because DeleteUnit removes units from the list, and iterating that
            // list directly would throw.
            using var _ = ListPool<Unit>.Get(out var tmpList);
            tmpList.AddRange(list);

            foreach (var unit in tmpList)
            {
                DeleteUnit(unit.ID);
            }
        }
        
        public Unit GetUnit(long unitID)
        {
            Units.TryGetValue(unitID, out var unit);
            return unit;
        }

        public IReadOnlyList<Unit> GetUnitsByType(int unitType)
        {
            if (TypedUnits.TryGetValue(unitType, out var list))
            {
                return list;
            }
            
            // An empty array instead of null lets callers iterate without checking.
            return Array.Empty<Unit>();
        }
        
        public Transform GetOrCreateUnitRoot(int unitType)
        {
            EnsureRoot();
            
            string rootName = GetUnitRootName(unitType);
            Transform root = mUnitRoot.Find(rootName);
            if (root == null)
            {
                // An existing child is reused here, whereas CreateUnitRoot logs an error for an
                // existing root and then returns it.
                root = CreateUnitRoot(unitType, Vector3.zero, Quaternion.identity, Vector3.one);
            }

            return root;
        }
        
        public Transform CreateUnitRoot(int unitType, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            EnsureRoot();
            
            string rootName = GetUnitRootName(unitType);
            var root = mUnitRoot.Find(rootName);
            if (root == null)
            {
                var clone = new GameObject(rootName);
                clone.transform.SetParent(mUnitRoot);
                root = clone.transform;
                root.position = position;
                root.rotation = rotation;
                root.localScale = scale;    
            }
            else
            {
                D.I?.ErrorFormat("unit root already exists {0}", root.name);
            }

            return root;
        }
        
        private void EnsureRoot()
        {
            if (mUnitRoot != null)
            {
                return;
            }
            var root = new GameObject(Scene.Name + "_UnitRoot");
            // The root survives Unity scene loads, so only OnDestroy removes it.
            Object.DontDestroyOnLoad(root);
            mUnitRoot = root.transform;
            mUnitRoot.position = Vector3.zero;
            mUnitRoot.localScale = Vector3.one;
            mUnitRoot.rotation = Quaternion.identity;
        }

        private static string GetUnitRootName(int unitType)
        {
            if (sUnitTypeNames == null)
            {
                // Only public static int fields are mapped, from constant value to field name.
                var fields = typeof(UnitTypes).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                
                sUnitTypeNames = new Dictionary<int, string>(fields.Length);

                foreach (var field in fields)
                {
                    if (field.FieldType == typeof(int))
                    {
                        int fieldValue = (int)field.GetValue(null);
                        // Two int fields with the same value would make Add throw, so the
                        // constants must be distinct.
                        sUnitTypeNames.Add(fieldValue, field.Name);
                    }
                }
            }

            if (!sUnitTypeNames.TryGetValue(unitType, out var rootName))
            {
                D.I?.ErrorFormat("not found unit type name for {0}", unitType);
                // An unknown type such as 77 becomes "UnitType_77". It is cached, so the error is
                // logged once per type.
                rootName = string.Format("UnitType_{0}", unitType);
                sUnitTypeNames.Add(unitType, rootName);
            }

            return rootName;
        }
    }
}
