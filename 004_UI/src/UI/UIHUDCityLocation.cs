/*
 * Draws an arrow and a distance bubble at the edge of the screen for each tracked world target
 * that lies outside the camera view, and moves the camera to that target when its bubble is
 * clicked. OnLoad builds three indicator units once, for the player city, the union ship and the
 * union expedition base. OnShown then picks which of those units run, based on the scene mode.
 * Each frame, IUpdate.Update drives the chosen units, and each unit calls back into its position
 * provider. The provider fills a shared PositionBindData with a viewport point, a flat offset from
 * the camera view center and a success flag. The providers also cache the last world position they
 * found, and the click handlers read that cache to jump the camera.
 */
using GameCommon;
using GameEvent;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using Logic;
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using alteria;
using Map;
using System;
using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// 主城位置箭头界面
    /// </summary>
    [UINodeDescribe("Assets/Res/UI/Prefab/HUD/UIHUDCityLocation.prefab")]
    public class UIHUDCityLocation : UIPart<UIHUDCityLocationData>, IUpdate
    {
        /// <summary>
        /// One indicator widget. It asks GetCityPosition to fill its bind data every frame, then
        /// hides itself or places its arrow on the border of the mask rect, depending on the
        /// result.
        /// </summary>
        [UINodeDescribe(typeof(UIHUDCityLocation), "Root/Mask")]
        private class UILocationUnit : UIWidget
        {
            /// <summary>
            /// Record that the outer provider methods write into. Readers use viewPoint and Forward
            /// only when ret is true.
            /// </summary>
            public class PositionBindData
            {
                public Vector3? Position;
                public Vector3 viewPoint;
                public Vector3 Forward;
                public bool ret;
            }

            private GameObject mGoArrow;
            private GameObject mGoMove;
            private GARBEZOText mGARBEZOTextDistance;
            private GameObject mBtnBubble;

            /// <summary>
            /// One instance is reused every frame instead of being allocated per query. Because
            /// Update reads viewPoint and Forward only when ret is true, stale values left by a
            /// provider's early return are ignored.
            /// </summary>
            private PositionBindData positionBindData = new PositionBindData();

            /// <summary>
            /// Provider that fills the bind data. While it is null, Update returns at once and the
            /// indicator keeps whatever visibility it last had.
            /// </summary>
            public System.Action<PositionBindData> GetCityPosition;
            public System.Action OnClick;

            public UILocationUnit() { }

            public UILocationUnit(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoArrow
            {
                get { return mGoArrow; }
            }

            public GameObject GoMove
            {
                get { return mGoMove; }
            }

            public GARBEZOText GARBEZOTextDistance
            {
                get { return mGARBEZOTextDistance; }
            }

            public GameObject BtnBubble
            {
                get { return mBtnBubble; }
            }

            private void OnAutoLoad()
            {
                mGoArrow = mGo.FindByFullPath("Move/Arrow");
                mGoMove = mGo.FindByFullPath("Move");
                mGARBEZOTextDistance = mGo.GetComponent<GARBEZOText>("Move/Bubble/Distance");
                mBtnBubble = mGo.FindByFullPath("Move/Bubble");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBubble, OnBtnBubbleTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();

                //初始化隐藏
                SetIndicatorVisible(false);
            }

            private void SetIndicatorVisible(bool visible)
            {
                mGo.SetActive(visible);
            }

            public void Update()
            {
                // Update needs a provider assigned, which the outer OnLoad does for all three
                // units.
                if (GetCityPosition == null) return;

                GetCityPosition.Invoke(positionBindData);

                if (positionBindData.ret)
                {
                    Vector3 viewPoint = positionBindData.viewPoint;
                    var direction = positionBindData.Forward;

                    // The target counts as on screen only when viewport x and y both lie strictly
                    // inside 0..1, and then the arrow hides. Example: viewPoint (0.5, 1.2) is
                    // above the top edge, so the arrow shows and is placed from Forward. A point
                    // exactly on an edge, such as x = 0, counts as off screen.
                    if (viewPoint.x > 0f && viewPoint.x < 1f && viewPoint.y > 0f && viewPoint.y < 1f)
                    {
                        SetIndicatorVisible(false);
                    }
                    else
                    {
                        SetIndicatorVisible(true);
                        UpdatePosition(direction);
                    }
                }
                else
                {
                    SetIndicatorVisible(false);
                }
            }

            /// <summary>
            /// Turns the flat offset into a point on the border of a unit square. It drops y,
            /// normalizes (x, z), then divides by the larger absolute component so that component
            /// becomes exactly 1. Example: direction (3, 0, 3) normalizes to (0.707, 0.707) with
            /// angle -45°, and dividing by 0.707 gives (1, 1), the top-right corner.
            /// </summary>
            private void UpdatePosition(Vector3 direction)
            {
                var orientation2d = new Vector2(direction.x, direction.z).normalized;
                var angle = Vector2.SignedAngle(Vector2.up, orientation2d);
                // Within ±45° of up, or past ±135°, the offset is mostly vertical, so it is
                // divided by |y|. Otherwise it is divided by |x|. Example: (0, 0, -5) gives (0,
                // -1) at angle 180°, which lands at the bottom center.
                if ((angle >= -45f && angle <= 45f) || angle >= 135f || angle <= -135f)
                {
                    orientation2d *= (1f / Mathf.Abs(orientation2d.y));
                }
                else
                {
                    orientation2d *= (1f / Mathf.Abs(orientation2d.x));
                }

                // SignedAngle is positive counterclockwise, which matches a z rotation, so the
                // arrow turns to face the target.
                mGoArrow.transform.localRotation = Quaternion.Euler(0, 0, angle);
                
                var rt = mGo.GetComponent<RectTransform>();
                // Half the mask rect's width and height stretch the unit square to the rect's
                // size. Example: an 800 by 600 rect with a border point of (1, 1) gives an
                // anchored position of (400, 300) relative to Move's anchors.
                var canvasPosition = new Vector2(rt.rect.width * orientation2d.x * 0.5f, rt.rect.height * orientation2d.y * 0.5f);
                mGoMove.GetComponent<RectTransform>().anchoredPosition = canvasPosition;
                // The label shows the rounded length of the flattened offset from the view center
                // in world units, not the distance from the camera. Example: Forward (6, 0, 8)
                // shows 10.
                mGARBEZOTextDistance.text = Mathf.RoundToInt(direction.magnitude).ToString();
            }

            private void OnBtnBubbleTrigger(GameObject go, PointerEventData data)
            {
                OnClick?.Invoke();
            }
        }

        protected GameObject mGoMask;
        protected GameObject mGoRoot;
        protected GameObject mGoUnionShipMask;
        protected GameObject mGoUnionKVKBase;
        /// <summary>
        /// Last positions found by the providers. They are refreshed each frame and reset to null
        /// when the target is missing. The click handlers read them, so a click moves the camera
        /// only if the latest update found the target.
        /// </summary>
        private Vector3? CityPosition;
        private Vector3? UnionShipPosition;
        private Vector3? UnionBasePosition;

        /// <summary>
        /// mLocationUnits holds all three units built in OnLoad. mUseLocationUnits is the subset
        /// updated in the current scene; it is rebuilt on every show and emptied on hide.
        /// </summary>
        Dictionary<LocationUIType, UILocationUnit> mLocationUnits = new Dictionary<LocationUIType, UILocationUnit>();
        Dictionary<LocationUIType, UILocationUnit> mUseLocationUnits = new Dictionary<LocationUIType, UILocationUnit>();

        private void OnAutoLoad()
        {
            mGoMask = GameObject.FindByFullPath("Root/Mask");
            mGoRoot = GameObject.FindByFullPath("Root");
            mGoUnionShipMask = GameObject.FindByFullPath("Root/UnionShipMask");
            mGoUnionKVKBase = GameObject.FindByFullPath("Root/UnionKVKBase");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            UILocationUnit mCityUnit = new UILocationUnit(mGoMask);
            mCityUnit.GetCityPosition = GetCityPosition;
            mCityUnit.OnClick = OnBtnBubbleTrigger;

            UILocationUnit mUnionShipUnit = new UILocationUnit(mGoUnionShipMask);
            mUnionShipUnit.GetCityPosition = GetUnionShipPosition;
            mUnionShipUnit.OnClick = OnClickUnionShip;

            UILocationUnit mUnionBaseUnit = new UILocationUnit(mGoUnionKVKBase);
            mUnionBaseUnit.GetCityPosition = GetUnionBasePosition;
            mUnionBaseUnit.OnClick = OnClickUnionBase;

            // Dictionary.Add throws on a duplicate key, so this setup expects OnLoad to run once
            // per instance.
            mLocationUnits.Add(LocationUIType.City, mCityUnit);
            mLocationUnits.Add(LocationUIType.UnionShip, mUnionShipUnit);
            mLocationUnits.Add(LocationUIType.UnionExpdBuilding, mUnionBaseUnit);
        }

        protected override void OnShown()
        {
            base.OnShown();

            mUseLocationUnits.Clear();
            // Expedition scenes track only the union base, and map scenes track the city and the
            // union ship. Any other mode leaves the set empty, so no indicator is updated.
            switch (Data.SceneHandle.SceneMode)
            {
                case SceneMode.Expd:
                    mUseLocationUnits.Add(LocationUIType.UnionExpdBuilding, mLocationUnits[LocationUIType.UnionExpdBuilding]);
                    break;
                case SceneMode.Map:
                    mUseLocationUnits.Add(LocationUIType.City, mLocationUnits[LocationUIType.City]);
                    mUseLocationUnits.Add(LocationUIType.UnionShip, mLocationUnits[LocationUIType.UnionShip]);
                    break;
            }
        }
        
        protected override void OnHidden()
        {
            base.OnHidden();
            // Each active unit is hidden before the set is cleared, so no arrow stays on screen
            // after the part closes.
            foreach (var unit in mUseLocationUnits)
            {
                unit.Value.Hide();
            }
            mUseLocationUnits.Clear();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
        }

        void GetCityPosition(UILocationUnit.PositionBindData binData)
        {
            if (binData == null)
            {
                binData.ret = false;
                return;
            }

            // Cleared first so that a missing city gives ret false and also disables the click
            // jump for this frame.
            CityPosition = null;
            if (G.City != null)
            {
                CityPosition = G.City.Position;
            }

            FillViewPoint(CityPosition, binData);
        }

        void GetUnionShipPosition(UILocationUnit.PositionBindData binData)
        {
            if (binData == null)
            {
                binData.ret = false;
                return;
            }

            UnionShipPosition = null;
            // The id is null when the union meta is absent. Only a positive id is looked up, and
            // the ship must exist as a unit in the current scene's UnitSystem.
            var unionShipID = G.Player.GetMeta<UnionMeta>()?.UnionShipId;
            if (unionShipID != null && unionShipID > 0)
            {
                var unit = Data.SceneHandle.GetSystem<UnitSystem>()?.GetUnit((long)unionShipID);
                if (unit != null)
                {
                    UnionShipPosition = unit.Position;
                }
            }

            FillViewPoint(UnionShipPosition, binData);
        }

        void GetUnionBasePosition(UILocationUnit.PositionBindData binData)
        {
            if (binData == null)
            {
                binData.ret = false;
                return;
            }

            UnionBasePosition = null;
            var cameraSystem = Data.SceneHandle.GetSystem<WorldCameraSystem>();
            if (cameraSystem == null)
            {
                binData.ret = false;
                return;
            }
            //仅区域地图中展示
            int lod = cameraSystem.LOD;
            // At any other LOD the base reports no target. UnionBasePosition stays null, so the
            // arrow hides and clicks do nothing.
            if(lod != MapCommon.MapLod.LOD_HIGH && lod != MapCommon.MapLod.LOD_MEDIUM)
            {
                binData.ret = false;
                return;
            }

            var myUnionBase = Data.SceneHandle.GetSystem<ExpdSystem>().GetMyUnionBase();
            if (myUnionBase != null)
            {
                UnionBasePosition = myUnionBase.Position;
            }
            FillViewPoint(UnionBasePosition, binData);
        }

        /// <summary>
        /// Zeroes both vectors first, then sets ret true only if the position, the main camera and
        /// the camera view center are all available. Forward is the target minus the view center
        /// with y set to 0, so height never affects direction or distance. Example: target (110, 5,
        /// 200) with center (100, 0, 200) gives Forward (10, 0, 0).
        /// </summary>
        void FillViewPoint(Vector3? position, UILocationUnit.PositionBindData binData)
        {
            binData.viewPoint = Vector3.zero;
            binData.Forward = Vector3.zero;
            if (position != null)
            {
                var mainCamera = G.MainCamera;
                if (mainCamera == null)
                {
                    binData.ret = false;
                    return;
                }

                binData.viewPoint = mainCamera.WorldToViewportPoint(position.Value);
                // ViewCenter is nullable here, so a missing camera system and a missing center are
                // both reported as ret false.
                var cameraCenter = Data.SceneHandle.GetSystem<WorldCameraSystem>()?.ViewCenter;
                if (cameraCenter == null)
                {
                    binData.ret = false;
                    return;
                }
                binData.Forward = position.Value - cameraCenter.Value;
                binData.Forward.y = 0;
                binData.ret = true;
            }
            else
            {
                binData.ret = false;
            }
        }

        /// <summary>
        /// Called every frame through IUpdate. Only the units chosen for the current scene mode are
        /// updated.
        /// </summary>
        void IUpdate.Update(float deltaTime)
        {
            foreach (var val in mUseLocationUnits)
            {
                val.Value.Update();
            }
        }
        
        private void OnBtnBubbleTrigger()
        {
            if (CityPosition.HasValue)
            {
                UIHelper.GoToWorldByPosition(CityPosition.Value);
            }
        }

        private void OnClickUnionShip()
        {
            if (UnionShipPosition.HasValue)
            {
                UIHelper.GoToWorldByPosition(UnionShipPosition.Value);
            }
        }

        private void OnClickUnionBase()
        {
            if (UnionBasePosition.HasValue)
            {
                // The base jumps into the expedition map of the current scene by position, rather
                // than the world map used by the other two targets.
                UIHelper.GoToExpdMapByPosition(Data.SceneHandle.SceneID, UnionBasePosition.Value , null, true, 1);
            }
        }
    }
}
