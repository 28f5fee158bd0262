/*
 * Extension methods that recolour or swap the materials of a set of renderers, and put saved
 * materials back from a per-renderer map.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EasyBuildSystem.Features.Scripts.Extensions
{
    public static class MaterialExtension
    {
        public static void ChangeAllMaterialsColorInChildren(this GameObject go, Color color,float lerpTime = 0f)
        {
            // 获取模型下的所有渲染器组件
            var renderers = go.GetComponentsInChildren<Renderer>();

            foreach (Renderer renderer in renderers)
            {
                if (renderer != null)
                {
                    foreach (Material mat in renderer.materials)
                    {
                        // With lerpTime 0 the colour is set at once. Otherwise it moves toward the
                        // target by lerpTime * Time.deltaTime per call: lerpTime 5 at 0.02 s per
                        // frame gives t = 0.1, so each call closes 10% of the remaining gap.
                        mat.SetColor("_BaseColor", lerpTime == 0 ? color : Color.Lerp(mat.GetColor("_BaseColor"), color , lerpTime * Time.deltaTime));
                    }
                }
            }
        }

        public static void ChangeAllMaterialsInChildren(this GameObject go, Renderer[] renderers, Material material)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i] != null)
                {
                    // The new array keeps the renderer's slot count, so every slot gets the same
                    // material.
                    var materials = new Material[renderers[i].sharedMaterials.Length];

                    for (int j = 0; j < renderers[i].sharedMaterials.Length; j++)
                    {
                        materials[j] = material;
                    }

                    renderers[i].sharedMaterials = materials;
                }
            }
        }

        public static void ChangeAllMaterialsInChildren(this GameObject go, Renderer[] renderers, Dictionary<Renderer,Material[]> materials)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                var partMaterials = renderers[i].sharedMaterials;

                for (int j = 0; j < partMaterials.Length; j++)
                {
                    // Each renderer must be a key in materials, with at least as many entries as
                    // it has slots, or the lookup throws.
                    partMaterials[j] = materials[renderers[i]][j];
                }

                renderers[i].materials = partMaterials;
            }
        }
    }
}
