/*
 * Shows floating battle damage numbers in a window-layer overlay. OnLoad registers three template
 * objects in a HUD element pool and hands the pool to a UIBattleDamageHelper that does the popping
 * and animation. On show, it first drains damage queued in HUDEventMonitor, then pops this
 * window's own Data. Per-frame updates go to the helper, and hiding clears its elements.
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
    [Identifier(753456302)]
	[UIDescribe("Assets/Res/UI/Prefab/HUD/UIMapBattleDamage.prefab", "Window")]
    public class UIMapBattleDamage : UIBase< UIBattleDamageList>, IUpdate, IDamageHelperGet
    {
        protected GameObject mGoNormal;
        protected GameObject mGoBattleDPS;
        protected GameObject mGoBattleSpriteText;

        private void OnAutoLoad()
        {
            mGoNormal = this.GameObject.FindByFullPath("BattleNormal");
            mGoBattleDPS = this.GameObject.FindByFullPath("BattleDPS");
            mGoBattleSpriteText = this.GameObject.FindByFullPath("BattleSpriteText");
        }

        private UIBattleDamageHelper mBattleDamageHelper;
        public UIBattleDamageHelper Helper => mBattleDamageHelper;
        protected override void OnLoad()
        {
            OnAutoLoad();
            var elementPool = new HUDUIElementPoolManager(base.GameObject.transform);
            elementPool.Add<UIHUDBattleNormal>(mGoNormal);
            elementPool.Add<UIHUDBattleDPS>(mGoBattleDPS);
            elementPool.Add<UIHUDBattleSpriteText>(mGoBattleSpriteText);
            // The templates are shrunk to zero scale so they never appear themselves; the pool
            // builds the visible elements from them.
            mGoNormal.transform.localScale = Vector3.zero;
            mGoBattleDPS.transform.localScale = Vector3.zero;
            mGoBattleSpriteText.transform.localScale = Vector3.zero;
            mBattleDamageHelper = new UIBattleDamageHelper(elementPool, true);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Damage that arrived before this window was shown is played now and then removed from
            // the shared queue, so it is shown only once.
            if (Singleton<HUDEventMonitor>.Instance.UIBattleDamageDatas.Count>0)
            {
                foreach (var handleBattleData in Singleton<HUDEventMonitor>.Instance.UIBattleDamageDatas)
                {
                    mBattleDamageHelper.PopDamage(handleBattleData);
                }
                Singleton<HUDEventMonitor>.Instance.UIBattleDamageDatas.Clear();
            }
            
            mBattleDamageHelper.PopDamage(Data);
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
            // Clearing on hide leaves no elements from a previous showing for the next show.
            mBattleDamageHelper.Clear();
        }

        void IUpdate.Update(float deltaTime)
        {
            // Animation timing comes only from this per-frame call.
            mBattleDamageHelper.Update(deltaTime);
        }
    }
}
