/*
 * Makes each UI Graphic under this object, and each Renderer too when needRender is set, draw with
 * ZTest Always and a raised render queue. It does this by swapping in material copies and putting
 * the originals back on demand. ResetComponents restores anything already swapped, walks the
 * hierarchy to record each original material, and registers material-dirty callbacks.
 * ChangeRendering then assigns copies from a static name-keyed cache shared by all instances. When
 * a non-text Graphic gets a new material from elsewhere, its callback records that material as the
 * new original and sets a flag that LateUpdate uses to reapply. Dispose puts the recorded
 * materials back.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UI
{
    public class ChangeMaterialDepth : MonoBehaviour, IDisposable
    {
        /// <summary>
        /// Remembers one Graphic's material from before the swap, plus the callback that routes its
        /// dirty notifications back to the owning component.
        /// </summary>
        private class GraphicInfo
        {
            public Graphic graphic = null;
            public Material originalMaterial = null;
            public Action<GraphicInfo> dirtyMaterialCallback = null;

            public void OnDirtyMaterialCallback()
            {
                dirtyMaterialCallback?.Invoke(this);
            }
        }
        
        /// <summary>
        /// Shared by all instances and keyed only by material name, so the first copy made for a
        /// name, with that caller's offset, is reused by every later caller.
        /// </summary>
        private static readonly Dictionary<string, Material> CacheMaterial = new Dictionary<string, Material>(); 
        private static readonly int sZTest = Shader.PropertyToID("_ZTest");
        
        [SerializeField]
        private int offsetRenderQueue = 1000;        

        [SerializeField]
        private bool needRender;

        public int OffsetRenderQueue { get { return offsetRenderQueue; } set { offsetRenderQueue = value; }}
        public bool NeedRender { get { return needRender; } set { needRender = value; } }

        /// <summary>
        /// Starts true; Start clears it through ChangeRendering, and OnGraphicMaterialDirty sets it
        /// again.
        /// </summary>
        private bool mIsDirty = true;
        /// <summary>
        /// Keyed by Graphic instance ID, so a Graphic met twice keeps a single entry.
        /// </summary>
        private Dictionary<int, GraphicInfo> mGraphicInfos = new Dictionary<int, GraphicInfo>();
        /// <summary>
        /// Holds each Renderer's sharedMaterials as they were when recorded, for Dispose to
        /// restore.
        /// </summary>
        private Dictionary<Renderer, Material[]> mRendererMaterials = new Dictionary<Renderer, Material[]>();

        void Start()
        {
            ResetComponents();
            ChangeRendering();
        }

        /// <summary>
        /// Only logs, and only when a logger exists; it does not rescan, so new children are picked
        /// up only when ResetComponents is called.
        /// </summary>
        private void OnTransformChildrenChanged()
        {
            var log = D.I;
            if (log == null)
            {
                return;
            }
            log.DebugFormat("{0} children changed", transform.GetHierarchyPath());
        }

        /// <summary>
        /// Dispose runs first so swapped materials are restored and their callbacks dropped;
        /// without it the cached copies would be recorded as the originals and could not be undone.
        /// </summary>
        public void ResetComponents()
        {
            Dispose();
            AddComponent(transform);
            AddCallback();
        }

        private void AddComponent(Transform parent)
        {
            // The pooled lists are handed back when the using blocks end.
            using (ListPool<Transform>.Get(out var childs))
            using (ListPool<Graphic>.Get(out var graphics))
            using (ListPool<Renderer>.Get(out var renderers))
            {
                // Breadth-first walk: the list grows while the index loop reads it, so each
                // appended child is visited in turn.
                childs.Add(parent);
                for (int i = 0; i < childs.Count; i++)
                {
                    var child = childs[i];
                    child.GetComponents(graphics);
                    foreach (var graphic in graphics)
                    {
                        var guid = graphic.GetInstanceID();
                        // TextMeshPro text is read through fontMaterial rather than
                        // Graphic.material.
                        if (graphic is TMP_Text text)
                        {
                            mGraphicInfos[guid] = new GraphicInfo()
                            {
                                graphic = graphic,
                                originalMaterial = text.fontMaterial,
                                dirtyMaterialCallback = OnGraphicMaterialDirty
                            };
                        }
                        else
                        {
                            mGraphicInfos[guid] = new GraphicInfo()
                            {
                                graphic = graphic,
                                originalMaterial = graphic.material,
                                dirtyMaterialCallback = OnGraphicMaterialDirty
                            };
                        }
                    }

                    if (needRender)
                    {
                        child.GetComponents(renderers);
                        foreach (var render in renderers)
                        {
                            var materials = render.sharedMaterials;
                            // Renderers without materials are not recorded, so they are neither
                            // changed nor restored.
                            if (materials == null || materials.Length == 0) { continue; }

                            mRendererMaterials[render] = materials;
                        }
                    }

                    for (int j = 0; j < child.childCount; j++)
                    {
                        var grandson = child.GetChild(j);
                        // A child with its own ChangeMaterialDepth is skipped along with its whole
                        // subtree, leaving those objects to that component. The starting object is
                        // always visited.
                        if (grandson.GetComponent<ChangeMaterialDepth>() == null)
                        {
                            childs.Add(grandson);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A copy keeps its source's name, so passing a copy back in returns that same copy.
        /// </summary>
        private static Material GetMaterial(Material defaultMat, int offsetRenderQueue)
        {
            var matName = defaultMat.name;
            if (CacheMaterial.TryGetValue(matName, out var material))
            {
                return material;
            }
            
            var newMat = new Material(defaultMat);
            // Only the _ZTest property is set here; ChangeRendering also sets TMP's ZTest property
            // on the copy.
            newMat.SetFloat(sZTest, (float)CompareFunction.Always);
            // Example: a source at render queue 3000 with offset 1000 yields a copy at 4000.
            newMat.renderQueue = defaultMat.renderQueue + offsetRenderQueue;
            newMat.name = matName;
            CacheMaterial.Add(matName, newMat);

            return newMat;
        }

        /// <summary>
        /// Ignores the notification raised when the material is already the cached copy, and
        /// ignores all TMP text. Any other new material becomes the original to copy, and the next
        /// LateUpdate reapplies it.
        /// </summary>
        private void OnGraphicMaterialDirty(GraphicInfo graphicInfo)
        {
            var material = graphicInfo.graphic.material;
            if (CacheMaterial.TryGetValue(material.name, out var newMat) &&
                material == newMat)
            {
                return;
            }

            if (graphicInfo.graphic is TMP_Text)
            {
                return;
            }
            
            graphicInfo.originalMaterial = material;
            mIsDirty = true;
        }

        void LateUpdate()
        {
            if (mIsDirty)
            {
                ChangeRendering();                
            }
        }

        /// <summary>
        /// Can run any number of times: each entry is compared with its cached copy and reassigned
        /// only when they differ.
        /// </summary>
        public void ChangeRendering()
        {
            foreach(var keyValue in mGraphicInfos)
            {
                var graphicInfo = keyValue.Value;
                if (graphicInfo == null) { continue; }

                // A destroyed Graphic is logged when a logger exists and skipped, but it stays in
                // the dictionary until Dispose.
                if (!graphicInfo.graphic)
                {
                    var log = D.I;
                    if (log == null)
                    {
                        continue;
                    }
                    log.ErrorFormat("graphic is null of {0}", transform.GetHierarchyPath());
                    continue;
                }

                if (graphicInfo.graphic is TMP_Text tmpText)
                {
                    var newMat = GetMaterial(graphicInfo.originalMaterial, offsetRenderQueue);
                    if (tmpText.fontMaterial != newMat)
                    {
                        newMat.SetFloat(TMPro.ShaderUtilities.ShaderTag_ZTestMode, (int)CompareFunction.Always);
                        tmpText.fontMaterial = newMat;
                    }
                }
                else
                {
                    var newMat = GetMaterial(graphicInfo.originalMaterial, offsetRenderQueue);
                    if (graphicInfo.graphic.material != newMat)
                    {
                        newMat.SetFloat(TMPro.ShaderUtilities.ShaderTag_ZTestMode, (int)CompareFunction.Always);
                        graphicInfo.graphic.material = newMat;
                    }
                }
            }

            if (mRendererMaterials.Count > 0)
            {
                foreach (var keyValue in mRendererMaterials)
                {
                    if (!keyValue.Key)
                    {
                        var log = D.I;
                        if (log == null)
                        {
                            continue;
                        }
                        log.ErrorFormat("renderer is null of {0}", transform.GetHierarchyPath());
                        continue;
                    }

                    var originalMats = keyValue.Value;
                    // Null slots stay null in the copy, and slots that already hold their cached
                    // copy are left as they are.
                    var newMats = originalMats != null ? (Material[])originalMats.Clone() : null;
                    if (originalMats != null && originalMats.Length > 0)
                    {
                        for (int i = 0; i < originalMats.Length; i++)
                        {
                            var defaultMat = originalMats[i];
                            if (!defaultMat)
                            {
                                continue;
                            }

                            var newMat = GetMaterial(defaultMat, offsetRenderQueue);
                            if (defaultMat != newMat)
                            {
                                newMat.SetFloat(TMPro.ShaderUtilities.ShaderTag_ZTestMode, (int)CompareFunction.Always);
                                // Writes into a copy of the stored array, so the originals stay
                                // for Dispose.
                                newMats[i] = newMat;
                            }
                        }
                    }
                    // The whole array is assigned, even when no slot changed.
                    keyValue.Key.materials = newMats;
                }
            }

            mIsDirty = false;
        }

        private void AddCallback()
        {
            foreach (var pair in mGraphicInfos)
            {
                var graphicInfo = pair.Value;
                if (graphicInfo == null) { continue; }
                // Each GraphicInfo registers its own method, so ResetCallback must unregister that
                // same instance's method.
                graphicInfo.graphic.RegisterDirtyMaterialCallback(graphicInfo.OnDirtyMaterialCallback);
            }
        }

        private void ResetCallback()
        {
            foreach (var pair in mGraphicInfos)
            {
                var graphicInfo = pair.Value;
                if (graphicInfo != null && graphicInfo.graphic)
                {
                    graphicInfo.graphic.UnregisterDirtyMaterialCallback(graphicInfo.OnDirtyMaterialCallback);
                }
            }
        }

        /// <summary>
        /// TMP text is restored through fontMaterial and other graphics through material, with
        /// destroyed ones skipped. The callbacks are then unregistered before the entries are
        /// cleared, so old GraphicInfo objects can no longer mark this component dirty.
        /// </summary>
        public void Dispose()
        {
            foreach(var keyValue in mGraphicInfos)
            {
                var graphicInfo = keyValue.Value;
                if (graphicInfo == null) { continue; }
                if (graphicInfo.graphic == null) { continue; }
                if (graphicInfo.graphic is TMP_Text tmpText)
                {
                    tmpText.fontMaterial = graphicInfo.originalMaterial;
                }
                else
                {
                    graphicInfo.graphic.material = graphicInfo.originalMaterial; 
                }
            }
            ResetCallback();
            mGraphicInfos.Clear();

            foreach (var keyValue in mRendererMaterials)
            {
                var renderer = keyValue.Key;
                if (!renderer) { continue; }
                // Puts the whole recorded array back, including slots that were never swapped.
                renderer.materials = keyValue.Value;
            }
            mRendererMaterials.Clear();
        }

        public static void ResetComponents(GameObject go)
        {
            // Searches this object and its parents, inactive ones included, and rebuilds the
            // nearest component found; if none is found, nothing happens.
            var changeMatDepth = go.GetComponentInParent<ChangeMaterialDepth>(true);
            if (changeMatDepth)
            {
                changeMatDepth.ResetComponents();
            }
        }
    }
}
