/*
 * Works on two levels of this object's hierarchy, using Unity's Transform rather than
 * Extend.Transform: Generate hands each direct child to AddPrefabsByName, and Delete destroys
 * every grandchild at once while keeping the direct children.
 */
using UnityEngine;

namespace Tools
{
    public class BatchGenerateTools : MonoBehaviour
    {
        public Object Prefab;

        public void Generate()
        {
            int count = transform.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform trans = transform.GetChild(i);
                AddPrefabsByName(trans);
            }
        }

        private void AddPrefabsByName(Transform parent)
        {
        }

        public void Delete()
        {
            int count = transform.childCount;
            for (int i = 0; i < count; i++)
            {
                Transform trans = transform.GetChild(i);
                // Counts down because DestroyImmediate removes the child at once, shifting the
                // later indices.
                for (int j = trans.childCount - 1; j >= 0; j--)
                {
                    DestroyImmediate(trans.GetChild(j).gameObject);
                }
            }
        }

        public void NameToType()
        {
        }
    }
}
