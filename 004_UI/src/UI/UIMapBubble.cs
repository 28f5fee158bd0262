/*
 * Shows a map bubble over a point and, when pressed, either runs a stored callback or navigates to
 * that point. One Show overload takes an absolute UI position and a scene handle; the other
 * projects the world position through the main camera into the parent rectangle and stores a
 * callback. On press the stored callback wins; otherwise the scene mode picks world or expedition
 * navigation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO;

namespace UI
{
    [UINodeDescribe(typeof(UIMapBubble), "Assets/Res/UI/Prefab/Common/UIWorldMapBubble.prefab")]
    public class UIMapBubble : UIWidget
    {
        private GameObject mBtnRoot;
        private Vector3 mWorldPosition;
        private Map.MapSceneHandle mSceneHandle;
        private System.Action mClickHandle;

        public UIMapBubble() { }
        public UIMapBubble(GameObject go)
        {
            GameObject = go;
        }

        void OnAutoLoad()
        {
            mBtnRoot = GARBEZO.GameObjectExtensions.FindByFullPath(mGo, "Touch/Root");
            // The handler is bound to PointerDown, so it fires as soon as the pointer is pressed,
            // not on release.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mBtnRoot, OnBtnRootTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        #region event on Click

        public event System.Action OnClick;

        #endregion

        /// <summary>
        /// 显示二维建筑icon的气泡框（Common/Bubble2D.prefab）
        /// 需要保证UI坐标（uiPosition）和世界坐标（worldPosition）是同一个点
        /// </summary>
        public void Show(Vector3 uiPosition, Vector3 worldPosition, Map.MapSceneHandle sceneHandle)
        {
            Show();
            Transform transform = mGo.transform;
            //由于uiPosition是绝对的坐标，需要转换成相对的坐标
            Vector3 localPos = transform.parent.InverseTransformPoint(uiPosition);
            transform.localPosition = localPos;
            mWorldPosition = worldPosition;
            mSceneHandle = sceneHandle;
        }

        /// <summary>
        /// 显示三维建筑icon的气泡框（WorldMap/3D/Building3DBubble.prefab）
        /// </summary>
        public void Show(Vector3 worldPosition, Camera uiCamera, System.Action clickHandle)
        {
            Show();
            Transform transform = mGo.transform;

            //将世界坐标转成canvas中的坐标
            RectTransform parentRect = transform.parent as RectTransform;
            Vector3 screenPoint = Logic.G.MainCamera.WorldToScreenPoint(worldPosition);
            //屏幕坐标系转成canvas local坐标系，这样才能用anchoredPosition
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRect, screenPoint, uiCamera, out var position);
            // The helper returns a Vector2, so assigning it to localPosition sets z to 0.
            transform.localPosition = position;

            mWorldPosition = worldPosition;
            mClickHandle = clickHandle;
        }
        void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            // The field is cleared before the call, so each callback runs at most once; a second
            // press with no new Show falls through to scene navigation.
            var clickHandle = mClickHandle;
            if (clickHandle != null)
            {
                mClickHandle = null;
                clickHandle();
            }
            else
            {
                var scene = mSceneHandle.Scene;
                if (scene == null)
                {
                    D.I?.Error("scene is invalid");
                    // This early return skips Hide and OnClick, so the bubble stays visible.
                    return;
                }
                //聚落
                if (scene.SceneMode == alteria.SceneMode.Map)
                {
                    UIHelper.GoToWorldByPosition(mWorldPosition);
                }
                else if (scene.SceneMode == alteria.SceneMode.Expd)
                {
                    // Unlike world navigation, expedition navigation also passes the scene ID.
                    UIHelper.GoToExpdMapByPosition(scene.ID, mWorldPosition);
                }
            }
            // Hide runs before OnClick is raised, so subscribers see the bubble already hidden.
            Hide();

            OnClick?.Invoke();
        }
    }
}
