/*
 * Placement preview for a unit being positioned on the map. It spawns a pooled game object for the
 * unit, lets the player drag it, and tints a ground marker green or red depending on whether the
 * spot is valid. Create records the position and an optional drag range, then loads the object
 * asynchronously. While in use, the object's collider is widened to the unit's occupy radius;
 * Destroy restores it, unhooks the drag events and returns the object to the pool. CanPlace checks
 * the drag range around TeleportCenter before asking the current scene's LocationSystem.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using Services.Effect;
using Services.Pool.UObjectPool;
using GARBEZO;
using UI;
using UnityEngine;
using Utils;

namespace Map
{
	public class PlaceUnit
	{
		public event Action OnDrag;
		public Vector3 Position { get; private set; }
		public IUnitConfigBase UnitConfig { get; private set; }
		public List<long> IgnoreUnitIDs { get; set; }
		public Action<bool, Vector3> RelocateHandler { get; set; }
		public int DragRange { get; private set; }
        public Vector3 TeleportCenter { get; private set; }

        private GameObject mUnitGameObject;
        private float mOriColliderRadius;
        private long mHudID;
        private EffectManager.EffectHandler mUnderEffect;
        private bool mInRange;
        private EffectManager.EffectHandler mRangeEffect;

        private CancellationTokenSource mCts;
        
		public void Create(IUnitConfigBase config, string dkPrefab, Vector3 pos, Quaternion rotate, Vector3 localScale, int dragRange = 0, Vector3 teleportCenter = default)
		{
			Position = pos;
            TeleportCenter = teleportCenter;
            DragRange = dragRange;
			// A DragRange of zero or less means there is no range limit, so the preview starts out
			// in range.
			mInRange = DragRange <= 0 || MapUtils.DistanceLessThan(Position, TeleportCenter, DragRange);
			UnitConfig = config;
            // Reuses an existing source if Create is called again before Destroy.
            mCts ??= new CancellationTokenSource();
			InitializeGameObjectAsync(dkPrefab, rotate, localScale, mCts.Token).Forget();
		}

		public virtual void Destroy()
		{
			if (mHudID != 0)
			{
				UIHUDMapWidgets.HideUnit(mHudID);
				mHudID = 0;
			}

			// Cancelling here stops a load that InitializeGameObjectAsync still has pending.
			var cts = mCts;
			if (cts != null)
			{
				mCts = null;
				cts.Cancel();
				cts.Dispose();
			}

			if (mUnitGameObject != null)
			{
				var collider = mUnitGameObject.GetComponentInChildren<Collider>();
				if (collider != null)
				{
					// Restores the radius saved in InitializeGameObjectAsync before the object
					// goes back to the pool, so the pooled object does not keep the occupy radius.
					switch (collider)
					{
						case CapsuleCollider capsuleCollider:
							capsuleCollider.radius = mOriColliderRadius;
							break;
						case SphereCollider sphereCollider:
							sphereCollider.radius = mOriColliderRadius;
							break;
					}
				}

				if (mUnitGameObject.TryGetComponent<RayCastDragHandler>(out var dragHandler))
				{
					dragHandler.OnTouchStart -= OnUnitTouchStart;
					dragHandler.OnDrag -= OnUnitDrag;
					dragHandler.OnTouchUp -= OnUnitTouchUp;
					UnityEngine.Object.Destroy(dragHandler);
				}

				Singleton<GameObjectPool>.Instance.Release(mUnitGameObject);
				mUnitGameObject = null;
			}

			UnitConfig = null;
            mUnderEffect.Release();
            mRangeEffect.Release();
		}

		public void RefreshPlaceHint()
		{
            // The colour is applied once the marker's SpriteRenderer is available: green when
            // CanPlace passes, red otherwise.
            mUnderEffect.GetComponentInChildrenAsync<SpriteRenderer>().ContinueWith(sr =>
            {
	            if (sr != null)
	            {
		            sr.color = CanPlace() ? Color.green : Color.red;
	            }
            });
		}

		public bool CanPlace()
		{
			if (DragRange > 0)
			{
				// The tip appears only when the unit moves from in range to out of range, not on
				// every call while it stays outside.
				var wasInRange = mInRange;
				mInRange = MapUtils.DistanceLessThan(Position, TeleportCenter, DragRange);
				if (!mInRange)
				{
					if (wasInRange)
					{
						UIHelper.PopTips("Text_Teleport_Out_Range_Tips");
					}

					return false;
				}
			}
			
            // Placement is refused when there is no current scene or no LocationSystem.
            return GetSceneSystem<LocationSystem>()?.CanPlaceOccupant(this.Position, UnitConfig.OccupyRadius, Logic.G.CurSeaArea) ?? false;
		}

		/// <summary>
		/// Virtual so that subclasses can resolve systems from another scene.
		/// </summary>
		public virtual T GetSceneSystem<T>() where T : SceneSystem
		{
			var scene = Logic.G.CurScene;
			return scene?.GetSystem<T>();
		}

		/// <summary>
		/// Hook for subclasses; the base class adds no IDs.
		/// </summary>
		public virtual void GetIgnoreOccupantIDs(HashSet<int> ids)
		{
		}

		protected void SetPosition(Vector3 pos, bool gotoPos)
		{
			Position = pos;
			if (mUnitGameObject != null)
			{
				mUnitGameObject.transform.position = pos;
				RefreshPlaceHint();
			}

			OnDrag?.Invoke();
			// When gotoPos is set, the world view also moves to the new position.
			if (gotoPos)
			{
				UIHelper.GoToWorldByPosition(pos);
			}
		}

		private async UniTaskVoid InitializeGameObjectAsync(string displayKey, Quaternion rotation, Vector3 localScale, CancellationToken cancellationToken)
		{
			// Position is read after the await, so the object appears wherever Position is when
			// loading completes.
			var unitObj = await Singleton<GameObjectPool>.Instance.GetWithDisplayKeyAsync(displayKey, cancellationToken: cancellationToken);
			mUnitGameObject = unitObj;
			mUnitGameObject.SetActive(true);
			mUnitGameObject.transform.position = Position;
			mUnitGameObject.transform.rotation = rotation;
			mUnitGameObject.transform.localScale = localScale;
			var collider = mUnitGameObject.GetComponentInChildren<Collider>();
			if (collider != null)
			{
				switch (collider)
				{
					case CapsuleCollider capsuleCollider:
						mOriColliderRadius = capsuleCollider.radius;
						// Example: an OccupyRadius of 3 on a capsule of radius 1 saves 1 and sets
						// 3, so raycast touches cover the whole footprint.
						capsuleCollider.radius = UnitConfig.OccupyRadius;
						break;
					case SphereCollider sphereCollider:
						mOriColliderRadius = sphereCollider.radius;
						sphereCollider.radius = UnitConfig.OccupyRadius;
						break;
					default:
						D.I?.ErrorFormat("unsupported collider type: {0}", collider.GetType());
						break;
				}
			}

			// City units also get a fake-city HUD bound to the player's city; the generated ID is
			// kept so Destroy can hide it.
			if (UnitConfig.UnitType == GameCommon.Const.CUnitType.CITY)
			{
				mHudID = Singleton<IdGenerater>.Instance.GenerateId();
				UIHUDMapWidgets.ShowUnit(mHudID, HudTypes.FakeCity, new MapWidgetCityData
				{
					unitID = Logic.G.CityID,
					gameObject = mUnitGameObject,
				});
			}

			var dragHandler = mUnitGameObject.CheckAddComponent<RayCastDragHandler>();
			dragHandler.OnTouchStart += OnUnitTouchStart;
			dragHandler.OnDrag += OnUnitDrag;
			dragHandler.OnTouchUp += OnUnitTouchUp;

			var placeDataSize = UnitConfig.OccupyRadius;
			// Dividing by the object's scale keeps the marker's world size equal to the occupy
			// radius: a radius of 3 on a scale of 2 gives a local scale of 1.5.
			var underScale = new Vector3(placeDataSize / localScale.x, 1, placeDataSize / localScale.z);
			mUnderEffect = Singleton<EffectManager>.Instance.CreateEffect("DK_TeleportCityBkg", mUnitGameObject.transform, underScale);
			mUnderEffect.LocalPosition = Vector3.zero;
			mUnderEffect.LocalRotation = Quaternion.identity;
			RefreshPlaceHint();

			if (DragRange > 0)
			{
				// The range marker is parented to the unit's parent, not to the unit, so it stays
				// at TeleportCenter while the unit is dragged.
				mRangeEffect = Singleton<EffectManager>.Instance.CreateEffect("DK_TeleportCityBkg", mUnitGameObject.transform.parent, new Vector3(DragRange, 1, DragRange));
				mRangeEffect.LocalPosition = TeleportCenter;
				mRangeEffect.LocalRotation = Quaternion.identity;
				var sr = await mRangeEffect.GetComponentInChildrenAsync<SpriteRenderer>(token: cancellationToken);
				if (sr != null)
				{
					sr.color = Color.yellow;
				}
			}
		}

		private void OnUnitTouchStart(Vector2 position)
		{
			// Camera operation is switched off while the unit is touched so a drag does not also
			// pan the map; OnUnitTouchUp switches it back on.
			GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.SetCameraOperationEnable, false);
		}

		private void OnUnitDrag(Vector2 lastPosition, Vector2 curPosition)
		{
			var mainCamera = Logic.G.MainCamera;
			// Drag frames whose screen point cannot be mapped to the world are ignored.
			if (mainCamera == null || !UIHelper.ConvertScreenPositionToWorldPosition(curPosition, mainCamera, out var worldPos, out _))
			{
				return;
			}

			SetPosition(worldPos, false);
		}

		private void OnUnitTouchUp(Vector2 position)
		{
			GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.SetCameraOperationEnable, true);
		}
	}
}
