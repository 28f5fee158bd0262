/*
 * MonoBehaviour on a unit's view object that links it to a unit ID and scene ID and exposes named
 * child nodes for selection, effects, head UI and name UI. Each node can be assigned in the
 * inspector; if it is not, it is found by path under this transform on first access and cached.
 * The effect, head and name getters fall back to this object when the child is missing, while
 * SelectRoot can return null. Radius reads the SphereCollider on the select node.
 */
using UnityEngine;
using Logic;

namespace Map
{
    /// <summary>
    /// 单位视图绑定数据。
    /// </summary>
    public class UnitBindData : MonoBehaviour
    {
        private const string SELECT_ROOT_NAME = "SelectPoint";
        private const string EFFECT_ROOT_NAME = "EffectRoot";
        /// <summary>
        /// Paths containing a slash are resolved as nested children by Transform.Find.
        /// </summary>
        public const string HEAD_ROOT_NAME = "uiMountPoint/Head";
        public const string NAME_ROOT_NAME = "uiMountPoint/Name";

        [SerializeField] private Transform mSelectRoot;
        [SerializeField] private GameObject mEffectRoot;
        [SerializeField] private Transform mHeadRoot;
        [SerializeField] private Transform mNameRoot;

        /// <summary>
        /// 关联的单位ID。
        /// 由程序设置。
        /// </summary>
        public long BindUnitID { get; private set; }

        /// <summary>
        /// 是否可以选择。
        /// </summary>
        public bool CanSelect { get; set; } = true;

        /// <summary>
        /// 是否显示选择HUD。
        /// </summary>
        public bool ShowSelectHUD { get; set; }

        /// <summary>
        /// 获取单位所在位置。
        /// </summary>
        public Vector3 Position => transform.position;

        /// <summary>
        /// 获取单位所在场景。
        /// </summary>
        public Scene BelongScene => G.GetScene(BelongSceneID, false);

        /// <summary>
        /// 单位所在场景ID。
        /// 程序设置和使用。
        /// </summary>
        public long BelongSceneID { get; set; }

        /// <summary>
        /// 选择的根节点。
        /// </summary>
        public Transform SelectRoot
        {
            get
            {
                // A failed search leaves the field null, so every access repeats Find until the
                // child exists.
                if (mSelectRoot == null)
                {
                    mSelectRoot = transform.Find(SELECT_ROOT_NAME);
                }
                return mSelectRoot;
            }
        }

        /// <summary>
        /// 获取特效根节点。
        /// </summary>
        public GameObject EffectRoot
        {
            get
            {
                if (mEffectRoot == null)
                {
                    mEffectRoot = transform.Find(EFFECT_ROOT_NAME)?.gameObject;
                }
                // The fallback is not cached, so the search runs again on the next access.
                return mEffectRoot != null ? mEffectRoot : gameObject;
            }
        }

        /// <summary>
        /// 获取头部根节点。
        /// </summary>
        public Transform HeadRoot
        {
            get
            {
                if (mHeadRoot == null)
                {
                    mHeadRoot = transform.Find(HEAD_ROOT_NAME);
                }
                return mHeadRoot != null ? mHeadRoot : transform;
            }
        }

        public Transform NameRoot
        {
            get
            {
                if (mNameRoot == null)
                {
                    mNameRoot = transform.Find(NAME_ROOT_NAME);
                }
                return mNameRoot != null ? mNameRoot : transform;
            }
        }

        /// <summary>
        /// 0 when there is no select node or it has no SphereCollider; the collider's local radius
        /// is returned, without the transform's scale.
        /// </summary>
        public float Radius
        {
            get
            {
                if (SelectRoot != null)
                {
                    var col = SelectRoot.GetComponent<SphereCollider>();
                    if (col != null)
                    {
                        return col.radius;
                    }
                }
                return 0;
            }
        }

        private void OnEnable()
        {

        }

        private void OnDisable()
        {

        }


        /// <summary>
        /// 获取或创建视图绑定组件。
        /// </summary>
        /// <param name="go">视图游戏对象。</param>
        /// <param name="unitID">关联的单位ID。</param>
        /// <returns>视图绑定组件。</returns>
        public static UnitBindData GetOrCreate(GameObject go, long unitID)
        {
            // Reuses an existing component, so calling again on the same object rebinds it to the
            // new unit ID.
            var data = go.GetComponent<UnitBindData>();
            if (data == null)
            {
                data = go.AddComponent<UnitBindData>();
            }

            data.BindUnitID = unitID;

            return data;
        }
    }

}
