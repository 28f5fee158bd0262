/*
 * Holds two prefab templates assigned in the inspector: a double-confirm prefab and a shared
 * blurred background. Each is exposed both as a read-only property and as a method that clones it
 * with Object.Instantiate, giving a new instance on every call.
 */
using GARBEZO.Settings;
using UnityEngine;

namespace GARBEZO
{
    [SerializedPath("Assets/Res/GlobalAsset/GlobalAssetReferences.asset")]
    public class GlobalAssetReferences : ScriptableObjectSingleton<GlobalAssetReferences>
    {
        // 二次确认模式预制体
        [SerializeField]
        private GameObject doubleConfirmTemplate;

        // 通用模糊背景预制体
        [SerializeField]
        private GameObject commonBlurBackground;

        /// <summary>
        /// 二次确认模式预制体
        /// </summary>
        public GameObject DoubleConfirmTemplate => doubleConfirmTemplate;

        /// <summary>
        /// 通用模糊背景预制体
        /// </summary>
        public GameObject CommonBlurBackground => commonBlurBackground;

        /// <summary>
        /// This is the folder part of the path in the SerializedPath attribute above; the two
        /// strings are separate, so moving the asset means editing both.
        /// </summary>
        public const string FOLDER_PATH = "Assets/Res/GlobalAsset";

        /// <summary>
        /// 实例化二次确认模式预制体
        /// </summary>
        public GameObject InstantiateDoubleConfirm()
        {
            return Object.Instantiate(doubleConfirmTemplate);
        }

        /// <summary>
        /// 实例化通用模糊背景预制体
        /// </summary>
        public GameObject InstantiateCommonBlurBackground()
        {
            return Object.Instantiate(commonBlurBackground);
        }
    }
}
