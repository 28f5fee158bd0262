/*
 * A MonoBehaviour for one placed piece that owns its visible model, its box colliders, its
 * placement conditions and its per-frame logic hooks. It creates child nodes on demand: Root, and
 * under it ExtraRoot and MeshColliderRoot. Root holds the main model and ExtraRoot a second model,
 * each with its own ModelLoadTools. Loading reads a prefab key from pieceBindData, waits for the
 * load, fits the piece collider to the model's BoxCollider, notifies IUnitTransform, then applies
 * any stored tiling. Awake picks up a child named "Model" as the default model unless the category
 * is in Constants.CreateCategory.
 */
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;
using System.Threading;
using Cysharp.Threading.Tasks;
using EasyBuildSystem.Features.Scripts.Extensions;
using TMPro;

namespace EasyBuildSystem.Features
{
	public class PieceBehaviour : BuildBehaviour
	{
		public PieceIDParser IDParser = new PieceIDParser();
		public readonly PieceBindData pieceBindData = new PieceBindData();
		[HideInInspector]
		public string category = "furniture";
		public Vector3 rotationAxis = Vector3.up * 90;
		public Vector3 rayDirection = Vector3.down;
		private List<ConditionBehaviour> mConditions = new List<ConditionBehaviour>();
		[System.NonSerialized]
		public List<ILogicUpdate> mUpdater = new List<ILogicUpdate>();
		[HideInInspector]
		public bool OnlyView;
		private IUnitTransform mUnitTransform;
		private ModelLoadTools mModelLoadTools;
		private ModelLoadTools mExtraLoadTools;
		private BelongBindBehaviour mdata;
		/// <summary>
		/// Size is measured once on first read and reused; later model changes do not update it.
		/// </summary>
		private Bounds? mMeshBound;
		private BoxCollider mMeshCollider;
		private BoxCollider mCollider;
		private Vector3 mLastPosition;
		private Vector3 mLastEulerAngles;
		private Vector3 mLastScale;
		private Transform prefabsRoot;
		private Transform mExtraRoot;
		private Transform mMeshColliderRoot;

		public override IDStaticParser StaticID => IDParser;
		public long ID => IDParser.ID;
		public CategoryName Category => (CategoryName)category;
		public IUnitSelect UnitSelect { get; private set; }
		/// <summary>
		/// OnlyView forces a collider even for categories in NotNeedColliderCategory.
		/// </summary>
		public bool IsUseCollider => OnlyView || !Constants.NotNeedColliderCategory.Contains(category);

		/// <summary>
		/// Created on first use with Root as parent, which also creates the Root node if needed.
		/// </summary>
		public ModelLoadTools ModelLoadTools => mModelLoadTools ??= new ModelLoadTools(Root);
		public bool IsExitsModel => ModelLoadTools.GameObject != null;

		public ModelLoadTools ExtraLoadTools => mExtraLoadTools ??= new ModelLoadTools(ExtraRoot);
		public IUnitTransform UnitTransform
		{
			get => mUnitTransform ?? (mUnitTransform = GetComponent<IUnitTransform>());
			private set => mUnitTransform = value;
		}
		public BelongBindBehaviour BelongData
		{
			get
			{
				// Searches children first and checks parents only when no child has one.
				GetBehaviourInChild(ref mdata);
				if (mdata == null)
				{
					GetBehaviourInParent(ref mdata);
				}
				return mdata;
			}
		}

		public bool ContainsRoom(int roomID)
		{
			var data = BelongData;
			return data != null && data.Contains(roomID);
		}

		public Bounds MeshBound
		{
			get
			{
				// The cached size is kept but centred on the current position on each read.
				mMeshBound ??= gameObject.GetChildrenBounds();
				var bounds = mMeshBound.Value;
				bounds.center = transform.position;
				return bounds;
			}
		}

		/// <summary>
		/// Unlike CheckMeshCollider, this always re-measures, and it reads the mesh bounds of the
		/// main model, so a model must be loaded first.
		/// </summary>
		public void TestMeshBound()
		{
			mMeshCollider = MeshColliderRoot.GetComponent<BoxCollider>();
			if (mMeshCollider == null)
			{
				mMeshCollider = MeshColliderRoot.gameObject.AddComponent<BoxCollider>();
			}
			var bounds = mModelLoadTools.GameObject.GetChildMeshBounds();
			mMeshCollider.center = bounds.center;
			mMeshCollider.size = bounds.size;
			MeshColliderRoot.rotation = Quaternion.identity;
		}
		
		public BoxCollider MeshCollider
		{
			get
			{
				CheckMeshCollider();
				return mMeshCollider;
			}
		}
		/// <summary>
		/// Reuses an existing collider untouched; a new one is fitted only if a model is loaded,
		/// otherwise it keeps Unity's default size.
		/// </summary>
		private void CheckMeshCollider()
		{
			if (mMeshCollider != null)
			{
				return;
			}

			mMeshCollider = MeshColliderRoot.GetComponent<BoxCollider>();
			if (mMeshCollider != null)
			{
				return;
			}

			mMeshCollider = MeshColliderRoot.gameObject.AddComponent<BoxCollider>();
			if (ModelLoadTools.GameObject == null)
			{
				return;
			}

			var bounds = mModelLoadTools.GameObject.GetChildMeshBounds();
			mMeshCollider.center = bounds.center;
			mMeshCollider.size = bounds.size;
			MeshColliderRoot.rotation = Quaternion.identity;
		}
		public BoxCollider Collider
		{
			get
			{
				if (IsUseCollider)
				{
					CheckCollider();
				}
				// Null when no collider is used and none was created before.
				return mCollider;
			}
		}
		/// <summary>
		/// With reset, the component is looked up again; only a newly added collider is sized from
		/// child bounds, and an existing one keeps its size.
		/// </summary>
		public void CheckCollider(bool reset = false)
		{
			if (mCollider == null || reset)
			{
				mCollider = gameObject.GetComponent<BoxCollider>();

				if (mCollider == null)
				{
					mCollider = gameObject.AddComponent<BoxCollider>();

					var bounds = gameObject.GetChildrenBounds();
					mCollider.size = bounds.size;
					mCollider.center = bounds.center;
				}
			}
		}

		public bool Active
		{
			get => gameObject.activeSelf;
			set
			{
				if (gameObject.activeSelf != value)
				{
					gameObject.SetActive(value);
					if (value)
					{
						// Turning the piece on rewinds both models' animations to the start.
						ResetAnimation();
					}
				}
			}
		}

		public Vector3 Position
		{
			get => transform.position;
			set
			{
				if(transform.position != value)
					transform.position = value;
			}
		}

		public Vector3 Min
		{
			get
			{
				// Without a collider, Min falls back to the pivot position.
				if (Collider != null)
				{
					return Collider.bounds.min;
				}
				return Position;
			}
			set
			{
				if (Collider == null)
				{
					Position = value;
					return;
				}
				//height needn't care
				BoundCalculator.GetBounds(Collider, out var min, out _);
				min.y = 0;
				// Only the horizontal part of the min is subtracted, so value.y becomes the
				// position's y unchanged.
				Position = value - min;
			}
		}

		public void ResetCondition()
		{
			mConditions.Clear();

			// Helper components for the category are added before the lookups below, so
			// conditions, selection and transform see them.
			PieceManager.AddHelperComponent(gameObject, Category);
			gameObject.GetComponents(mConditions);
			UnitSelect = GetComponent<IUnitSelect>();
			UnitTransform = GetComponent<IUnitTransform>();
		}
		private void Awake()
		{
			if (BuildManager.Internal == null)
			{
				return;
			}

			// Categories in CreateCategory skip the default model and condition setup here.
			if (Constants.CreateCategory.Contains(Category.FurnitureCategory) == false)
			{
				var t = gameObject.FindByFullPath("Model");
				if (t != null)
				{
					ModelLoadTools.SetDefaultModel(t.gameObject);
					ModelLoadTools.LoadModelAsync("Model", token: gameObject.GetCancellationTokenOnDestroy()).Forget();
				}
				ResetCondition();
			}
		}

		private void Update()
		{
			if (mUpdater == null || mUpdater.Count == 0)
			{
				return;
			}

			mUpdater.ForEach(t =>
			{
				t.LogicUpdate();
			});
		}

		private void OnDestroy()
		{
			BuildManager.EMgr?.FireEvent(GameEvent.TEventType.OnPieceDestroyed, this);
			GetManager<PieceManager>()?.Remove(this);
		}

		public bool CheckExternalPlacementConditions()
		{
			// TrueForAll returns true on an empty list, so a piece with no conditions always
			// passes.
			return mConditions.TrueForAll(t => t.CheckForPlacement());
		}

		public void SetColliderSize(float x, float y)
		{
			if (!IsUseCollider)
			{
				return;
			}

			Vector3 size;
			// Floors scale by the per-cell size of area 1; other pieces halve the inputs, e.g. 4
			// by 2 becomes 2 by 1.
			if (Category == FurnitureCategory.floor)
			{
				var area = GetManager<AreaManager>().GetAreaByID(1);
				x *= area.perSize.x;
				y *= area.perSize.y;
			}
			else
			{
				x *= 0.5f;
				y *= 0.5f;
			}
			
			size = new Vector3(x, MeshBound.size.y, y);
			// A flat or empty model would give height 0, so it becomes 1.
			size.y = size.y > 0 ? size.y : 1;
			Collider.size = size;
		}

		public void UpdateSelect( bool bForce = true)
		{
			if (UnitSelect != null)
			{
				// With bForce false, the update is skipped while position, rotation and scale are
				// approximately unchanged.
				if (!bForce && IsApproximatelyVector3(mLastPosition, transform.position) && IsApproximatelyVector3(mLastEulerAngles, transform.eulerAngles) && IsApproximatelyVector3(mLastScale, transform.localScale))
				{
					return;
				}
				mLastScale = transform.localScale;
				mLastPosition = transform.position;
				mLastEulerAngles = transform.eulerAngles;
				UnitSelect.UpdateSelect();
			}
		}

		private bool IsApproximatelyVector3(Vector3 a, Vector3 b)
		{
			return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
		}

		public GameObject CurrentPrefabs => ModelLoadTools.GameObject;
		public bool IsDefault => ModelLoadTools.IsDefaultModel;
		public string CurrentPrefabsDk => ModelLoadTools.CurrentPrefabsDk;

		public Transform Root
		{
			get
			{
				if (prefabsRoot == null)
				{
					prefabsRoot = CheckNode("Root", transform);
				}

				return prefabsRoot;
			}
		}

		public Transform ExtraRoot
		{
			get
			{
				if (mExtraRoot == null)
				{
					mExtraRoot = CheckNode("ExtraRoot", Root);
				}

				return mExtraRoot;
			}
		}

		public Transform MeshColliderRoot
		{
			get
			{
				if (mMeshColliderRoot == null)
				{
					mMeshColliderRoot = CheckNode("MeshColliderRoot", Root);
				}

				return mMeshColliderRoot;
			}
		}

		private Transform CheckNode(string nodeName, Transform parent)
		{
			var node = parent.Find(nodeName);
			if (node == null)
			{
				node = new GameObject(nodeName).transform;
				node.SetParent(parent);
				node.localPosition = Vector3.zero;
				node.localRotation = Quaternion.identity;
				node.localScale = Vector3.one;
			}

			return node;
		}

		public async UniTask<GameObject> LoadModelAsync(CancellationToken token = default)
		{
			var dk = pieceBindData.GetPrefabsDk(Category);
			var obj = await ModelLoadTools.LoadModelAsync(dk, token);
			// Must follow the await, so the collider and the transform handler see the new model.
			ResetCollider();
			UnitTransform?.LoadUpdate();
			if (pieceBindData.GetMaterialTilingAndOffset(Category, out var tilingAndOffset, out var uvSign))
			{
				// Tiling goes on after loading, since ChangeTilingAndOffset works on the renderers
				// of the model currently set.
				ModelLoadTools.MaterialTools.ChangeTilingAndOffset(tilingAndOffset, uvSign);
			}

			return obj;
		}

		public void LoadModel()
		{
			LoadModelAsync(gameObject.GetCancellationTokenOnDestroy()).Forget();
		}

		public void ResetCollider()
		{
			var obj = ModelLoadTools.GameObject;
			if (obj == null)
			{
				return;
			}

			var c = obj.GetComponent<BoxCollider>();
			if (c == null)
			{
				return;
			}

			if (!IsUseCollider)
			{
				return;
			}

			var col = Collider;
			// Height and centre come from the model's own BoxCollider, while the x and z size set
			// by SetColliderSize are kept.
			col.size = new Vector3(col.size.x, c.size.y, col.size.z);
			col.center = c.center;
		}

		public async UniTask<GameObject> ChangePrefabs(PieceBindData newData, CancellationToken token = default)
		{
			var dk = newData.GetPrefabsDk(Category);
			var obj = await ModelLoadTools.LoadModelAsync(dk, token);
			// The piece may be destroyed during the await; the rest is skipped then.
			if (GARBEZO.Common.IsDestroyed(this)) return null;
			ResetCollider();
			UnitTransform?.LoadUpdate();
			return obj;
		}

		public void ChangePrefabs(string dk)
		{
			ModelLoadTools.LoadModelAsync(dk, token: gameObject.GetCancellationTokenOnDestroy(), onFinish: () =>
			{
				CheckPillarRelief();
				// This runs after the async load completes, so it sees the new model.
				UnitTransform?.LoadUpdate();
			}).Forget();
		}

		private void CheckPillarRelief()
		{
			if (Category == FurnitureCategory.pillar)
			{
				// Only pillars notify the PillarManager.
				this.GetManager<PillarManager>().CheckReliefVisible(this);
			}
		}

		public void ChangeMaterialColor(Color color)
		{
			ModelLoadTools.MaterialTools.ChangeMaterialColor(color);
		}

		public void ChangeMaterialEdgeGlowing()
		{
			ModelLoadTools.MaterialTools.ChangeMaterialEdgeGlowing();
		}

		public void ResetMaterial()
		{
			ModelLoadTools.MaterialTools.ResetMaterial();
		}

		public void ResetAnimation()
		{
			ExtraLoadTools.AnimationTools.ResetAnimation(0);
			ModelLoadTools.AnimationTools.ResetAnimation(0);
		}

		public async UniTask<GameObject> AddExtraModel(string rootName, string dk, string animName, CancellationToken token = default)
		{
			// ExtraRoot moves to the mount point before the load, so the extra model arrives in
			// place.
			CopyTransform(rootName);
			var obj = await ExtraLoadTools.LoadModelAsync(dk, token);
			ExtraLoadTools.AnimationTools.PlayAnim(animName, 0);
			// The main model's animation is rewound to frame 0 while the extra one plays.
			ModelLoadTools.AnimationTools.ResetAnimation(0);
			return obj;
		}

		private void CopyTransform(string rootName)
		{
			// Without a mount point found in a child, ExtraRoot keeps its current pose.
			if (!(ModelLoadTools.EffectTools.GetMountPoint(rootName) is { FoundInChild: true } r) || r.Transform == null)
			{
				return;
			}

			var t = ExtraRoot;
			t.position = r.Transform.position;
			t.rotation = r.Transform.rotation;
			t.localScale = Vector3.one;
		}
	}
}
