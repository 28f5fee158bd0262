/*
 * Shows the player's stall with a Stall HUD widget and places the chosen furniture model on it.
 * The model is found through a chain of lookups: the player's gift meta gives a furniture item ID
 * for the stall, the item config's first UseParameter gives a furniture decorate config ID, and
 * that config's DKPrefabs gives a display key. The key is loaded as a pooled GameObject
 * asynchronously and parented under the stall's "FurniturePoint" child. The model goes back to the
 * pool when the unit leaves the scene.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using UI;
using UnityEngine;
using Services.Pool.UObjectPool;

namespace Render.Scene
{
    /// <summary>
    /// 摊位表现
    /// </summary>
    public class StallComp : UnitComp
    {
        public override void OnEnterScene()
        {
            base.OnEnterScene();
            CheckFurnitureModel();
            
            UIHUDMapWidgets.ShowUnit<StallComp>(Master.ID, HudTypes.Stall, this);
        }

        private void ReleaseFurnitureModel()
        {
            if (mFurnitureModel != null)
            {
                // Pooled objects are released instead of destroyed, and the field is cleared so a
                // second release cannot happen.
                GameObjectPool.Instance.Release(mFurnitureModel);
                mFurnitureModel = null;
            }
        }

        private void CheckFurnitureModel()
        {
            // Loading is skipped only when the display key is unchanged and a model already
            // exists. Any other case first releases the current model.
            if (CurFurnitureDkGet() == mDk && mFurnitureModel != null)
            {
                return;
            }

            ReleaseFurnitureModel();

            var stallGameObject = GetComponent<DisplayComp>().GameObject;
            // Without a stall GameObject or its FurniturePoint child there is nowhere to place the
            // model, so no model is loaded.
            if (stallGameObject == null)
            {
                return;
            }

            var furnitureParent = GARBEZO.Common.FindObjInChild(stallGameObject, "FurniturePoint");
            if (furnitureParent == null)
            {
                return;
            }

            // The key is stored before the async load starts, because CreateFurnitureAsync reads
            // mDk rather than taking it as a parameter.
            mDk = CurFurnitureDkGet();
            if (string.IsNullOrEmpty(mDk))
            {
                // An empty key means no furniture is configured; the stall is left bare because
                // the old model was already released.
                return;
            }

            // The master's cancellation token lets the pool load be cancelled along with the unit.
            CreateFurnitureAsync(furnitureParent.transform, Master.GetCancellationToken())
                .Forget();
        }

        private async UniTaskVoid CreateFurnitureAsync(Transform parent, CancellationToken cancellationToken)
        {
            var go =
                await GameObjectPool.Instance.GetWithDisplayKeyAsync(mDk, cancellationToken: cancellationToken);
            mFurnitureModel = go;
            mFurnitureModel.SetActive(true); //pooled对象没有设置active，需要手动设置
            var goTrans = mFurnitureModel.transform;
            // Parenting without keeping world position, followed by a reset of the local
            // transform, puts the model exactly on FurniturePoint with no offset, rotation or
            // scale of its own.
            goTrans.SetParent(parent, false);
            goTrans.localPosition = Vector3.zero;
            goTrans.localRotation = Quaternion.identity;
            goTrans.localScale = Vector3.one;
        }

        private int FurnitureItemID
        {
            get
            {
                var giftMeta = G.Player.GetMeta<GiftMeta>();
                return giftMeta.GetFurnitureId(giftMeta.StallId);
            }
        }

        private int FurnitureCfgID
        {
            get
            {
                var itemID = FurnitureItemID;
                // An item ID of zero or below means no furniture is set, and 0 is passed on as the
                // config ID.
                if (itemID <= 0)
                {
                    return 0;
                }

                var itemCfg = CItem.I(itemID);
                // A missing item config or an empty UseParameter list also gives 0.
                if (itemCfg == null || itemCfg.UseParameter.Count < 1)
                {
                    return 0;
                }

                return itemCfg.UseParameter[0];
            }
        }

        private string CurFurnitureDkGet()
        {
            // When no decorate config is found for the ID, the result is an empty string, which
            // CheckFurnitureModel treats as "no furniture".
            var furnitureCfg = CFurnitureDecorate.I(FurnitureCfgID);
            if (furnitureCfg != null)
            {
                return furnitureCfg.DKPrefabs;
            }

            return string.Empty;
        }

        public override void OnExitScene()
        {
            base.OnExitScene();
            // The model is released after the base exit runs, and the stall HUD is hidden last.
            ReleaseFurnitureModel();

            UIHUDMapWidgets.HideUnit(Master.ID);
        }

        /// <summary>
        /// Display key of the model that was last requested, which CheckFurnitureModel compares
        /// against to avoid reloading.
        /// </summary>
        private string mDk;
        private GameObject mFurnitureModel;
    }
}
