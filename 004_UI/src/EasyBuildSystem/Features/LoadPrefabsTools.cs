/*
 * A MonoBehaviour that only stores a category string set on the component.
 */
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class LoadPrefabsTools : MonoBehaviour
    {
        public string category;
    }
}
