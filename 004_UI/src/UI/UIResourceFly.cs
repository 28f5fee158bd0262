/*
 * Implements the fly animation and the instance pooling behind the UIResourceFly window. Each
 * category widget starts one async task per icon. The task takes a slot from InstancePool, moves
 * it in a burst to a random offset and then to the target, releases the slot, and counts down a
 * shared Cluster to fire the end callbacks. InstancePool keeps one Container of up to ten slots
 * per category; its Update, driven by the window, shows waiting slots and creates missing
 * instances from a template one per call. Effect is a slot handle whose methods do nothing until
 * its instance exists, which is why the animation loops keep retrying the refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GARBEZO;
using GARBEZO.Collections;
using System.Linq;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Pool;
using GameCommon.Cfg;
using GameEvent;
using EasyBuildSystem.Features.Scripts.Extensions;

namespace UI
{
	[UIDescribe("Assets/Res/UI/Prefab/Public/UIResourceFly.prefab", "Floats", default(UILabel))]
	[Identifier(1971463499)]
	public partial class UIResourceFly : UIBase,
		IUpdate
	{
		/// <summary>
		/// Called by OnResChanged with the resource ID, the change in count and the change reason.
		/// Returning true consumes the change, so no later handler runs and no automatic fly plays.
		/// </summary>
		public delegate bool ResChangeHandler(int resID, int amount, string reason);

		/// <summary>
		/// One fly lane per category. It owns the fly root whose children the pool uses as
		/// instances, and it runs both the per-icon and the group animations.
		/// </summary>
		[UINodeDescribe(typeof(UIResourceFly), "content/Root/Gold")]
		private class UIResourceFlyCategory : UIWidget
		{
			public int Category { get; init; }
			public InstancePool Pool { get; init; }
			private GameObject mGoFlyRoot;
			public GameObject GoFlyRoot => mGoFlyRoot;
			/// <summary>
			/// FlyAsync and FlyGroupAsync read the offset ranges, phase times and curves from this
			/// config.
			/// </summary>
			UIResourceFlyAnimConfig mAnimConfig;
			/// <summary>
			/// Items from the most recent group refresh; BindItemData indexes into this list.
			/// </summary>
			List<(int id, long count)> mItems = new();

			public UIResourceFlyCategory() { }
			public UIResourceFlyCategory(GameObject go) { base.GameObject = go; }
			private void OnAutoLoad()
			{
				mGoFlyRoot = mGo.FindByFullPath("FlyRoot");
			}


			protected override void OnLoad()
			{
				OnAutoLoad();
				mAnimConfig = mGo.GetComponent<UIResourceFlyAnimConfig>();
			}


			public Transform FlyRootTransform => mGoFlyRoot.transform;

			/// <summary>
			/// Only fills a missing config, so a UIResourceFlyAnimConfig on the node itself wins
			/// over the window one.
			/// </summary>
			public void TrySetAnimConfig(UIResourceFlyAnimConfig config)
			{
				if (mAnimConfig == null)
				{
					mAnimConfig = config;
				}
			}

			/// <summary>
			/// All icons share one Cluster, so allEnd fires once, after the last counted icon.
			/// Delays cycle every five icons: seven icons wait 0, 0.1, 0.2, 0.3, 0.4, 0 and 0.1
			/// seconds before phase two.
			/// </summary>
			public void Fly(Vector3 startPos, Vector3 endPos, int flyCount, int itemID, long itemAmount,
				Action onAnyFlyEnd, Action onAllFlyEnd, string animID)
			{
				var cluster = new Cluster
				{
					left = flyCount,
					anyEnd = onAnyFlyEnd,
					allEnd = onAllFlyEnd
				};

				for (int i = 0; i < flyCount; ++i)
				{
					var delay = i % 5 * 0.1f;
					FlyAsync(startPos, endPos, itemID, itemAmount, delay, cluster, animID).Forget();
				}
			}

			/// <summary>
			/// If the container is full, the handle has index -1. Nothing is drawn, but the timing
			/// and the callbacks still run.
			/// </summary>
			async UniTaskVoid FlyAsync(Vector3 startPos, Vector3 endPos, int itemID, long itemAmount, float delay,
				Cluster cluster, string animID)
			{
				var effect = Pool.Acquire(Category);

				// === Phase One: Burst into the air ===
				var offSetValueX = UnityEngine.Random.Range(mAnimConfig.posXRandomRange.x, mAnimConfig.posXRandomRange.y);
				var offSetValueY = UnityEngine.Random.Range(mAnimConfig.posYRandomRange.x, mAnimConfig.posYRandomRange.y);

				// 目标中点
				var pos = new Vector3(startPos.x + offSetValueX, startPos.y + offSetValueY, startPos.z);
				// Phase one has no delay and carries animID. Phase two waits the staggered delay
				// and passes null for animID, so the animation is not started again.
				await AnimateAsync(effect, itemID, itemAmount, startPos, pos, 0, mAnimConfig.onePhaseTime,
					mAnimConfig.onePhaseCurve, animID);
				await AnimateAsync(effect, itemID, itemAmount, pos, endPos, delay, mAnimConfig.twoPhaseTime,
					mAnimConfig.twoPhaseCurve, null);
				// Read before Release. If the fly root is no longer active in the hierarchy, this
				// icon fires no callback and is not counted toward allEnd.
				bool wasActive =
					mGoFlyRoot != null && mGoFlyRoot.activeInHierarchy;
				Pool.Release(Category, effect);

				if (wasActive)
				{
					cluster.anyEnd?.Invoke();
					cluster.left--;
					if (cluster.left == 0)
					{
						cluster.allEnd?.Invoke();
					}
				}
			}

			/// <summary>
			/// Snaps to beginPos, then each frame moves along the curve with t clamped to 0..1.
			/// LerpUnclamped lets curve values outside 0..1 overshoot the segment, and z is pinned
			/// to endPos.z. A duration of 0 or less skips the loop and leaves the icon at beginPos.
			/// </summary>
			async UniTask AnimateAsync(InstancePool.Effect effect, int itemID, long itemAmount, Vector3 beginPos, Vector3 endPos, float delay, float duration, AnimationCurve curve, string animID)
			{
				if (delay > 0)
				{
					await UniTask.Delay(TimeSpan.FromSeconds(delay));
				}

				effect.SetPosition(Pool, beginPos);
				// Returns false while Container.Update has not yet created this slot's instance,
				// so the refresh is retried every frame until it succeeds.
				var refreshed = effect.Refresh(Pool, itemID, itemAmount, animID);

				float elapsed = 0;
				while (elapsed < duration)
				{
					await UniTask.NextFrame();
					elapsed += Time.deltaTime;
					float t = Mathf.Clamp01(elapsed / duration);
					var position = Vector3.LerpUnclamped(beginPos, endPos, curve.Evaluate(t));
					position.z = endPos.z;
					effect.SetPosition(Pool, position);

					if (!refreshed)
					{
						refreshed = effect.Refresh(Pool, itemID, itemAmount, animID);
					}
				}
			}

			/// <summary>
			/// A group is a single icon that shows all the items, so the cluster starts at 1. More
			/// than ten items are logged as an error but still flown.
			/// </summary>
			public void FlyGroup(Vector3 startPos, Vector3 endPos, List<(int id, long amount)> items, Action onAnyFlyEnd, Action onAllFlyEnd, string animID)
			{
				var cluster = new Cluster
				{
					left = 1,
					anyEnd = onAnyFlyEnd,
					allEnd = onAllFlyEnd
				};

				if (items.Count > 10)
				{
					D.I?.ErrorFormat("FlyGroup: items count {0} exceeds limit", items.Count);
				}

				FlyGroupAsync(startPos, endPos, items, 0f, cluster, animID).Forget();
			}

			async UniTaskVoid FlyGroupAsync(Vector3 startPos, Vector3 endPos, List<(int id, long amount)> items, float delay,
				Cluster cluster, string animID)
			{
				var effect = Pool.Acquire(Category);

				// === Phase One: Burst into the air ===
				var offSetValueX = UnityEngine.Random.Range(mAnimConfig.posXRandomRange.x, mAnimConfig.posXRandomRange.y);
				var offSetValueY = UnityEngine.Random.Range(mAnimConfig.posYRandomRange.x, mAnimConfig.posYRandomRange.y);

				// 目标中点
				var pos = new Vector3(startPos.x + offSetValueX, startPos.y + offSetValueY, startPos.z);
				// Only phase one passes animID and RefreshChildGroup, so the child items are built
				// once, when the instance first becomes available.
				await AnimateGroupAsync(effect, items, startPos, pos, 0, mAnimConfig.onePhaseTime,
					mAnimConfig.twoPhaseCurve, animID, RefreshChildGroup);
				await AnimateGroupAsync(effect, items, pos, endPos, delay, mAnimConfig.twoPhaseTime,
					mAnimConfig.twoPhaseCurve, null, null);
				bool wasActive =
					mGoFlyRoot != null && mGoFlyRoot.activeInHierarchy;
				Pool.Release(Category, effect);

				if (wasActive)
				{
					cluster.anyEnd?.Invoke();
					cluster.left--;
					if (cluster.left == 0)
					{
						cluster.allEnd?.Invoke();
					}
				}
			}

			async UniTask AnimateGroupAsync(InstancePool.Effect effect, List<(int id, long amount)> items, Vector3 beginPos, Vector3 endPos, float delay, float duration, AnimationCurve curve,
				string animID, Action<ChildGroupController, List<(int id, long amount)>> refreshChildGroup)
			{
				if (delay > 0)
				{
					await UniTask.Delay(TimeSpan.FromSeconds(delay));
				}

				effect.SetPosition(Pool, beginPos);
				var refreshed = effect.RefreshGroup(Pool, items, animID, refreshChildGroup);

				float elapsed = 0;
				while (elapsed < duration)
				{
					await UniTask.NextFrame();
					elapsed += Time.deltaTime;
					float t = Mathf.Clamp01(elapsed / duration);
					var position = Vector3.LerpUnclamped(beginPos, endPos, curve.Evaluate(t));
					position.z = endPos.z;
					effect.SetPosition(Pool, position);

					if (!refreshed)
					{
						refreshed = effect.RefreshGroup(Pool, items, animID, refreshChildGroup);
					}
				}
			}

			/// <summary>
			/// Stores the list for BindItemData, then sizes the child group so each child is bound
			/// to the item at its own index.
			/// </summary>
			private void RefreshChildGroup(ChildGroupController childGroup, List<(int id, long amount)> items)
			{
				mItems = items;
				childGroup.AddRefreshBarEvent<UIItemTemplate>(BindItemData);
				childGroup.RefreshChildCount(items.Count);
			}

			void BindItemData(int index, UIItemTemplate model)
			{
				var (id, amount) = mItems[index];
				model.Refresh(id, amount, 0);
			}
			Utils.Bezierd CreateBezier(Vector3 startPos, Vector3 endPos)
			{
				var mid = (startPos + endPos) * 0.5f;
				return new Utils.Bezierd(startPos, mid, Vector3.zero, endPos);
			}
			/// <summary>
			/// A reference type, so every icon task started by one Fly call decrements the same
			/// counter.
			/// </summary>
			private class Cluster
			{
				public int left;
				public Action anyEnd;
				public Action allEnd;
			}
		}

		/// <summary>
		/// Fixed-size set of slots built over one root's children. The first child is the template,
		/// and any further children are reused as ready-made instances. A slot goes from hide to
		/// wait-show on Acquire, to show in Update, and back to hide on Release.
		/// </summary>
		private class Container
		{
			readonly GameObject Root;
			readonly GameObject Template;
			readonly GameObject[] Instances = new GameObject[CAPACITY];
			readonly int[] State = new int[CAPACITY];
			int mInstantiatedCount;
			int mActiveCount;

			const int STATE_HIDE = 0;
			const int STATE_WAIT_SHOW = 1;
			const int STATE_SHOW = 2;
			public const int CAPACITY = 10;

			/// <summary>
			/// Every child is hidden. Example: a root with 4 children uses child 0 as the template
			/// and children 1 to 3 as slots 0 to 2, so mInstantiatedCount is 3. With no children
			/// the count is 0.
			/// </summary>
			public Container(GameObject root)
			{
				var rootTransform = root.transform;
				GameObject template = null;

				var childCount = rootTransform.childCount;

				for (var i = 0; i < childCount; ++i)
				{
					var child = rootTransform.GetChild(i).gameObject;
					child.SetActive(false);

					if (template == null)
					{
						template = child;
					}

					if (i > 0)
					{
						Instances[i - 1] = child;
					}
				}

				mInstantiatedCount = Mathf.Max(childCount - 1, 0);
				Root = root;
				Template = template;
			}

			/// <summary>
			/// Each call shows at most one waiting slot that already has an instance. It then
			/// creates at most one new instance, for slot mInstantiatedCount, when any slot from
			/// there on is waiting. Returns true only when neither happened, which lets
			/// InstancePool stop updating this category.
			/// </summary>
			public bool Update()
			{
				var finished = true;
				for (var i = 0; i < mInstantiatedCount; ++i)
				{
					if (State[i] == STATE_WAIT_SHOW)
					{
						State[i] = STATE_SHOW;
						Instances[i].SetActive(true);
						finished = false;
						break;
					}
				}

				// Instantiates only slot mInstantiatedCount, and keeps going while any slot at or
				// above it is still waiting to be shown.
				if (mInstantiatedCount < CAPACITY &&
				    Array.IndexOf(State, STATE_WAIT_SHOW, mInstantiatedCount) >= 0)
				{
					var go = Root.AddChild(Template);
					Instances[mInstantiatedCount] = go;

					// The new instance is shown only if its own slot is waiting. If a later slot
					// is waiting instead, it stays hidden and creation continues on later calls.
					if (State[mInstantiatedCount] == STATE_WAIT_SHOW)
					{
						go.SetActive(true);
						State[mInstantiatedCount] = STATE_SHOW;
					}
					else
					{
						go.SetActive(false);
					}

					++mInstantiatedCount;
					finished = false;
				}

				return finished;
			}

			/// <summary>
			/// Takes the lowest hidden slot and marks it waiting, or returns -1 when all ten are
			/// active. The chosen slot may not have an instance yet.
			/// </summary>
			public int Acquire()
			{
				var index = -1;
				if (mActiveCount < CAPACITY)
				{
					for (var i = 0; i < CAPACITY; ++i)
					{
						if (State[i] == STATE_HIDE)
						{
							index = i;
							break;
						}
					}
				}

				if (index >= 0)
				{
					++mActiveCount;
					State[index] = STATE_WAIT_SHOW;
				}

				return index;
			}

			/// <summary>
			/// Out-of-range indexes, including the -1 from a failed Acquire, are ignored. Releasing
			/// a slot that is already hidden logs an error and leaves mActiveCount unchanged.
			/// </summary>
			public void Release(int index)
			{
				if (index < 0 || index >= CAPACITY)
				{
					return;
				}

				if (State[index] == STATE_HIDE)
				{
					D.I?.ErrorFormat("Release: index {0} is not active", index);
					return;
				}

				State[index] = STATE_HIDE;
				--mActiveCount;
				var instance = Instances[index];
				if (instance != null)
				{
					instance.SetActive(false);
				}
			}

			public GameObject GetInstance(int index)
			{
				return Instances[index];
			}
		}

		/// <summary>
		/// Maps each category to its Container and tracks which categories still have show or
		/// create work pending.
		/// </summary>
		private class InstancePool
		{
			readonly GARBEZO.Collections.OrderedDictionary<int, Container> Containers = new();
			/// <summary>
			/// Filled by Acquire and drained by Update once a container reports it has nothing left
			/// to do.
			/// </summary>
			readonly HashSet<int> UpdateCategories = new();

			public void Register(int category, GameObject root)
			{
				Container container = new Container(root);
				Containers.Add(category, container);
			}

			/// <summary>
			/// Adds the category to the update set even when the container was full. An
			/// unregistered category gets a handle with index -1.
			/// </summary>
			public Effect Acquire(int category)
			{
				if (Containers.TryGetValue(category, out var container))
				{
					var index = container.Acquire();
					UpdateCategories.Add(category);
					return new Effect { category = category, index = index };
				}

				return new Effect { category = category, index = -1 };
			}

			public void Release(int category, Effect effect)
			{
				if (Containers.TryGetValue(category, out var container))
				{
					container.Release(effect.index);
				}
			}

			public void Update()
			{
				if (UpdateCategories.Count == 0)
				{
					return;
				}

				// Finished categories are collected first and removed afterwards, because a
				// HashSet cannot be modified while it is being enumerated.
				using var finishedDisposer = HashSetPool<int>.Get(out var finishedCategories);
				foreach (var updateCategory in UpdateCategories)
				{
					if (Containers[updateCategory].Update())
					{
						finishedCategories.Add(updateCategory);
					}
				}

				if (finishedCategories.Count > 0)
				{
					foreach (var finishedCategory in finishedCategories)
					{
						UpdateCategories.Remove(finishedCategory);
					}
				}
			}

			/// <summary>
			/// Slot handle passed by value. Every method rechecks the index, the container and the
			/// instance, so a handle with index -1 or a not-yet-created instance simply does
			/// nothing.
			/// </summary>
			public struct Effect
			{
				public int category;
				public int index;

				/// <summary>
				/// Returns false until an instance exists. Once it does, the ItemUnitView shows the
				/// item and, if an animID is given, the UIAnimation plays it.
				/// </summary>
				public bool Refresh(InstancePool instancePool, int itemID, long itemAmount, string animID)
				{
					int idx = index;
					if (idx < 0 || idx >= Container.CAPACITY)
					{
						return false;
					}

					if (!instancePool.Containers.TryGetValue(category, out var container))
					{
						return false;
					}

					var go = container.GetInstance(index);
					if (go == null)
					{
						return false;
					}

					if (go.TryGetComponent<ItemUnitView>(out var itemUnitView))
					{
						itemUnitView.Refresh(itemID, itemAmount, 0);
					}
				   
					if (!string.IsNullOrEmpty(animID) && go.TryGetComponent<UIAnimation>(out var uiAnimation))
					{
						uiAnimation.PlayAnimAsync(animID).Forget();
					}
					return true;
				}

				
				/// <summary>
				/// Same checks as Refresh. The child group is filled only when the instance has a
				/// ChildGroupController and a callback is passed.
				/// </summary>
				public bool RefreshGroup(InstancePool instancePool, List<(int id, long amount)> items, string animID,
					Action<ChildGroupController, List<(int id, long amount)>> refreshChildGroup)
				{
					int idx = index;
					if (idx < 0 || idx >= Container.CAPACITY)
					{
						return false;
					}

					if (!instancePool.Containers.TryGetValue(category, out var container))
					{
						return false;
					}

					var go = container.GetInstance(index);
					if (go == null)
					{
						return false;
					}

					if (go.TryGetComponent<ChildGroupController>(out var childGroup) && refreshChildGroup != null)
					{
						refreshChildGroup.Invoke(childGroup, items);
					}
					
					if (!string.IsNullOrEmpty(animID) && go.TryGetComponent<UIAnimation>(out var uiAnimation))
					{
						uiAnimation.PlayAnimAsync(animID).Forget();
					}
					return true;
				}

				public void SetPosition(InstancePool instancePool, Vector3 position)
				{
					int idx = index;
					if (idx < 0 || idx >= Container.CAPACITY)
					{
						return;
					}

					if (!instancePool.Containers.TryGetValue(category, out var container))
					{
						return;
					}

					var go = container.GetInstance(index);
					if (go != null)
					{
						go.transform.position = position;
					}
				}
			}
		}

		/// <summary>
		/// Bound by OnAutoLoad from fixed paths under content/Root.
		/// </summary>
		protected GameObject mGoGold;
		protected GameObject mGoGem;
		protected GameObject mGoEnergy;
		protected GameObject mGoItem;
		protected GameObject mGoDailyTaskScore;
		protected GameObject mGoInvertory;
		protected GameObject mGoPower;
		protected GameObject mGoHero;
		protected GameObject mGoHeroPiece;
		protected GameObject mGoPlayerHead;
		protected GameObject mGoGroupItem;
		
		protected UIResourceReasonConfig mUIResourceReasonConfigContent;
		protected UIResourceFlyAnimConfig mFlyAnimConfig;
		
		/// <summary>
		/// Resolves the nodes and config components. OnLoad calls it before any category is added.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoGold = this.GameObject.FindByFullPath("content/Root/Gold");
			mGoGem = this.GameObject.FindByFullPath("content/Root/Gem");
			mGoEnergy = this.GameObject.FindByFullPath("content/Root/Energy");
			mGoItem = this.GameObject.FindByFullPath("content/Root/Item");
			mGoDailyTaskScore = this.GameObject.FindByFullPath("content/Root/DailyTaskScore");
			mGoInvertory = this.GameObject.FindByFullPath("content/Root/Invertory");
			mGoPower = this.GameObject.FindByFullPath("content/Root/Power");
			mGoHero = this.GameObject.FindByFullPath("content/Root/Hero");
			mGoHeroPiece = this.GameObject.FindByFullPath("content/Root/HeroPiece");
			mGoPlayerHead = this.GameObject.FindByFullPath("content/Root/PlayerHead");
			mGoGroupItem = this.GameObject.FindByFullPath("content/Root/GroupItem");
			mUIResourceReasonConfigContent = this.GameObject.GetComponent<UIResourceReasonConfig>("content");
			mFlyAnimConfig = this.GameObject.GetComponent<UIResourceFlyAnimConfig>("content");
		}
	}
}
