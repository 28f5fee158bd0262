/*
 * Shows a pooled emote bubble on a host object, choosing at random between a localized chat line
 * and an emote sprite. SetHost must be called first. Each show returns the previous bubble to the
 * pool before fetching a new one by display key, and CloseEmote returns the current one. The popup
 * animation clip is loaded last and assigned to the bubble's Animation component when it has one.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon.Random;
using GARBEZO;
using TMPro;
using UnityEngine;

namespace Render.AI
{
    public class PopupEmote
    {
        private GameObject mMaster;
        private GameObject mEmote;

        public void SetHost(GameObject host)
        {
            mMaster = host;
        }

        public async UniTask ShowEmoteAsync(UnitInteractConfig.Emote emote, CancellationToken cancellationToken)
        {
            // Without a host nothing is shown, and any earlier bubble stays up because CloseEmote
            // has not run yet.
            if (mMaster == null) return;

            CloseEmote();

            string displayKey = emote.prefab.DisplayKey;
            if (string.IsNullOrEmpty(displayKey)) return;

            mEmote = await Singleton<Services.Pool.UObjectPool.GameObjectPool>.Instance.GetWithDisplayKeyAsync(displayKey, 0, cancellationToken);
            mEmote.SetActive(true);

            Transform emoteTransform = mEmote.transform;
            // Keeps the world position while reparenting, then sets the local offset and scale
            // from the emote config.
            emoteTransform.SetParent(mMaster.transform, true);
            emoteTransform.localPosition = emote.offset;
            emoteTransform.localScale = emote.scale;

            GameObject emoteNode = mEmote.FindByFullPath("Emote");
            GameObject chatNode = mEmote.FindByFullPath("Chat");
            // One roll in the 0 to 10000 range decides chat or emote. For example, with
            // triggerChatProbability 3000, rolls under 3000 show a chat line when chats exist.
            int roll = RandomUtils.Range(0, 10000);
            Animation animation = mEmote.GetComponentInChildren<Animation>();

            if (roll < emote.triggerChatProbability && emote.chats != null && emote.chats.Length > 0)
            {
                emoteNode.SetActive(false);
                chatNode.SetActive(true);
                TextMeshPro chatText = mEmote.GetComponentInChildren<TextMeshPro>();
                int chatIndex = RandomUtils.Range(0, emote.chats.Length);
                // A random entry from chats is passed through LocalizationMgr, so the array holds
                // localization keys.
                chatText.text = GARBEZO.Localization.LocalizationMgr.Get(emote.chats[chatIndex]);
            }
            else
            {
                // Reached whenever the roll fails or there are no chats; an empty sprites array
                // leaves the prefab's own sprite.
                emoteNode.SetActive(true);
                chatNode.SetActive(false);
                if (emote.sprites != null && emote.sprites.Length > 0)
                {
                    SpriteRenderer spriteRenderer = mEmote.GetComponentInChildren<SpriteRenderer>();
                    int spriteIndex = RandomUtils.Range(0, emote.sprites.Length);
                    spriteRenderer.sprite = emote.sprites[spriteIndex];
                }
            }

            string animationPath = emote.popupAnimation.AssetPath;
            if (!string.IsNullOrEmpty(animationPath))
            {
                AnimationClip clip = await ResourceMgr.LoadResourceAsync<AnimationClip>(animationPath, keepLoaded: true);
                if (animation != null)
                {
                    animation.clip = clip;
                }
            }
        }

        public void CloseEmote()
        {
            if (mEmote != null)
            {
                // Hands the object back to the pool it came from and clears the reference so a
                // repeat call does nothing.
                Singleton<Services.Pool.UObjectPool.GameObjectPool>.Instance.Release(mEmote);
                mEmote = null;
            }
        }
    }
}
