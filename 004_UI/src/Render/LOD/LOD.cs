/*
 * Tells a set of components on one GameObject which detail gear is active. LODDispatcher keeps one
 * ILODGearInput at a time and hands it the serialized LODConfig plus its OnGearChanged callback.
 * Each gear change is then passed, with that same config, to every subscriber. In Start it
 * subscribes the ILODSubscriber components on its own object and, if no input was set from
 * outside, picks the local ILODGearInput with the lowest Priority. mStarted is set last, so only
 * subscribers added after Start get the current gear at once.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;

namespace Render.LOD
{
    /// <summary>
    /// One gear entry; its index in LODConfig.gears is the gear number that GetGearConfig takes.
    /// </summary>
    [System.Serializable]
    public class LODGearConfig
    {
        public string   name;
        public float    changeZoom;
        public float    keepThreshold;
        public string[] activateLayerNames;
    }

    [System.Serializable]
    public class LODConfig
    {
        public List<LODGearConfig> gears = new List<LODGearConfig>();

        public LODGearConfig GetGearConfig(int gear)
        {
            // Out-of-range gears give null rather than throwing; with three gears, gear 3 or -1
            // returns null.
            if (gear < 0 || gear >= gears.Count)
            {
                return null;
            }
            return gears[gear];
        }

        /// <summary>
        /// Appends to the caller's collection without clearing it, so names already present are
        /// kept and not added twice.
        /// </summary>
        public void GetAllLayerNames(ICollection<string> allLayerNames)
        {
            foreach (var gear in gears)
            {
                foreach (var layerName in gear.activateLayerNames)
                {
                    if (!allLayerNames.Contains(layerName))
                    {
                        allLayerNames.Add(layerName);
                    }
                }
            }
        }
    }
    
    public class LODDispatcher : MonoBehaviour
    {
        #region LOD设置 （由外部接口配置）

        /// <summary>
        /// The same config object is given to the gear input on Initialize and to every SetLOD
        /// call.
        /// </summary>
        [SerializeField] private LODConfig config = new LODConfig();
        
        #endregion
        
        private ILODGearInput mGearInput;
        /// <summary>
        /// Becomes true only at the end of Start; before that, Subscribe does not push the current
        /// gear.
        /// </summary>
        private bool mStarted = false;

        /// <summary>
        /// Set by the most recent Awake and cleared in OnDestroy.
        /// </summary>
        public static LODDispatcher Instance { get; private set; }
        
        // 所有LOD感知者
        private readonly List<ILODSubscriber> Subscribers = new List<ILODSubscriber>();

        /// <summary>
        /// Passing the instance already held does nothing. Otherwise the old input is deinitialized
        /// before the new one is initialized, so only one input reports gear changes. Passing null
        /// just detaches the current input.
        /// </summary>
        public void SetLODGearInput(ILODGearInput gearInput)
        {
            if (mGearInput == gearInput)
            {
                return;
            }
            mGearInput?.Deinitialize();
            
            mGearInput = gearInput;
            mGearInput?.Initialize(config, OnGearChanged);
        }
        
        public void Subscribe(ILODSubscriber subscriber)
        {
            Subscribers.Add(subscriber);
            // Once started with a gear input, a late subscriber gets the current gear at once;
            // otherwise it waits for Start or the next gear change.
            if (mStarted && mGearInput != null)
            {
                subscriber.SetLOD(mGearInput.CurrentGear, config);
            }
        }

        public void Unsubscribe(ILODSubscriber subscriber)
        {
            Subscribers.Remove(subscriber);
        }
        
        void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            mGearInput?.Deinitialize();
            Instance = null;
        }

        void Start()
        {
            // The pooled list is returned when the using block ends.
            using (ListPool<ILODSubscriber>.Get(out var subscribers))
            {
                gameObject.GetComponents(subscribers);
                foreach (var subscriber in subscribers)
                {
                    Subscribe(subscriber);
                }
                
                // 如有没有手动设置ILODGearInput，使用自身上挂载的ILODGearInput
                if (mGearInput == null)
                {
                    using (ListPool<ILODGearInput>.Get(out var gearInputs))
                    {
                        gameObject.GetComponents(gearInputs);
                        if (gearInputs.Count > 0)
                        {
                            // Ascending by Priority, so the lowest value wins: inputs with
                            // priorities 5 and 1 pick the one with 1.
                            gearInputs.Sort((a, b) => a.Priority - b.Priority);
                            SetLODGearInput(gearInputs[0]);
                        }
                        else
                        {
                            D.I?.ErrorFormat("No ILODGearInput found on {0}", gameObject.name);
                        }
                    }
                }
                
                mStarted = true;
            }
        }
        
        // 级别变化回调
        private void OnGearChanged(int oldGear, int newGear)
        {
            D.I?.DebugFormat("LOD Gear changed from {0} to {1}", oldGear, newGear);
            // Subscribers are told in the order they subscribed.
            foreach (var subscriber in Subscribers)
            {
                subscriber.SetLOD(newGear, config);
            }
        }
    }
}
