/*
 * Extension helpers for scene objects: adding physics components with given hide flags, reusing
 * child objects under a parent, cloning prefabs as children, collecting components through a
 * hierarchy, and drawing a grid with a LineRenderer. CreateAndRefreshChildren relies on AddChild
 * to clone extra children. The collider helpers check for a Rigidbody that AddRigidbody may have
 * added, so the order of those calls decides whether a collider is created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyBuildSystem.Features.Scripts.Extensions
{
    public static class GameObjectExtension
    {
        /// <summary>
        /// Returns an existing Rigidbody untouched, so the gravity, kinematic, depenetration and
        /// hide-flag arguments apply only to a newly added body. A null target returns null.
        /// </summary>
        public static Rigidbody AddRigidbody(this GameObject target, bool useGravity, bool isKinematic,
            float maxDepenetrationVelocity = 15f, HideFlags flag = HideFlags.HideAndDontSave)
        {
            if (target == null)
            {
                return null;
            }

            var rigidBody = target.GetComponent<Rigidbody>();
            if (rigidBody == null)
            {
                rigidBody = target.AddComponent<Rigidbody>();
                rigidBody.maxDepenetrationVelocity = maxDepenetrationVelocity;
                rigidBody.useGravity = useGravity;
                rigidBody.isKinematic = isKinematic;
                rigidBody.hideFlags = flag;
            }

            return rigidBody;
        }

        public static void AddSphereCollider(this GameObject target, float radius, bool isTrigger = true,
            HideFlags flag = HideFlags.HideAndDontSave)
        {
            if (target == null)
            {
                return;
            }

            // Nothing is added when the object already has a Rigidbody, so calling AddRigidbody
            // first means no sphere collider is created.
            if (target.GetComponent<Rigidbody>() != null)
            {
                return;
            }
            
            var sphere = target.AddComponent<SphereCollider>();
            sphere.radius = radius;
            sphere.isTrigger = isTrigger;
            sphere.hideFlags = flag;
        }

        public static void AddBoxCollider(this GameObject target, Vector3 size, Vector3 center, bool isTrigger = true,
            HideFlags flag = HideFlags.HideAndDontSave)
        {
            if (target == null)
            {
                return;
            }

            // Same Rigidbody check as AddSphereCollider: when a body is present, the box collider
            // is skipped.
            if (target.GetComponent<Rigidbody>() != null)
            {
                return;
            }
            var sphere = target.AddComponent<BoxCollider>();
            sphere.size = size;
            sphere.center = center;
            sphere.isTrigger = isTrigger;
            sphere.hideFlags = flag;
        }

        /// <summary>
        /// Shows exactly childCount children under root, reusing existing ones and cloning more as
        /// needed, then calls refreshChild for each shown child by index. Children are hidden,
        /// never destroyed. For example, with 3 children and childCount 5, all 3 are activated, two
        /// clones of child 0 are added and refreshChild runs for indices 0 to 4. With childCount 2,
        /// child 2 is hidden and refreshChild runs for 0 and 1.
        /// </summary>
        public static void CreateAndRefreshChildren(this Transform root, int childCount,
            Action<int, Transform> refreshChild = null, UnityEngine.Object childTemplate = null)
        {
            if (root == null)
            {
                return;
            }

            var needDeleteCount = root.childCount;
            if (childCount <= needDeleteCount)
            {
                for (var i = 0; i < needDeleteCount; i++)
                {
                    var child = root.GetChild(i).gameObject;
                    child.SetActive(i < childCount);
                }
                
            }
            else if (childCount > needDeleteCount)
            {
                for (var i = 0; i < needDeleteCount; i++)
                {
                    var child = root.GetChild(i).gameObject;
                    child.SetActive(true);
                }

                // Without a template, the first existing child is cloned.
                if (childTemplate == null && needDeleteCount > 0)
                {
                    childTemplate = root.GetChild(0).gameObject;
                }

                if (childTemplate != null)
                {
                    var template = childTemplate as GameObject;
                    if (template != null && template.transform.parent == root)
                    {
                        template.SetActive(true);
                    }

                    var parent = root.gameObject;
                    for (var i = needDeleteCount; i < childCount; i++)
                    {
                        var child = parent.AddChild(childTemplate);
                        child.SetActive(true);
                    }
                }
                else
                {
                    // There is no template and no child to copy, so nothing can be created.
                    // childCount drops to the existing count, which is zero here, and refreshChild
                    // is never called.
                    childCount = needDeleteCount;
                }
            }

            if (refreshChild != null)
            {
                for (var i = 0; i < childCount; i++)
                {
                    refreshChild(i, root.GetChild(i));
                }
            }
        }

        /// <summary>
        /// Clones prefab under parent and returns its GameObject. It returns null when Instantiate
        /// throws, or when the clone is neither a GameObject nor a Component, because the failing
        /// cast is inside the try. The clone keeps the prefab's local scale (one for a Component
        /// prefab), takes the parent's layer, sits at the parent's origin and has identity world
        /// rotation.
        /// </summary>
        public static GameObject AddChild(this GameObject parent, UnityEngine.Object prefab)
        {
            GameObject valueObj;
            try
            {
                var clone = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity,
                    parent.transform);
                valueObj = clone is Component component ? component.gameObject : (GameObject)clone;
            }
            catch (Exception e)
            {
                return null;
            }

            if (valueObj != null && parent != null)
            {
                var valueTransform = valueObj.transform;
                if (prefab is GameObject gameObject)
                {
                    valueTransform.localScale = gameObject.transform.localScale;
                }
                else
                {
                    valueTransform.localScale = Vector3.one;
                }

                valueObj.layer = parent.layer;
                valueTransform.localPosition = Vector3.zero;
            }

            return valueObj;
        }

        /// <summary>
        /// Walks the hierarchy below root depth-first, adding each child's components of type T
        /// that pass check before descending into that child, so the list follows hierarchy order.
        /// Components on root itself are not included, and the list is appended to, not cleared.
        /// </summary>
        public static void ForeachFindComponentSort<T>(List<T> list, Transform root, Func<T, bool> check)
        {
            if (root.childCount > 0)
            {
                for (int i = 0; i < root.childCount; i++)
                {
                    var child = root.GetChild(i);
                    if (child != null)
                    {
                        var cars = child.GetComponents<T>();
                        foreach (var t in cars)
                        {
                            if (t != null)
                            {
                                if (check(t))
                                {
                                    list.Add(t);
                                }
                            }
                        }

                        ForeachFindComponentSort(list, child, check);
                    }
                }
            }
        }


        /// <summary>
        /// Draws a size.x by size.y grid of perSize cells in the x-z plane, starting at the origin,
        /// as one continuous polyline. The lines along z are walked first, then the lines along x,
        /// each in alternating directions, so every line starts where the previous one ended.
        /// </summary>
        public static void DrawLineRenderer(this LineRenderer lineRenderer, Vector2Int size, Vector2 perSize)
        {
            float x = perSize.x;
            float y = perSize.y;
            int width_gridNum = size.x;
            int height_gridNum = size.y;
            float width = width_gridNum * x;
            float height = height_gridNum * y;
            List<Vector3> m_Vector3 = new List<Vector3>();

            // Lines along z at x = 0, perSize.x, and so on up to width. Odd lines are walked
            // backwards so the path snakes.
            for (int i = 0; i < width_gridNum + 1; i++)
            {
                Vector3 a = new Vector3(x * i, 0, 0);
                Vector3 b = new Vector3(x * i, 0, height);
                if (i % 2 == 0)
                {
                    m_Vector3.Add(a);
                    m_Vector3.Add(b);
                }
                else
                {
                    m_Vector3.Add(b);
                    m_Vector3.Add(a);
                }
            }

            for (int i = 0; i < height_gridNum + 1; i++)
            {
                Vector3 a = new Vector3(width, 0, y * i);
                Vector3 b = new Vector3(0, 0, y * i);
                if (i % 2 == 0)
                {
                    // On the first line along x, skips the start point if the previous pass
                    // already ended there. Example: size (1,1) and perSize (1,1) give
                    // (0,0,0),(0,0,1),(1,0,1),(1,0,0) from the first loop. (1,0,0) is not
                    // repeated, and (0,0,0),(0,0,1),(1,0,1) follow, for 7 positions in all.
                    if (i != 0 || a != m_Vector3[^1])
                    {
                        m_Vector3.Add(a);
                    }

                    m_Vector3.Add(b);
                }
                else
                {
                    if (i != 0 || b != m_Vector3[^1])
                    {
                        m_Vector3.Add(b);
                    }

                    m_Vector3.Add(a);
                }
            }


            lineRenderer.positionCount = m_Vector3.Count;
            lineRenderer.SetPositions(m_Vector3.ToArray());
        }
    }

}
