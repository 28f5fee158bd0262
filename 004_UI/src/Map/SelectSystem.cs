/*
 * Tracks the single selected map unit, or one resource point on it, and drives the selection ring
 * effect, the selection HUD and camera follow from that choice. Select and the Target setter go
 * through ChangeTarget, which cancels the old selection, stores the new ID and fires
 * OnSelectUnitChange. ShowHUD then picks the transform to mark and the HUD to show. When the unit
 * has not appeared yet, its select callback waits in mSelectEvent until TrySureSelect runs. Update
 * keeps the ring under the selection every frame, and a touch release that hits no bound unit
 * clears the selection.
 */
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using EasyBuildSystem;
using EasyBuildSystem.Features;
using GameCommon;
using GameEvent;
using Global;
using HedgehogTeam.EasyTouch;
using MapCommon;
using Render.Scene;
using Services.Pool.UObjectPool;
using UI;
using UnityEngine;

namespace Map
{
    public class SelectSystem : SceneSystem
    {
        /// <summary>
        /// Holds the current target, resource index, marked transform and mark position; target 0
        /// means nothing is selected.
        /// </summary>
        private SelectData mSelectData;
        private GameObject mSelectEffect;
        /// <summary>
        /// Generated once per scene load and used as the key for the one selection HUD shown and
        /// hidden through UIHUDMapWidgets.
        /// </summary>
        private long mSelectUnitID;
        /// <summary>
        /// Select callback kept while the chosen unit is not yet in UnitSystem; TrySureSelect
        /// consumes it and CancelSelect drops it.
        /// </summary>
        private System.Action<Unit> mSelectEvent;

        private const float RAY_MAX_DISTANCE = 1000.0f;


        public override void Initialize()
        {
            base.Initialize();
            mSelectData = new SelectData();
        }

        public long Target
        {
            get => mSelectData.target;
            // The setter always passes resource index 0 and no callback. Assigning 0 clears any
            // selection, and assigning the current ID leaves the selection alone only when the
            // stored resID is also 0.
            set => ChangeTarget(value);
        }
        
        void ChangeTarget(long targetUnitID, long resID = 0, System.Action<Unit> selectEvent = null)
        {
            // The same unit and resource means nothing changes, and no event fires.
            if (mSelectData.target == targetUnitID && mSelectData.resID == resID)
            {
                return;
            }

            var last = mSelectData.target;
            // CancelSelect zeroes the stored target, so the old ID is kept in last to report it in
            // the change event.
            CancelSelect(last);
            mSelectData.target = targetUnitID;
            mSelectData.resID = resID;

            SureSelect(mSelectData.target, selectEvent);


            // Skipped while the scene is being torn down, such as when Destroy clears the target.
            if (!Scene.IsDestroyed)
            {
                EventMgr.I.FireEvent(TEventType.OnSelectUnitChange, last, mSelectData.target);
            }
        }
        
        
        /// <summary>
        /// 选择制定单位,并可选是否跟随目标
        /// </summary>
        /// <param name="unitID"></param>
        /// <param name="follow"></param>
        /// <param name="targetPos">跟随目标位置，可开始后再进行配置,null则后续使用的是表现层对象表现层</param>
        /// <param name="resIndex"></param>
        /// <param name="selectEvent"></param>
        /// <param name="startFollowEvent"></param>
        public void Select(long unitID,bool follow = false, Vector3? targetPos = null,int resIndex=-1,System.Action<Unit> selectEvent = null, System.Action startFollowEvent = null)
        {
            // ShowHUD runs before the follow call because it sets selectRoot, which is the
            // transform the camera follows.
            ChangeTarget(unitID,resIndex,selectEvent);
            ShowHUD(unitID,resIndex);
            if (follow && targetPos!=null)
            {
                SceneCameraManager.I?.Current?.FollowTarget(mSelectData.selectRoot, true, targetPos.Value, startFollowEvent);
            }
        }
        
        public void Select(long unitID, Vector3 targetPos,int resIndex=-1,System.Action<Unit> selectEvent = null)
        {
            ChangeTarget(unitID,resIndex,selectEvent);
            // The position is stored on the unit's SelectComp before ShowHUD runs, because ShowHUD
            // checks it for union ships.
            var unit = GetSystem<UnitSystem>()?.GetUnit(unitID);
            if (unit != null)
            {
                unit.GetComponent<SelectComp>().SetSelectPos(targetPos);
            }
            
            ShowHUD(unitID,resIndex);
        }

        // 设置选中特效的缩放,使特效可以刚好把该物体包含在里面
        void ResetScale()
        {
            if (mSelectEffect == null || mSelectData.selectRoot == null)
            {
                return;
            }

            // Example: a box collider sized (4, 1, 6) gives max(2, 3) = 3; with no box, capsule or
            // sphere collider, the default of 3 stays.
            float size = 3;
            if (mSelectData.selectRoot.GetComponentInChildren<Collider>() is BoxCollider box)
            {

                var tmpSize = box.size;
                size = Mathf.Max(tmpSize.x * 0.5f, tmpSize.z * 0.5f);
            }
            else if (mSelectData.selectRoot.GetComponentInChildren<Collider>() is CapsuleCollider capsule)
            {
                size = capsule.radius;
            }
            else if (mSelectData.selectRoot.GetComponentInChildren<Collider>() is SphereCollider sphere)
            {
                size = sphere.radius;
            }


            // Only the effect's first child is scaled, and it is raised to 0.1 above the marked
            // transform's local height.
            var effectTrans = mSelectEffect.transform.GetChild(0);
            effectTrans.localScale = 
                Vector3.one * size;
            var sPos = effectTrans.localPosition;
            sPos.y = mSelectData.selectRoot.localPosition.y + 0.1f;
            effectTrans.localPosition = sPos;
        }

        public void TryCancelSelect(long target)
        {
            // Ignored unless the given ID is the current target, so a stale cancel does not clear
            // a newer selection.
            if(Target!=target)	return;

            Target = 0;
        }

        public void TrySureSelect(long target,int resIndex = -1)
        {
            // Completes a selection made before the unit or resource existed; both the ID and the
            // resource index must match what Select stored.
            if(Target!=target || mSelectData.resID != resIndex)	return;

            SureSelect(target,mSelectEvent);
            mSelectEvent = null;
            ShowHUD(target,resIndex);
        }

        void CancelSelect(long target)
        {
            // Camera follow and any waiting callback are dropped even when there was no previous
            // target.
            SceneCameraManager.I?.Current?.CancelFollow();
            mSelectEvent = null;
            if(target<=0)	return;
            
            GetSystem<UnitSystem>()?.GetUnit(target)?.GetComponent<SelectComp>()?.SetSelectPos(null);

            // Undoes the draw-order lift that ShowHUD gives the selected unit.
            UIHUDMapWidgets.SetOrderOffset(target,0);
            
            mSelectData.target = 0;
            mSelectData.resID = 0;
            mSelectData.selectRoot = null;
            mSelectData.SelectPos = Vector3.zero;
            var layer = SceneLayerUtils.GetHudLayer(this.Scene.SceneMode);
            // mSelectUnitID is the shared HUD key, so this hides whichever selection HUD is
            // showing.
            UIHUDMapWidgets.HideUnit(mSelectUnitID, layer);
        }

        void SureSelect(long target, System.Action<Unit> selectEvent)
        {
            // The ring is shown for any positive target before the unit itself is looked up.
            UpdateTargetSelectEffect(target);

            if (target <= 0)
            {
                return;
            }
            
            var unit = GetSystem<UnitSystem>()?.GetUnit(target);
            if (unit!=null)
            {
                // The callback runs at once when the unit is loaded; otherwise it is stored for
                // TrySureSelect.
                selectEvent?.Invoke(unit);
            }
            else
            {
                mSelectEvent = selectEvent;
            }

            

            ResetScale();
        }

        private void ShowHUD(long target,int resIndex)
        {
            //保证后面的选中能在最上层显示
            UIHUDMapWidgets.SetOrderOffset(target,100);
            
            var unit = GetSystem<UnitSystem>()?.GetUnit(target);
            // Clearing SelectPos restores its fallback to selectRoot's position, so no position
            // from the previous selection is kept.
            mSelectData.SelectPos = null;
            mSelectData.selectRoot = null;
 
            // 采集的时候需要选中真正的资源
            if (resIndex > -1)
            {
                // A resource point display that is missing or has no GameObject ends the method
                // here, with no HUD and no rescaling.
                var res = unit?.GetComponent<ExploreComp>().GetPointDisplay(resIndex);
                if (res == null || res.GameObject == null)
                {
                    return;
                }
                
                mSelectData.selectRoot = res.GameObject.transform;
                Collider collider = res.GameObject.GetComponent<Collider>();
                if (collider != null)
                {
                    var trans = res.GameObject.transform;
                    var colliderLocalPosition = collider is BoxCollider boxCollider ? boxCollider.center
                        : collider is CapsuleCollider capsuleCollider ? capsuleCollider.center
                        : collider is SphereCollider sphereCollider ? sphereCollider.center
                        : Vector3.zero;
                    var colliderLocalSize = collider is BoxCollider boxCollider0 ? boxCollider0.size
                        : collider is CapsuleCollider capsuleCollider0 ? new Vector3(capsuleCollider0.radius, capsuleCollider0.height, capsuleCollider0.radius)
                        : collider is SphereCollider sphereCollider0 ? new Vector3(sphereCollider0.radius, sphereCollider0.radius, sphereCollider0.radius)
                        : Vector3.zero;
                    BoundCalculator.GetBounds(colliderLocalPosition, colliderLocalSize, trans.rotation, trans.lossyScale,
                        out var boundCenter, out var boundSize);
                    // With a collider, the mark position is the bound center plus half the bound
                    // size plus the object's world position; without one, SelectPos keeps
                    // following selectRoot.
                    var worldCenter = boundCenter + boundSize * 0.5f + trans.position;
                    mSelectData.SelectPos = worldCenter;
                }
                
            }

            // 建造的时候选中表现层
            if (mSelectData.selectRoot == null)
            {
                UnitBindData bindData = unit?.GetComponent<DisplayComp>()?.BindPointData;

                if (bindData == null)
                {
                    return;
                }
                
                if (!bindData.CanSelect)
                {
                    // A unit whose bind data forbids selection is deselected at once through the
                    // Target setter.
                    Target = 0;
                    return;
                }
                
                mSelectData.selectRoot = bindData.SelectRoot;
                if (!bindData.ShowSelectHUD)
                {
                    return;
                }

                var layer = SceneLayerUtils.GetHudLayer(this.Scene.SceneMode);
                var unitType = unit.UnitType;
                switch (unitType)
                {
                    //启动前中军交互两种只显示一种  逻辑和行为互斥 发生变更需要修改
                    //默认复用军事的
                    case UnitDef.TroopUnit:
                    {
                        // A troop stationed in Expd mode opens the unit info window instead of the
                        // troop HUD; any other troop state or scene mode shows the HUD.
                        if (unit.GetComponent<TroopComp>().TroopState == alteria.TroopState.Station &&
                            //集合时显示移动元帅
                            Scene.SceneMode == alteria.SceneMode.Expd)
                        {
                            WndMgr.Show<UIMapUnitInfo>(new UIMapUnitInfoData()
                            {
                                dataSource = UIMapUnitInfoData.DataSource.ExpdUnit,
                                unitData = UnitHelper.UnitToUnitSummary(unit)
                            });
                        }
                        else
                        {
                            UIHUDMapWidgets.ShowUnit(mSelectUnitID, HudTypes.TroopSelect, bindData, layer);
                        }

                        break;
                    }

                    case UnitDef.UnionShip:
                    {
                        // Union ships get the HUD only after a select position has been set on
                        // their SelectComp, as the Select overload that takes a position does.
                        if (unit.GetComponent<SelectComp>().selectPos != null)
                        {
                            UIHUDMapWidgets.ShowUnit(mSelectUnitID, HudTypes.UnionShipSelect, bindData, layer);
                           
                        }

                        break;
                    }
                }
               
            }

            ResetScale();
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            EasyTouch.On_TouchUp += On_TouchUp;
            // The effect loads in the background with a token that is never cancelled, and OnLoad
            // then matches its visibility to whatever target is selected at that point.
            Singleton<GameObjectPool>.Instance.GetWithDisplayKeyAsync("DK_Select_1",
                0, new System.Threading.CancellationToken()).ContinueWith(OnLoad).Forget();

            mSelectUnitID = IdGenerater.Instance.GenerateId();
        }

        public override Task Destroy(bool removeFromDB)
        {
            EasyTouch.On_TouchUp -= On_TouchUp;
            // Clearing the target runs CancelSelect, which drops camera follow and hides the HUD.
            Target = 0;
            return base.Destroy(removeFromDB);
        }

        private void OnLoad(GameObject obj)
        {
            mSelectEffect = obj;
            var layer = SceneLayerUtils.GetHudLayer(this.Scene.SceneMode);
            // The effect is moved to the HUD layer for the current scene mode.
            UIHelper.SetLayerRecursively(mSelectEffect, layer);
            UpdateTargetSelectEffect(mSelectData.target);
        }

        private void UpdateTargetSelectEffect(long target)
        {
            if (mSelectEffect == null)
            {
                return;
            }

            mSelectEffect.SetActive(target > 0);
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            if (mSelectData.target <= 0)
            {
                return;
            }

            UpdateSelectEffectPosition();
        }

        // 选中跟随更新
        private void UpdateSelectEffectPosition()
        {
            if (mSelectEffect == null || mSelectData.selectRoot == null)
            {
                return;
            }

            // SelectPos is never null here because its getter falls back to selectRoot's position;
            // y is set to 0 so the ring sits on the ground plane.
            var pos = mSelectData.SelectPos.Value;
            pos.y = 0;
            mSelectEffect.transform.position = pos;
        }

        public override void OnUnitExit(Unit unit)
        {
            base.OnUnitExit(unit);
            // A selected unit that leaves the scene is deselected.
            if (unit.ID == Target)
                Target = 0;
        }

        private void On_TouchUp(Gesture gesture)
        {
            if (Target <= 0)
            {
                return;
            }


            if (UIHelper.IsOverUI(gesture.position))
            {
                return;
            }

            // Only a miss clears the selection; a hit on another unit leaves the target as it is.
            var tmpTarget = CheckClick();
            if (tmpTarget == 0)
            {
                Target = 0;
            }
        }


        Ray GetRay
        {
            get
            {
                var cam = Logic.G.MainCamera;
                if (cam == null)
                {
                    // A default ray is returned when there is no main camera.
                    return new Ray();
                }

                // The ray is built from the mouse position, not from the gesture's position.
                return cam.ScreenPointToRay(Input.mousePosition);
            }
        }


        private int? mRaycastLayerMask;
        long CheckClick()
        {
            // The mask depends on the scene mode; it is computed on the first click and reused
            // after that.
            mRaycastLayerMask??= SceneLayerUtils.GetCameraCullingMask(this.Scene.SceneMode);
            // Hits are written to a shared buffer and sorted by distance; the first hit whose
            // parents carry bind data wins.
            var size = Physics.RaycastNonAlloc(GetRay, PhysicsConst.RaycastHits, RAY_MAX_DISTANCE,
                mRaycastLayerMask.Value);
            if (size > 0)
            {
                PhysicsConst.SortRaycastHits(size);
                for (int i = 0; i < size; i++)
                {
                    var hit = PhysicsConst.RaycastHits[i];
                    if (hit.collider != null)
                    {
                        UnitBindData bind = hit.collider.GetComponentInParent<UnitBindData>();
                        if (bind != null)
                        {
                            return bind.BindUnitID;
                        }
                    }
                }
            }


            return 0;
        }

        class SelectData
        {
            public long target;
            public Transform selectRoot;
            private Vector3? mSelectPos;
            public long resID = 0;

            public Vector3? SelectPos
            {
                // A position that has been set takes priority; null falls back to selectRoot's
                // position and then to zero.
                get => mSelectPos ?? (selectRoot != null ? selectRoot.position : Vector3.zero);
                set => mSelectPos = value;
            }
        }
    }
}       
