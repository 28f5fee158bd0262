/*
 * Runs per-frame callbacks on registered objects in three separate groups, one each for
 * IFixedUpdate, IUpdate and ILateUpdate. Add and Remove register an object with every group whose
 * interface it implements. Each group holds back Add and Remove calls made during its own Do in
 * pending collections and applies them after the pass, so the active list is not changed while it
 * is being iterated. An exception from one object is caught, and the pass goes on with the next
 * object.
 */
using System;
using System.Collections.Generic;
using GARBEZO;

namespace GameCommon {
	public class Updater : IUpdatesCollection {
		private class Group<TData, TParam> {
			private readonly Action<TData, TParam> Action;
			private readonly LinkedList<TData> Actives = new LinkedList<TData>();
			private readonly LinkedList<TData> Adds = new LinkedList<TData>();
			private readonly HashSet<TData> Removes = new HashSet<TData>();
			private          bool           mDoing;

			public Group(Action<TData, TParam> action) { Action = action; }

			public void Do(TParam p) {
				mDoing = true;

				foreach (TData item in Actives) {
					// An item queued for removal during this pass is skipped even if its turn has
					// not come yet.
					if (Removes.Contains(item)) continue;
					try {
						Action(item, p);
					} catch (Exception e) {
						D.I?.ErrorFormat("Updater Do Error type:{0} exception:{1}",
						                 item.GetType(), e.ToString());
					}
				}

				// Pending removals are applied first, then pending additions are appended in the
				// order they were made.
				if (Removes.Count > 0) {
					foreach (TData item in Removes) {
						Actives.Remove(item);
					}

					Removes.Clear();
				}

				if (Adds.Count > 0) {
					foreach (TData item in Adds) {
						Actives.AddLast(item);
					}

					Adds.Clear();
				}

				mDoing = false;
			}

			public void Add(TData t) {
				if (mDoing) {
					// If the item has a pending removal and is still active, the removal is
					// cancelled and it keeps its place; otherwise it waits in Adds and first runs
					// on the next Do.
					if (Removes.Remove(t) && Actives.Contains(t)) return;
					Adds.AddLast(t);
				} else {
					Actives.AddLast(t);
				}
			}

			public void Remove(TData t) {
				if (mDoing) {
					// Removing an item added in the same pass only drops it from Adds; otherwise
					// the removal is deferred through Removes. Outside a pass, LinkedList.Remove
					// takes out the first match only.
					if (Adds.Remove(t)) return;
					Removes.Add(t);
				} else {
					Actives.Remove(t);
				}
			}
		}

		private readonly Group<IFixedUpdate,     float> FixedUpdateGroup =
			new Group<IFixedUpdate, float>(HandleFixedUpdate);

		private readonly Group<IUpdate,      float> UpdateGroup = new Group<IUpdate, float>(HandleUpdate);

		private readonly Group<ILateUpdate, float> LateUpdateGroup =
			new Group<ILateUpdate, float>(HandleLateUpdate);

		/// <summary>
		/// Each phase runs only its own group, and the caller decides when and how often each phase
		/// is called.
		/// </summary>
		public void FixedUpdate(float fixedDeltaTime) { FixedUpdateGroup.Do(fixedDeltaTime); }

		public void Update(float deltaTime) { UpdateGroup.Do(deltaTime); }

		public void LateUpdate(float deltaTime) { LateUpdateGroup.Do(deltaTime); }

		public void Add<T>(T obj) where T : class {
			// An object that implements several of the interfaces joins each matching group, and
			// Remove undoes this group by group.
			if (obj as IFixedUpdate != null) {
				FixedUpdateGroup.Add(obj as IFixedUpdate);
			}

			if (obj as IUpdate != null) {
				UpdateGroup.Add(obj as IUpdate);
			}

			if (obj as ILateUpdate != null) {
				LateUpdateGroup.Add(obj as ILateUpdate);
			}
		}

		public void Remove<T>(T obj) where T : class {
			if (obj as IFixedUpdate != null) {
				FixedUpdateGroup.Remove(obj as IFixedUpdate);
			}

			if (obj as IUpdate != null) {
				UpdateGroup.Remove(obj as IUpdate);
			}

			if (obj as ILateUpdate != null) {
				LateUpdateGroup.Remove(obj as ILateUpdate);
			}
		}

		private static void HandleFixedUpdate(IFixedUpdate fu, float fixedDeltaTime) {
			fu.FixedUpdate(fixedDeltaTime);
		}

		private static void HandleUpdate(IUpdate u, float deltaTime) {
			u.Update(deltaTime);
		}

		private static void HandleLateUpdate(ILateUpdate lu, float deltaTime) {
			lu.LateUpdate(deltaTime);
		}
	}
}
