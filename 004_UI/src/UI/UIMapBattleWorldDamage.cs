/*
 * Shows floating battle damage numbers in the 3D world rather than in a screen overlay. Like the
 * window version, it pools three templates and lets a UIBattleDamageHelper pop and animate the
 * numbers, draining HUDEventMonitor's world queue before popping its own Data. The differences are
 * set up here. Its canvas is switched to world space with the main camera on each show. The
 * templates get ChangeMaterialDepth, the whole object moves to the Default layer, and visibility
 * mode is Unlimited.
 */
using GameCommon;
using GameEvent;
using Logic;
using TGS;
using GARBEZO;
using GARBEZO.UI;
using ProtoBuf;
using alteria;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Cfg = GameCommon.Cfg;

namespace UI
{
    [Identifier(-2081504318)]
	[UIDescribe("Assets/Res/UI/Prefab/HUD/UIMapBattleWorldDamage.prefab", "Scene")]
    public class UIMapBattleWorldDamage : UIBase< UIBattleDamageList>, IUpdate, IDamageHelperGet
    {
        protected GameObject mGoBattleNormal;
        protected GameObject mGoBattleDPS;
        protected GameObject mGoBattleSpriteText;

        private void OnAutoLoad()
        {
            mGoBattleNormal = this.GameObject.FindByFullPath("BattleNormal");
            mGoBattleDPS = this.GameObject.FindByFullPath("BattleDPS");
            mGoBattleSpriteText = this.GameObject.FindByFullPath("BattleSpriteText");
        }

        /// <summary>
        /// Unlimited visibility mode, in place of the base class default.
        /// </summary>
        protected override UIVisibilityMode VisibilityMode => UIVisibilityMode.Unlimited;

        private UIBattleDamageHelper mBattleDamageHelper;
        public UIBattleDamageHelper Helper => mBattleDamageHelper;
        protected override void OnLoad()
        {
            OnAutoLoad();
            var elementPool = new HUDUIElementPoolManager(base.GameObject.transform);
            elementPool.Add<UIHUDBattleNormal>(mGoBattleNormal);
            elementPool.Add<UIHUDBattleDPS>(mGoBattleDPS);
            elementPool.Add<UIHUDBattleSpriteText>(mGoBattleSpriteText);
            // Zero scale keeps the pooled templates themselves invisible.
            mGoBattleNormal.transform.localScale = Vector3.zero;
            mGoBattleDPS.transform.localScale = Vector3.zero;
            mGoBattleSpriteText.transform.localScale = Vector3.zero;
            mBattleDamageHelper = new UIBattleDamageHelper(elementPool, false);
            // Each template gets ChangeMaterialDepth before any copies are made from the pool.
            mGoBattleNormal.AddComponent<ChangeMaterialDepth>();
            mGoBattleDPS.AddComponent<ChangeMaterialDepth>();
            mGoBattleSpriteText.AddComponent<ChangeMaterialDepth>();
            // The Default layer is set recursively, so the object and every child render on it.
            UIHelper.SetLayerRecursively(GameObject, Global.UnityLayers.Default);
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            // The canvas is reset on every show: world-space render mode, the main camera, sorting
            // order 10, and unit scale on the root.
            var canvas = base.GameObject.GetComponent<Canvas>();
            canvas.renderMode =RenderMode.WorldSpace;
            canvas.worldCamera = G.MainCamera;
            canvas.sortingOrder = 10;
            RectTransform.localScale = Vector3.one;
            // Queued world damage is played once and then removed from the monitor's list.
            if (Singleton<HUDEventMonitor>.Instance.WorldBattleDamageDatas.Count>0)
            {
                foreach (var handleBattleData in Singleton<HUDEventMonitor>.Instance.WorldBattleDamageDatas)
                {
                    mBattleDamageHelper.PopDamage(handleBattleData);
                }
                Singleton<HUDEventMonitor>.Instance.WorldBattleDamageDatas.Clear();
            }
            mBattleDamageHelper.PopDamage(Data);
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
            // Clearing on hide leaves no numbers from a previous showing in the world.
            mBattleDamageHelper.Clear();
        }

        void IUpdate.Update(float deltaTime)
        {
            mBattleDamageHelper.Update(deltaTime);
        }
    }
}
