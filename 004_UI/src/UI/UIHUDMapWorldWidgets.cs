/*
 * Shows a world-space widget panel. On load its canvas renders in world space with the main camera
 * at sorting order 10. On show, each GameObject listed in Data.objs moves under the Templates
 * node, gets its transform reset, is marked to follow the world position, gains
 * ChangeMaterialDepth and is set to the Default layer. Data.ShowEvent is invoked last, even when
 * objs is null.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;
using GameCommon;
using Logic;
using GARBEZO.UI;
using GARBEZO;

namespace UI
{
    [IdentifierAttribute(-937680165)]
    [UIDescribe("Assets/Res/UI/Prefab/HUD/UIHUDMapWorldWidgets.prefab")]
    public class UIHUDMapWorldWidgets : UIBase<MapWorldWidgetsUIData>
    {
        protected GameObject mGoTemplates = null;
        #region [Auto Load Function]

        private void OnAutoLoad()
        {
            mGoTemplates = GameObject.FindByFullPath("Templates");
        }

        #endregion
        #region [UI Prefab Event]

        protected override void OnLoad()
        {
            OnAutoLoad();
            Canvas.renderMode = RenderMode.WorldSpace;
            Canvas.worldCamera = G.MainCamera;
            Canvas.sortingOrder = 10;
            RectTransform.localScale = Vector3.one;
		}

        protected override void OnShown()
        {
            base.OnShown();

            var list = Data.objs;
            if (list != null)
            {
                foreach (var child in list)
                {
                    FollowUnitPosition.Get(child).followWorld = true;
                    Transform trans = child.transform;
                    trans.SetParent(mGoTemplates.transform);
                    trans.localPosition = Vector3.zero;
                    trans.localScale = Vector3.one;
                    trans.rotation = Quaternion.identity;
                    child.GetOrAddComponent<ChangeMaterialDepth>();
                    UIHelper.SetLayerRecursively(child, Global.UnityLayers.Default);
                }
            }
            // Invoked after every child has moved, so the handler sees the final hierarchy.
            Data.ShowEvent?.Invoke();
        }

        #endregion
    }
}
