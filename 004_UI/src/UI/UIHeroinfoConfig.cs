/*
 * Inspector-editable component that groups tween timing settings and per-page resource ID arrays
 * into two serializable nested classes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace UI
{
    public class UIHeroinfoConfig : MonoBehaviour
    {
        [Serializable]
        public class ValueTweenSettings
        {
            /// <summary>
            /// Speed used together with the min and max duration bounds below; the default is 200
            /// per second of tween.
            /// </summary>
            public float valueChangeSpeed = 200f;
            public float durationMin = 0.5f; //最小动画时间
            public float durationMax = 1.5f; //最大动画时间
            /// <summary>
            /// Linear by default; any DOTween Ease value can be chosen in the inspector.
            /// </summary>
            public Ease ease = Ease.Linear;
        }

        [Serializable]
        public class PageTopResourceIDs
        {
            public int[] level = {1008}; //共鸣石
            public int[] star = {1008}; //共鸣石
            public int[] skill = {1008}; //共鸣石
            public int[] favor = {1008}; //共鸣石
            /// <summary>
            /// Unlike the other pages, equip starts with no resource IDs.
            /// </summary>
            public int[] equip = { };
        }

        public ValueTweenSettings valueTweenSettings = new ValueTweenSettings();
        public PageTopResourceIDs pageTopResourceIDs = new PageTopResourceIDs();
    }
}
