/*
 * Builds a new Spine skin for a SkeletonGraphic slot by slot. Each slot takes attachments from the
 * skin a mix-config scheme names for it, optionally filtered by attachment name, or else from the
 * scheme's base skin. The string and scheme overloads resolve the config from the serialized
 * asset, and all of them end in Mix(config, scheme), which assigns the combined skin and
 * re-applies the animation state. PrintSpineInfo writes a listing of slots and skin entries to the
 * log and to a file.
 */
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GARBEZO;
using UnityEngine;

namespace Utils.Spine
{
    [DisallowMultipleComponent]
    public class SpineSkinMixer : MonoBehaviour
    {
        [SerializeField]
        private SkeletonGraphic spine;

        [SerializeField]
        private SpineMixSkinConfigAsset mixSkinConfigAsset;

        [SerializeField]
        private string defaultSchemeName;

        private void Awake()
        {
            // Falls back to a SkeletonGraphic on the same GameObject when none is assigned.
            if (spine == null)
            {
                spine = GetComponent<SkeletonGraphic>();
            }
        }

        private void Mix()
        {
            Mix(defaultSchemeName);
        }

        public void Mix(string schemeName)
        {
            if (mixSkinConfigAsset != null)
            {
                mixSkinConfigAsset.config.TryGetScheme(schemeName, out var scheme);

                // Only a non-null scheme is mixed; otherwise the call does nothing and logs
                // nothing.
                if (scheme != null)
                {
                    Mix(mixSkinConfigAsset.config, scheme);
                }
            }
            else
            {
                D.I?.Error("mixSkinConfigAsset not assigned yet", true);
            }
        }

        public void Mix(SpineMixSkinConfig.Scheme scheme)
        {
            if (mixSkinConfigAsset != null)
            {
                Mix(mixSkinConfigAsset.config, scheme);
            }
            else
            {
                D.I?.Error("mixSkinConfigAsset not assigned yet", true);
            }
        }

        public void Mix(SpineMixSkinConfig config, SpineMixSkinConfig.Scheme scheme)
        {
            if (spine == null)
            {
                D.I?.Error("Spine is null", true);
                return;
            }

            // An empty or unknown base skin name leaves baseSkin null, and then only the
            // configured slot skins contribute attachments.
            var baseSkin = string.IsNullOrEmpty(scheme.baseSkinName) ? null : spine.Skeleton.Data.FindSkin(scheme.baseSkinName);
            if (baseSkin == null)
            {
                D.I?.WarnFormat("Default skin {0} not found", scheme.baseSkinName);
            }

            // The skin starts empty, so any slot that gets no entries below ends up with no
            // attachment in the new skin.
            var newSkin = new Skin("new_skin");
            var skeleton = spine.Skeleton;
            var slots = skeleton.Slots;

            // using var disposes the pooled dictionary when the method returns; GetAllSlots fills
            // it, keyed by slot name.
            using var dictPol = DictionaryPool<string, SpineMixSkinConfig.Slot>.Get(out var mixConfigSlotLookup);

            config.GetAllSlots(scheme, mixConfigSlotLookup);
            foreach (var slot in slots)
            {
                var slotName = slot.Data.Name;
                var slotIndex = slot.Data.Index;
                // Declared inside the loop, so a fresh list is taken and disposed on every
                // iteration, including those ended by continue.
                using var listPol = ListPool<Skin.SkinEntry>.Get(out var skinEntries);

                if (mixConfigSlotLookup.TryGetValue(slotName, out var mixConfigSlot))
                {
                    var mixConfigSkinName = string.IsNullOrEmpty(mixConfigSlot.skinName) ? null : spine.Skeleton.Data.FindSkin(mixConfigSlot.skinName);

                    if (mixConfigSkinName != null)
                    {
                        mixConfigSkinName.GetAttachments(slotIndex, skinEntries);

                        ExtractSkinAttachments(newSkin, skinEntries, mixConfigSlot.attachmentNames);
                        // A configured skin that is found wins outright, and the base skin is not
                        // consulted for this slot.
                        continue;
                    }
                    else
                    {
                        D.I?.ErrorFormat("Skin {0} not found", mixConfigSlot.skinName);
                    }


                    // When the configured skin is missing, useBaseSlotWhenNotFound decides between
                    // the base skin and an empty slot.
                    if (!scheme.useBaseSlotWhenNotFound)
                    {
                        continue;
                    }
                }

                // Reached for slots absent from the config and, depending on the flag above, for
                // configured slots whose skin was missing; all base attachments for the slot are
                // copied without filtering.
                if (baseSkin != null)
                {
                    baseSkin.GetAttachments(slotIndex, skinEntries);

                    ExtractSkinAttachments(newSkin, skinEntries);
                }
            }

            // Setting the slots to setup pose and then applying the animation state makes the
            // visible attachments come from the new skin and the current animation.
            skeleton.SetSkin(newSkin);
            skeleton.UpdateCache();
            skeleton.SetSlotsToSetupPose();
            spine.AnimationState.Apply(skeleton);
        }

        private static void ExtractSkinAttachments(Skin skin,
            IReadOnlyList<Skin.SkinEntry> attachments,
            IReadOnlyList<string> attachmentNames = null)
        {
            // With a non-empty name list, only the named attachments are copied, in list order;
            // otherwise every entry is copied.
            if (attachmentNames != null && attachmentNames.Count > 0)
            {
                using var dictPool = DictionaryPool<string, Skin.SkinEntry>.Get(out var attachmentLookup);
                foreach (var entry in attachments)
                {
                    var attachmentName = entry.Attachment?.Name;
                    if (!string.IsNullOrEmpty(attachmentName))
                    {
                        // Keyed by the attachment's own name, so when two entries share a name the
                        // later one wins; the copy then uses entry.Name, the skin's placeholder
                        // name, as the key in the new skin.
                        attachmentLookup[attachmentName] = entry;
                    }
                }

                foreach (var attachmentName in attachmentNames)
                {
                    // Names that are empty or have no match for this slot are skipped without a
                    // log.
                    if (!string.IsNullOrEmpty(attachmentName) && attachmentLookup.TryGetValue(attachmentName, out var entry))
                    {
                        skin.SetAttachment(entry.SlotIndex, entry.Name, entry.Attachment);
                    }
                }
            }
            else
            {
                foreach (var entry in attachments)
                {
                    skin.SetAttachment(entry.SlotIndex, entry.Name, entry.Attachment);
                }
            }
        }

        private void PrintSpineInfo()
        {
            if (spine == null)
            {
                D.I?.Error("Spine is null", true);
                return;
            }

            // Maps slot index to slot name so skin entries can be labelled; an index with no
            // matching slot prints "not found".
            using var dictPool = DictionaryPool<int, string>.Get(out var slotsLookup);

            var skeleton = spine.Skeleton;
            var sb = new StringBuilder(2048);

            sb.AppendLine();

            sb.Append("slots: ").Append(skeleton.Slots.Count).AppendLine();
            foreach (var slot in skeleton.Slots)
            {
                slotsLookup[slot.Data.Index] = slot.Data.Name;

                sb.Append("  slot[index=").Append(slot.Data.Index).Append(", name=").Append(slot.Data.Name)
                    .Append(", attachmentName=").Append(slot.Attachment?.Name ?? "null")
                    .Append("]")
                    .AppendLine();
            }

            sb.AppendLine();
            foreach (var skin in skeleton.Data.Skins)
            {
                sb.Append("skin: ").Append(skin.Name).AppendLine();
                foreach (var skinEntry in skin.Attachments)
                {
                    sb.Append("  skinEntry[slotIndex=").Append(skinEntry.SlotIndex).Append(", slotName=").Append(slotsLookup.GetValueOrDefault(skinEntry.SlotIndex, "not found"))
                        .Append(", name=").Append(skinEntry.Name).Append("]")
                        .Append(" attachment[name=").Append(skinEntry.Attachment.Name).Append("]")
                        .AppendLine();
                }
            }

            D.I?.Debug(sb.ToString());

            // Written under persistentDataPath, and WriteAllText replaces any earlier file with
            // that name.
            var filePath = Application.persistentDataPath + "/spine_info.txt";
            File.WriteAllText(filePath, sb.ToString());

            D.I?.DebugFormat("Spine info saved to {0}", filePath);
        }
    }
}
