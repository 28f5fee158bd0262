/*
 * Loads one model at a time under a fixed root, either from the GameObjectPool by key or, for the
 * key "Model", from a preset default object that is only shown and hidden. Each load releases the
 * current model first, records the new key, and after the await checks that the key is still
 * current before adopting the object. Adopting reparents the model, disables its colliders and
 * NavMeshAgents, and passes it to the material, effect and animation helpers. Releasing undoes
 * this and returns the object to the pool or hides it.
 */
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using Services.Pool.UObjectPool;
using UnityEngine;
using UnityEngine.AI;
using System.Threading;
using System;

namespace EasyBuildSystem.Features
{
	public class ModelLoadTools
	{
		private ModelLoadMaterialTools mModelLoadMaterialTools = new ModelLoadMaterialTools();
		private ModelLoadAnimationTools mModelLoadAnimationTools = new ModelLoadAnimationTools();
		private ModelLoadEffectTools mModelLoadEffectTools = new ModelLoadEffectTools();
		private GameObject mGameObject;
		private string mModelDk;
		private Transform mRoot;
		private string currentPrefabsDk;
		private GameObject mDefaultModel;

		public ModelLoadTools(Transform root)
		{
			mRoot = root.transform;
		}

		public async UniTask<GameObject> LoadModelAsync(string dk, CancellationToken token = default, Action onFinish = null)
		{
			// Asking again for the current key reuses the current object; while that key is still
			// loading, this returns the field as it stands.
			if (dk == currentPrefabsDk)
			{
				return mGameObject;
			}

			ReleaseModel();

			currentPrefabsDk = dk;

			// The default model is never pooled; it needs SetDefaultModel to have run first.
			if (dk == "Model")
			{
				OnLoadComplete(mDefaultModel, dk);
				onFinish?.Invoke();
				return mDefaultModel;
			}

			// The old model is already released, so an empty key leaves nothing loaded.
			if (string.IsNullOrEmpty(dk))
			{
				return null;
			}

			// OnLoadComplete decides whether this result is kept, because the key may have changed
			// during the await.
			var obj = await GameObjectPool.Instance.GetWithDisplayKeyAsync(dk, cancellationToken: token);
			OnLoadComplete(obj, dk);
			onFinish?.Invoke();
			return obj;
		}

		public void ReleaseModel()
		{
			if (mGameObject == null)
			{
				currentPrefabsDk = null;
				return;
			}

			// NavMeshAgents are switched back on before the object leaves, because LoadCollider
			// turned them off.
			var navs = mGameObject.GetComponentsInChildren<NavMeshAgent>(true);
			if (navs != null)
			{
				foreach (var nav in navs)
				{
					nav.enabled = true;
				}
			}

			mModelLoadEffectTools?.Clear();

			mModelLoadMaterialTools?.Clear();

			mModelLoadAnimationTools?.Clear();

			// The default object is hidden rather than pooled, since it was never taken from the
			// pool.
			if (currentPrefabsDk == "Model")
			{
				mDefaultModel.SetActive(false);
			}
			else
			{
				GameObjectPool.Instance.Release(mGameObject);
			}

			mGameObject = null;
			currentPrefabsDk = null;
		}

		private void OnLoadComplete(GameObject obj, string dk)
		{
			// A newer request replaced this load, or another load of the same key already finished,
			// so this result is given back at once.
			if (dk != currentPrefabsDk || mGameObject != null)
			{
				if (dk == "Model")
				{
					obj.SetActive(false);
				}
				else
				{
					GameObjectPool.Instance.Release(obj);
				}

				return;
			}

			mGameObject = obj;
			var trans = obj.transform;
			// Hidden while it is reparented, then shown again.
			mGameObject.SetActive(false);
			trans.SetParent(mRoot);
			mGameObject.SetActive(true);
			if (dk != "Model")
			{
				trans.localPosition = Vector3.zero;
				trans.localRotation = Quaternion.identity;
				trans.localScale = Vector3.one;
				// Pooled prefabs get an identity pose under the root and lose any PieceBehaviour
				// of their own, removed at once with DestroyImmediate.
				var piece = obj.GetComponent<PieceBehaviour>();
				if (piece != null)
				{
					UnityEngine.Object.DestroyImmediate(piece);
				}
			}
			else
			{
				// The default model keeps its world pose instead of being reset.
				trans.SetParent(mRoot, true);
			}

			// Must run before the helpers get the model, so colliders and agents are already off.
			LoadCollider();

			mModelLoadMaterialTools.SetModel(mGameObject, BuildManager.Internal.SpecialCacheMaterial);

			mModelLoadEffectTools.SetModel(mGameObject);

			mModelLoadAnimationTools.SetModel(mGameObject);

			obj.SetActive(true);
		}

		public void SetDefaultModel(GameObject defaultModel)
		{
			mDefaultModel = defaultModel;
		}

		private void LoadCollider()
		{
			using var _ = ListPool<Collider>.Get(out var cols);
			mGameObject.transform.GetComponentsInChildren(true, cols);
			foreach (var c in cols)
			{
				c.enabled = false;
			}

			var navs = mGameObject.GetComponentsInChildren<NavMeshAgent>(true);
			if (navs != null)
			{
				foreach (var nav in navs)
				{
					nav.enabled = false;
				}
			}
		}

		public ModelLoadMaterialTools MaterialTools => mModelLoadMaterialTools;
		public ModelLoadAnimationTools AnimationTools => mModelLoadAnimationTools;
		public ModelLoadEffectTools EffectTools => mModelLoadEffectTools;
		public GameObject GameObject => mGameObject;

		public bool IsDefaultModel => currentPrefabsDk == "Model";

		public string CurrentPrefabsDk => currentPrefabsDk;
	}
}
