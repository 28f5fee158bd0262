/*
 * Holds a per-object table of position and rotation offsets keyed by mount type, which a mounting
 * caller looks up when attaching this object.
 */
using System;
using GARBEZO;
using UnityEngine;

namespace Render.Effect
{
    public class MountableConfig : MonoBehaviour
    {
        public enum MountType
        {
            Role,
            DiningTable,
        }

        [SerializeField] 
        private MountDictionary entries = new();

        /// <summary>
        /// When no entry exists for the type, both offsets come back as zero and the result is
        /// false, so callers can apply them without checking.
        /// </summary>
        public bool TryGetTransformOffset(MountType mountType, out Vector3 offsetPos, out Vector3 offsetEulerAngles)
        {
            entries.TryGetValue(mountType, out var data);
            
            offsetPos = data != null ? data.offsetPos : Vector3.zero;
            offsetEulerAngles = data != null ? data.offsetEulerAngles : Vector3.zero;
            return data != null;
        }
        
        [Serializable]
        class OffsetData
        {
            public Vector3 offsetPos;
            
            public Vector3 offsetEulerAngles;
        }
        
        [Serializable] 
        class MountDictionary : SerializableDictionary<MountType, OffsetData> { }
        
    }
}
