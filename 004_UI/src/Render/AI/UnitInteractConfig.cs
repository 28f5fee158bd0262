/*
 * Holds editor-tuned settings for visitor interactions, created as an asset from the editor menu.
 * They cover the tease animations and emote, quarrel and brawl timing, animations and emotes, and
 * a dining emote. Emote groups the look, chance and timing of one popup bubble.
 */
using System;
using GARBEZO;
using UnityEngine;

namespace Render.AI
{
    [CreateAssetMenu(menuName = "Assets/X3/AI/UnitInteract", fileName = "UnitInteractConfig", order = 1)]
    public class UnitInteractConfig : ScriptableObject
    {
        [Serializable]
        public class Emote
        {
            public DisplayKeyRef prefab;
            public DisplayKeyRef popupAnimation;
            public Sprite[] sprites;
            public string[] chats;
            /// <summary>
            /// Seconds waited after the probability roll before showing; UnitInteractHandler turns
            /// this into a delay in scaled game time.
            /// </summary>
            public float triggerDelay = 1f;
            /// <summary>
            /// 触发Emote的概率，满分10000
            /// </summary>
            public int triggerProbability = 1000;
            /// <summary>
            /// Seconds the popup stays shown before it is closed.
            /// </summary>
            public float duration = 3f;
            public Vector3 offset = Vector3.zero;
            public Vector3 scale = Vector3.one;
            
            /// <summary>
            /// 显示Emote时的触发气泡概率，满分10000
            /// </summary>
            public int triggerChatProbability = 1000;
        }

        public string[] teaseAnimNames = { "Interactive04", "Interactive05", "Interactive06" };
        public Emote teaseEmote = new Emote();

        /// <summary>
        /// Seconds; the handler compares Time.time since the last quarrel or brawl ended against
        /// this.
        /// </summary>
        public float quarrelAndBrawlCooldown = 3f;
        public float quarrelAndBrawlDetectRadius = 0.5f;
        public int quarrelProbability = 5000;
        public float quarrelDuration = 3f;
        public string quarrelAnim1 = "Quarrel01";
        public string quarrelAnim2 = "Quarrel02";
        public Emote quarrelEmote = new Emote();

        public int brawlProbability = 5000;
        public float brawlDuration = 3f;
        public string brawlAnim1 = "Brawl01";
        public string brawlAnim2 = "Brawl02";
        public Emote brawlEmote = new Emote();
        public Emote diningEmote = new Emote();
    }
}
