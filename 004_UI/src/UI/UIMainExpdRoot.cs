/*
 * Runs the expedition map's HUD. OnLoad binds the buttons by path and creates a single map-bubble
 * widget. The ShowExpdGotoBubble and HideExpdGotoBubble events then drive that bubble, each show
 * passing a world position and a click callback. The buttons open expedition windows, request
 * closing the map, or step the camera's level of detail. The level-of-detail buttons act only
 * while the current camera is the expedition map camera.
 */
using GameEvent;
using Render.Scene;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using GameCommon;
using Logic;
using EventTriggerType = GARBEZO.EventTriggerType;
namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/MapExpedition/ExpdMain.prefab")]
    public class UIMainExpdRoot : UIPart<UIMainExpdRootData>
    {
        protected GameObject mGoUIWorldMapBubble;
        protected GameObject mBtnReturnBtn;
        /// <summary>
        /// 积分
        /// </summary>
        protected GameObject mBtnScore;
        protected GameObject mBtnLog;
        protected GameObject mBtnGridManagement;
        protected GameObject mBtnTech;
        protected GameObject mBtnEnchantment;
        protected GameObject mBtnEchoMonsterSearch;
        protected GameObject mBtnBtnLowLod;
        protected GameObject mBtnBtnHighLod;

        /// <summary>
        /// Created in OnLoad; both bubble event handlers depend on it having been assigned.
        /// </summary>
        UIMapBubble mMapBubble;

        void OnAutoLoad()
        {
            mGoUIWorldMapBubble = GameObject.FindByFullPath("UIWorldMapBubble");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Bottom/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Bottom/MenuRoot/View/Content/Score", OnBtnScoreTrigger, out mBtnScore);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Bottom/MenuRoot/View/Content/Log", OnBtnLogTrigger, out mBtnLog);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Bottom/MenuRoot/View/Content/GridManagement", OnBtnGridManagementTrigger, out mBtnGridManagement);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Bottom/MenuRoot/View/Content/Tech", OnBtnTechTrigger, out mBtnTech);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Bottom/MenuRoot/View/Content/Enchantment", OnBtnEnchantmentTrigger, out mBtnEnchantment);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Left_down_list/EchoMonsterSearch", OnBtnEchoMonsterSearchTrigger, out mBtnEchoMonsterSearch);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Left_down_list/BtnLowLod", OnBtnBtnLowLodTrigger, out mBtnBtnLowLod);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Left_down_list/BtnHighLod", OnBtnBtnHighLodTrigger, out mBtnBtnHighLod);
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            mMapBubble = WidgetContainer.AddSingle<UIMapBubble>(mGoUIWorldMapBubble);
        }

        void OnShowGotoBubble(Vector3 worldPosition, System.Action clickHandle)
        {
            // Hands the bubble the world position, the camera of the canvas supplied in this
            // part's data, and the caller's click callback.
            mMapBubble.Show(worldPosition, Data.Canvas.worldCamera, clickHandle);
        }

        void OnHideGotoBubble()
        {
            mMapBubble.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The two type arguments match the position and callback parameters of
            // OnShowGotoBubble.
            EventMgr.I.RegisterEvent<Vector3, System.Action>(TEventType.ShowExpdGotoBubble, OnShowGotoBubble, this);
            EventMgr.I.RegisterEvent(TEventType.HideExpdGotoBubble, OnHideGotoBubble, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Unregistering with this as owner removes both bubble events at once.
            EventMgr.I.UnregisterEvent(this);
        }

        void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
        {
            // The ?. makes the click do nothing when there is no player; the close request itself
            // goes through ExpdMeta.
            G.Player?.GetMeta<ExpdMeta>().RequestCloseExpdMap();
        }

        void OnBtnEchoMonsterSearchTrigger(GameObject go, PointerEventData data)
        {
            // Opens the echo monster search window with no data.
            WndMgr.Show<UIKVKEchoMonsterSearch>();
        }

        void OnBtnScoreTrigger(GameObject arg0, PointerEventData arg1)
        {
            UIHelper.ShowExpdRank(true,true);
        }

        void OnBtnGridManagementTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Grid management opens the guild territory window.
            WndMgr.Show<UIExpdGuildTerritory>();
        }

        void OnBtnTechTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIKVKResearchMain>();
        }

        void OnBtnEnchantmentTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Opens the hero equipment warehouse popup with isOnlyEnchant set to true.
            WndMgr.Show<UIHeroEquipWareHousePop>(new UIHeroEquipWareHousePopData()
            {
                isOnlyEnchant = true
            });
        }

        void OnBtnBtnHighLodTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Checking the camera type means the level-of-detail buttons do nothing while another
            // camera is current; this button steps by +1.
            if (SceneCameraManager.I.Current.Type == GameCameraType.ExpdMap)
            {
                SceneCameraManager.I.Current.MoveToNextLod(1);
            }
        }

        void OnBtnBtnLowLodTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Same guard as the high button, stepping by -1 instead.
            if (SceneCameraManager.I.Current.Type == GameCameraType.ExpdMap)
            {
                SceneCameraManager.I.Current.MoveToNextLod(-1);
            }
        }

        void OnBtnLogTrigger(GameObject go, PointerEventData data)
        {
            // Each click passes a new, empty UIExpedMapLogData.
            WndMgr.Show<UIExpedMapLog>(new UIExpedMapLogData());
        }
    }
}
