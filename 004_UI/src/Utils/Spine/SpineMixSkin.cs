/*
 * Holds serialized data for composing Spine skins: named parts, each an enable flag plus a map
 * from slot name to a skin name and attachment names, and named schemes that list which parts to
 * combine, in order. Callers look up a scheme by name, then ask for either one slot or all slots
 * across that scheme's parts. Parts that are disabled, missing from the part table or have empty
 * names are skipped. The single-slot lookup and the full merge resolve clashes in opposite
 * directions, so the order of a scheme's parts matters. A ScriptableObject wraps one config so it
 * can be kept as an asset.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;

namespace Utils.Spine
{
    [Serializable]
    public class SpineMixSkinConfig
    {
        [Serializable]
        public class SchemeDictionary : SerializableDictionary<string, Scheme>
        {
            public SchemeDictionary() : base(null)
            {
            }
        }

        [Serializable]
        public class Scheme
        {
            public string baseSkinName;
            public string[] parts;
            public bool useBaseSlotWhenNotFound = true;
        }

        [Serializable]
        public class PartDictionary : SerializableDictionary<string, Part>
        {
            public PartDictionary() : base(null)
            {
            }
        }

        [Serializable]
        public class Part
        {
            public bool enable = true;
            public SlotDictionary slots = new SlotDictionary();
        }

        [Serializable]
        public class SlotDictionary : SerializableDictionary<string, Slot>
        {
            public SlotDictionary() : base(null)
            {
            }
        }

        [Serializable]
        public class Slot
        {
            public string skinName;
            public string[] attachmentNames;
        }

        public PartDictionary parts = new PartDictionary();
        public SchemeDictionary schemes = new SchemeDictionary();

        public bool TryGetScheme(string schemeName, out Scheme scheme)
        {
            return schemes.TryGetValue(schemeName, out scheme);
        }

        /// <summary>
        /// Returns the slot from the first enabled part, in scheme order, that defines slotName, so
        /// earlier parts take precedence. For example, with parts ["hair","hat"] both defining
        /// "head", the hair entry is returned. Returns false with a null slot when no enabled part
        /// has the slot.
        /// </summary>
        public bool TryGetSlot(Scheme scheme, string slotName, out Slot slot)
        {
            foreach (var partName in scheme.parts)
            {
                if(string.IsNullOrEmpty(partName))
                {
                    D.I?.Error("partName is null or empty");
                    continue;
                }
                
                if(!parts.TryGetValue(partName, out var part))
                {
                    D.I?.ErrorFormat("part {0} not found", partName);
                    continue;
                }
                
                if(part.enable && part.slots.TryGetValue(slotName, out slot))
                {
                    return true;
                }
            }
            
            slot = null;
            return false;
        }

        /// <summary>
        /// Merges every named slot of every enabled part into the caller's dictionary without
        /// clearing it first. Later parts overwrite earlier ones for the same slot, the reverse of
        /// TryGetSlot, so with ["hair","hat"] the hat's "head" entry is the one kept.
        /// </summary>
        public void GetAllSlots(Scheme scheme,  IDictionary<string, Slot> slots)
        {
            foreach (var partName in scheme.parts)
            {
                if(string.IsNullOrEmpty(partName))
                {
                    D.I?.Error("partName is null or empty");
                    continue;
                }
                
                if(!parts.TryGetValue(partName, out var part))
                {
                    D.I?.ErrorFormat("part {0} not found", partName);
                    continue;
                }
                
                if(part.enable)
                {
                    foreach (var slot in part.slots)
                    {
                        if(string.IsNullOrEmpty(slot.Key))
                        {
                            D.I?.Error("slot name is null or empty");
                            continue;
                        }
                        
                        slots[slot.Key] = slot.Value;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Wraps one config in an asset that can be created from the editor's Create menu.
    /// </summary>
    [CreateAssetMenu(fileName = "SpineMixSkinConfigAsset", menuName = "Assets/X3/Spine/MixSkinConfigAsset")]
    public class SpineMixSkinConfigAsset : ScriptableObject
    {
        public SpineMixSkinConfig config = new SpineMixSkinConfig();
    }
}
