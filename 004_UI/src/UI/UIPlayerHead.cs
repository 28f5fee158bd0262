using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using Text = UnityEngine.UI.Text;

namespace UI
{
  
    public class UIPlayerHead : UIWidget
    {
        private UnityEngine.UI.Slider		       mSliderXp;
        private GARBEZO.UI.GARBEZOText		       mTextLevel;
        private UnityEngine.GameObject		       mBtnHead;
      
        public UIPlayerHead()
        {
            
        }
        
        public UIPlayerHead(GameObject  go)
        {
            GameObject = go;
        }
        
        private void OnAutoLoad()
        {
            mSliderXp = mGo.GetComponent<UnityEngine.UI.Slider>("Root/Level/SliderXp");
            mTextLevel = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Level/TextLevel");
            mBtnHead = mGo.FindByFullPath("Root");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnHead,OnBtnHeadTrigger, false);
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        
        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelUpdated, this);
            EventMgr.I.RegisterEvent<long>(TEventType.PlayerExpChanged, OnPlayerExpChanged, this);
        }
        
        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }
        
        protected override void OnShow()
        {
            ShowPlayerLevel();
            ShowPlayerExp();
        }

        private void OnBtnHeadTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowPlayerInfo( G.PlayerID, false );
        }
        // 升级
        private void OnPlayerLevelUpdated( int oldLevel, int level )
        { 
            ShowPlayerLevel();
        }
        //经验
        private void OnPlayerExpChanged( long exp )
        {
            ShowPlayerExp();
        }

        private void ShowPlayerLevel()
        {
            mTextLevel.text = G.Player.GetMeta<BasicMeta>().Level.ToString();
        }
        
        private void ShowPlayerExp()
        {
            mSliderXp.value = 1;
        }
        
    }
}
