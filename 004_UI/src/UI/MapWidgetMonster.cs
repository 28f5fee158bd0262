/*
 * Shows a monster's name, level, owner tip and HP bar above its name bind point. Loading
 * subscribes once to numeric updates, fills the element and binds the follow transform, and
 * unloading drops the subscription. Each frame, Update keeps the name visible. When the owner unit
 * has a WonderComp, the widget and HP slider show only while that wonder is in battle.
 */
using Spine.Unity;
using Logic;
using Map;
using GameEvent;
using UnityEngine;
using UnityEngine.UI;
using alteria;
using GameCommon;
using GARBEZO;

namespace UI
{
    public class MapWidgetMonster : MapWidgetBase<Unit, UIHUDMonsterInfo>
    {
        /// <summary>
        /// Guards against a double subscription; RegisterListener and UnRegisterListener flip it,
        /// so loads and unloads pair up.
        /// </summary>
        private bool mRegisterInited;
        
        public MapWidgetMonster(HUDMapManager manager) : base(manager)
        {
           
        }
        
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if (Data == null || Data.IsDestroyed)
                return;

            Element.SetNameRootVisible(true);
            Element.Update(deltaTime);
            // The owner is looked up by OwnerID in the monster's own scene. No owner or no
            // WonderComp means the widget is visible with the slider hidden.
            var wonderComp = Data?.BelongScene.GetSystem<UnitSystem>()?.GetUnit(Data.OwnerID)?.GetComponent<WonderComp>();
            if (wonderComp != null)
            {
                Element.Active = wonderComp.WonderStatus == WonderState.Battle;
                Element.SetSliderVisible(wonderComp.WonderStatus == WonderState.Battle);   
            }
            else
            {
                Element.Active = true;
                Element.SetSliderVisible(false);
            }   
        }
        
        protected override void OnLoadUnit()
        {
            RegisterListener();
            PerSecondUpdate();
            Name = $"Monster_{Data.ID}";
            RefreshUI();
            if (mFollowUnitObj == null)
            {
                var bindPoint = Data.GetComponent<Map.DisplayComp>()?.BindPointData;
                if (bindPoint != null)
                {
                    mFollowUnitObj = bindPoint.NameRoot;
                }
            }
        }
        
        protected override void OnUnLoadUnit()
        {
            UnRegisterListener();
        }

        private void RefreshUI()
        {
            // Expects the unit config to be a monster config; the cast is unchecked.
            var cfg = (GameCommon.Cfg.CUnitConfigMonsterCfg)Data.UnitConfig;
            Element.RefreshHPUnit(Data.GetComponent<NumericComp>());
            Element.SetName(Data.Name);
            Element.SetLevel(cfg.Level);

            var monster = Data.GetComponent<MonsterComp>();
            // Units without a MonsterComp pass 0 as the owner player id.
            Element.SetTips(monster != null ? monster.MonsterUnitInfo.ownerPlayerId : 0 );
        }

        private void OnAttributeValueChange(global::Map.NumericChange change)
        {
            if (Data == null)
                return;

            // Only HP changes of this unit move the bar; a change for another UnitID, or for any
            // other numeric type, is ignored.
            if (Data.ID != change.UnitID || change.NumericType != (int)GameCommon.Numeric.NumericType.HP)
                return;
            
            Element.Move(change.New);
        }

        #region 事件

        private void RegisterListener()
        {
            if (mRegisterInited) return;
            mRegisterInited = true;
            EventMgr.I.RegisterEvent<NumericChange>(TEventType.NumericUpdate, OnAttributeValueChange, this); 
        }

        private void UnRegisterListener()
        {
            if (!mRegisterInited) return;
            mRegisterInited = false;
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion
    }
}
