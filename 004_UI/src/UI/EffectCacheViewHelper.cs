/*
 * Attaches effects to UI objects and builds a sibling container aligned with an icon. LoadEffect
 * sets up an EffectDisplay on this object and centres the loaded effect once its RectTransform
 * arrives. AddEffectRoot finds or creates an "EffectRoot" next to a given icon and copies the
 * icon's layout onto it.
 */
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using UnityEngine.Events;
using Cysharp.Threading.Tasks;
using Logic;
using Utils;

namespace UI
{
    public class EffectCacheViewHelper : MonoBehaviour
    {
        public void LoadEffect(string dk)
        {
            EffectDisplay effectDisplayer = gameObject.CheckAddComponent<EffectDisplay>();
            effectDisplayer.DisplayKey = dk;
            effectDisplayer.Fill = false;
            // The continuation runs after the effect object resolves. Its task is discarded, so
            // LoadEffect returns before the centring happens, and a null RectTransform leaves the
            // effect untouched.
            effectDisplayer.GetComponentFromEffectObjectAsync<RectTransform>().ContinueWith((rt) =>
            {
                if (rt != null)
                {
                    rt.pivot = new Vector2(0.5f, 0.5f);
                    rt.anchoredPosition3D = Vector3.zero;
                }
            });
        }
        /// <summary>
        /// 特效缩放根节点，因为美术循环节点的缩放不统一，暂时在代码做正态的缩放
        /// </summary>
        /// <param name="iconImage"></param>
        /// <returns></returns>
        public static GameObject AddEffectRoot(Transform iconImage)
        {
            if(iconImage == null)
                return null;

            var parent = iconImage.transform.parent;
            if (parent == null)
            {
                return null;
            }
            // An existing root is returned as found, without re-copying the icon's layout; only a
            // newly created one is aligned below.
            var root = parent.gameObject.FindByFullPath("EffectRoot");
            if (root == null)
            {
                root = new GameObject("EffectRoot");
                var trans = root.AddComponent<RectTransform>();
                // If the icon is not a RectTransform, the new root stays last among its siblings
                // with default layout.
                trans.SetParent(parent);
                var rt = iconImage.transform as RectTransform;
                if (rt is not null)
                {
                    for (int i = 0; i < parent.childCount; i++)
                    {
                        if (parent.GetChild(i) == iconImage.transform)
                        {
                            // Placed just before the icon so it draws behind it; the icon moves
                            // up by one.
                            trans.SetSiblingIndex(i);
                            trans.anchorMax   = rt.anchorMax;
                            trans.anchorMin   = rt.anchorMin;
                            trans.pivot       = rt.pivot;
                            trans.sizeDelta   = rt.sizeDelta;
                            // SetParent kept the world transform, so local scale and rotation are
                            // reset here. The icon's anchors, pivot, size and position are then
                            // copied so the root covers the icon exactly.
                            trans.localScale    = Vector3.one;
                            trans.localRotation = Quaternion.identity;
                            trans.anchoredPosition3D = rt.anchoredPosition3D;
                            break;
                        }
                    }
                }
            }

            return root;
        }
    }
}
