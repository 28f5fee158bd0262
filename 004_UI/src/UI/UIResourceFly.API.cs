/*
 * Turns resource gains into flying icon animations on the UIResourceFly window. When the window is
 * active, the static entry points play a fly at once. Otherwise they queue a PlayData and show the
 * window, and OnShown replays and clears that queue. Init records baseline counts for tracked
 * resources and subscribes to ResChanged; an increase passes through the ResChangeHandlers and
 * flies automatically unless a handler claims it. Each fly picks a category widget, a start point
 * (given, or the widget's fly root) and an end point (given, or looked up per category), then
 * hands the work to that widget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Logic;
using GARBEZO;
using GameCommon;
using GameEvent;
using GameCommon.Cfg;


namespace UI
{
	public partial class UIResourceFly
	{
		/// <summary>
		/// Endpoint of a fly. When isWorldSpace is true, ParsePosition projects pos from the main
		/// camera onto this canvas; otherwise pos is used directly as a Transform position.
		/// </summary>
		public struct FlyPositionData
		{
			public Vector3 pos;
			public bool isWorldSpace;
		}

		/// <summary>
		/// Pseudo-categories for flies that are not keyed by an item config ID. They are negative,
		/// so they stay apart from the positive IDs registered in OnLoad.
		/// </summary>
		private const int ITEM_CATEGORY = -1;
		private const int DAILY_TASK_SCORE = -2;
		private const int POWER = -3;
		private const int HERO_PIECE = -4;
		private const int GROUP_ITEM = -5;

		/// <summary>
		/// Set from outside through SetTopResource. GetEndPosition asks it for per-category targets
		/// and caches them in CategoryEndPositions, so flies still end at the last known spot after
		/// it is cleared.
		/// </summary>
		static UITopResource sTopResource;
		private readonly Dictionary<int, UIResourceFlyCategory> Categories = new();
		private readonly InstancePool Pool = new InstancePool();

		static readonly Dictionary<int, UnityEngine.Vector3> CategoryEndPositions = new();
		/// <summary>
		/// Last seen count per tracked resource ID, filled by Init. OnResChanged ignores any ID
		/// missing from here and measures deltas against the stored value.
		/// </summary>
		static readonly Dictionary<int, long> ResCountRecords = new Dictionary<int, long>();
		/// <summary>
		/// Static, so handlers outlive a window reload. OnResChanged calls them in insertion order,
		/// and the first one to return true suppresses the automatic fly.
		/// </summary>
		static readonly List<ResChangeHandler> ResChangeHandlers = new List<ResChangeHandler>();

		/// <summary>
		/// Requests made while the window was not active. OnShown plays them in order, then clears
		/// the list.
		/// </summary>
		static readonly List<PlayData> PlayDatas = new List<PlayData>();

		/// <summary>
		/// A queued fly request. On replay, isGroup is checked before isSpecial, and category is
		/// read only for special or group entries.
		/// </summary>
		struct PlayData
		{
			public bool isSpecial;
			public int category;
			
			public int itemID;
			public long itemAmount;
			public FlyPositionData? startPos;
			public FlyPositionData? endPos;
			public Action onAnyFlyEnd;
			public Action onAllFlyEnd;
			public string animID;

			public bool isGroup;
			public List<(int id, long amount)> items;
		}
		/// <summary>
		/// Must run before resource changes are expected. An ID with no baseline here is ignored by
		/// OnResChanged, so the counts are read before the event is registered.
		/// </summary>
		public static void Init()
		{
			var player = G.Player.GetMeta<ResMeta>();
			ResCountRecords[1001] = player.GetRes(1001);
			ResCountRecords[1002] = player.GetRes(1002);
			ResCountRecords[1003] = player.GetRes(1003);

			foreach (var id in CHero.Instance.HeroPiecesIDs)
			{
				ResCountRecords[id] = player.GetRes(id);
			}
			EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, "ResourceFlyResChanged");
		}

		/// <summary>
		/// Any reason containing buy_gift is collapsed to that key, so one config entry covers all
		/// its variants. Returns false when the reason config component is missing.
		/// </summary>
		public bool IsFilterReason(string reason)
		{
			if (reason.Contains("buy_gift"))
			{
				reason = "buy_gift";
			}
			return mUIResourceReasonConfigContent && mUIResourceReasonConfigContent.filterReasons.Contains(reason);
		}

		/// <summary>
		/// Same buy_gift collapsing as IsFilterReason, but checked against the popup filter list
		/// instead.
		/// </summary>
		public bool IsFilterPopupReason(string reason)
		{
			if (reason.Contains("buy_gift"))
			{
				reason = "buy_gift";
			}
			return mUIResourceReasonConfigContent && mUIResourceReasonConfigContent.filterPopUpReasons.Contains(reason);
		}

		/// <summary>
		/// Clears the recorded counts and pending requests and stops listening for ResChanged;
		/// ResChangeHandlers is left as it is.
		/// </summary>
		public static void DeInit()
		{
			ResCountRecords.Clear();
			PlayDatas.Clear();
			EventMgr.I.UnregisterEvent(TEventType.ResChanged, "ResourceFlyResChanged");
		}

		public static void SetTopResource(UITopResource topResource)
		{
			sTopResource = topResource;
		}

		public static void CleanTopResource()
		{
			sTopResource = null;
		}

		public static void AddResChangeHandler(ResChangeHandler handler)
		{
			ResChangeHandlers.Add(handler);
		}

		public static void RemoveResChangeHandler(ResChangeHandler handler)
		{
			ResChangeHandlers.Remove(handler);
		}

		/// <summary>
		/// Hero piece IDs go to the HERO_PIECE category without callbacks or animID. Every other ID
		/// takes the normal item path, where FlyEffect picks the widget from the item's config ID.
		/// </summary>
		public static void Fly(int itemID, long itemAmount, FlyPositionData? startPos = null, FlyPositionData? endPos = null,
			Action onAnyFlyEnd = null, Action onAllFlyEnd = null, string animID = null)
		{
			if (CHero.Instance.HeroPiecesIDs.Contains(itemID))
			{
				ShowAndFlySpecialEffect(HERO_PIECE, itemID, itemAmount, startPos, endPos, null, null);
			}
			else
			{
				ShowAndFlyEffect(itemID, itemAmount, startPos, endPos, onAnyFlyEnd, onAllFlyEnd, animID);
			}
		}

		public static void Fly(IReadOnlyList<int> itemIDs, IReadOnlyList<int> amounts, FlyPositionData? startPos = null, FlyPositionData? endPos = null)
		{
			// Lists of different lengths fly nothing at all, rather than flying the pairs they
			// have in common.
			if (itemIDs.Count != amounts.Count)
			{
				return;
			}

			// Each pair flies on its own with no callbacks, so the caller gets no signal when the
			// batch ends.
			for (var i = 0; i < itemIDs.Count; i++)
			{
				Fly(itemIDs[i], amounts[i], startPos, endPos);
			}
		}

		public static void FlyGroupItem(List<(int id, long amount)> items, FlyPositionData? startPos = null, FlyPositionData? endPos = null,
			Action onAnyFlyEnd = null, Action onAllFlyEnd = null, string animID = null)
		{
			// A null or empty list returns early, so the window is not shown for it.
			if (items == null || items.Count == 0)
			{
				return;
			}

			// If the window is up, the group flies now; otherwise it is queued and Show leads to
			// OnShown, which replays it.
			var ui = WndMgr.Get<UIResourceFly>();
			if (ui is { IsActive: true })
			{
				ui.FlyGroupEffect(items, startPos, endPos, onAnyFlyEnd, onAllFlyEnd, animID);
			}
			else
			{
				PlayDatas.Add(new PlayData
				{
					isSpecial = true,
					category = GROUP_ITEM,
					startPos = startPos,
					endPos = endPos,
					onAnyFlyEnd = onAnyFlyEnd,
					onAllFlyEnd = onAllFlyEnd,
					animID = animID,
					isGroup = true,
					items = items
				});
				WndMgr.Show<UIResourceFly>();
			}
		}

		public static void FlyDailyTaskScore(int amount, FlyPositionData? startPos = null, FlyPositionData? endPos = null,
			Action onAnyFlyEnd = null, Action onAllFlyEnd = null)
		{
			// Daily task score and power have no item ID, so 0 is passed and the category alone
			// selects the widget.
			ShowAndFlySpecialEffect(DAILY_TASK_SCORE, 0, amount, startPos, endPos, onAnyFlyEnd, onAllFlyEnd);
		}

		public static void FlyPower(int amount, FlyPositionData? startPos = null, FlyPositionData? endPos = null,
			Action onAnyFlyEnd = null, Action onAllFlyEnd = null)
		{
			ShowAndFlySpecialEffect(POWER, 0, amount, startPos, endPos, onAnyFlyEnd, onAllFlyEnd);
		}

		public static void FlyMysterySeal(int amount, FlyPositionData? startPos = null, FlyPositionData? endPos = null,
			Action onAnyFlyEnd = null, Action onAllFlyEnd = null)
		{
			// Takes the normal item path with a fixed item ID, so FlyEffect chooses the widget
			// through that ID's config lookup.
			ShowAndFlyEffect(1014, amount, startPos, endPos, onAnyFlyEnd, onAllFlyEnd, null);
		}

		/// <summary>
		/// Shared by all plain item flies. An active window plays the fly at once; otherwise the
		/// request is queued and the window shown. Several calls made before OnShown all queue and
		/// replay in call order.
		/// </summary>
		private static void ShowAndFlyEffect(int itemID, long itemAmount, FlyPositionData? startPos, FlyPositionData? endPos, Action onAnyFlyEnd, Action onAllFlyEnd, string animID)
		{
			var ui = WndMgr.Get<UIResourceFly>();
			if (ui is { IsActive: true })
			{
				ui.FlyEffect(itemID, itemAmount, startPos, endPos, onAnyFlyEnd, onAllFlyEnd, animID);
			}
			else
			{
				PlayDatas.Add(new PlayData
				{
					isSpecial = false,
					itemID = itemID,
					itemAmount = itemAmount,
					startPos = startPos,
					endPos = endPos,
					onAnyFlyEnd = onAnyFlyEnd,
					onAllFlyEnd = onAllFlyEnd,
					animID = animID
				});
				WndMgr.Show<UIResourceFly>();
			}
		}

		private static void ShowAndFlySpecialEffect(int category, int itemID, long itemAmount, FlyPositionData? startPos,
			FlyPositionData? endPos, Action onAnyFlyEnd, Action onAllFlyEnd)
		{
			var ui = WndMgr.Get<UIResourceFly>();
			if (ui is { IsActive: true })
			{
				ui.FlySpecialEffect(category, itemID, itemAmount, startPos, endPos, onAnyFlyEnd, onAllFlyEnd);
			}
			else
			{
				PlayDatas.Add(new PlayData
				{
					isSpecial = true,
					category = category,
					itemID = itemID,
					itemAmount = itemAmount,
					startPos = startPos,
					endPos = endPos,
					onAnyFlyEnd = onAnyFlyEnd,
					onAllFlyEnd = onAllFlyEnd
				});
				WndMgr.Show<UIResourceFly>();
			}
		}

		/// <summary>
		/// Prefers the inventory button on UIMain when that window is active and reports a
		/// position; otherwise falls back to the mGoInvertory node inside this window.
		/// </summary>
		private Vector3 GetMainTownPosition()
		{
			var uiMain = WndMgr.Get<UIMain>();
			if (uiMain is { IsActive: true } && uiMain.GetButtonPosition(UIMainButtonType.Inventory, out var pos))
			{
				return pos;
			}
			else
			{
				return mGoInvertory.transform.position;
			}
		}

		/// <summary>
		/// Targets the power item on UITopResourcePanel while it is active, else the mGoPlayerHead
		/// node in this window.
		/// </summary>
		private Vector3 GetPowerItemPosition()
		{
			var uiTopResource = WndMgr.Get<UITopResourcePanel>();
			if (uiTopResource is { IsActive: true })
			{
				return uiTopResource.GetPowerItemPosition();
			}
			else
			{
				return mGoPlayerHead.transform.position;
			}
		}

		/// <summary>
		/// Same fallback pattern as GetMainTownPosition, using the Role button and the mGoHero
		/// node.
		/// </summary>
		private Vector3 GetHeroPosition()
		{
			var uiMain = WndMgr.Get<UIMain>();
			if (uiMain is { IsActive: true } && uiMain.GetButtonPosition(UIMainButtonType.Role, out var pos))
			{
				return pos;
			}
			else
			{
				return mGoHero.transform.position;
			}
		}

		/// <summary>
		/// The fixed categories resolve to their own targets. Any other category asks sTopResource
		/// and caches the answer; without sTopResource it uses the cached value, which is
		/// Vector3.zero if nothing was ever cached.
		/// </summary>
		private Vector3 GetEndPosition(int category)
		{
			if (category == ITEM_CATEGORY)
			{
				return GetMainTownPosition();
			}
			
			if (category == POWER)
			{
				return GetPowerItemPosition();
			}

			if (category == HERO_PIECE)
			{
				return GetHeroPosition();
			}

			if (sTopResource != null)
			{
				var pos = sTopResource.GetResPosition(category);
				CategoryEndPositions[category] = pos;
				return pos;
			}

			return CategoryEndPositions.GetValueOrDefault(category);
		}

		/// <summary>
		/// Example: a tracked resource going from 100 to 250 records 250 and yields a delta of 150;
		/// if no handler returns true, Fly(resID, 150) runs. A decrease updates the record but
		/// never flies. Untracked IDs and unchanged counts return before any handler is called.
		/// </summary>
		private static void OnResChanged(int resID, long count, string reason)
		{
			if (!ResCountRecords.TryGetValue(resID, out var oldCount) || oldCount == count) return;
			ResCountRecords[resID] = count;

			var delta = (int)(count - oldCount);
			foreach (var handler in ResChangeHandlers)
			{
				if (handler(resID, delta, reason))
				{
					return;
				}
			}

			if (delta > 0)
			{
				Fly(resID, delta);
			}
		}

		/// <summary>
		/// Registers one widget and one pool container per category, so OnLoad must finish before
		/// FlyEffect looks anything up in Categories. The default reason filter joins the static
		/// handler list here, so filtered reasons never trigger an automatic fly.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
			Canvas.planeDistance = 2.0f;
			AddCategory(1001, mGoGold);
			AddCategory(1002, mGoGem);
			AddCategory(1003, mGoEnergy);
			AddCategory(ITEM_CATEGORY, mGoItem);
			AddCategory(DAILY_TASK_SCORE, mGoDailyTaskScore);
			AddCategory(POWER, mGoPower);
			AddCategory(HERO_PIECE, mGoHeroPiece);
			AddCategory(GROUP_ITEM, mGoGroupItem);
			AddResChangeHandler(OnFilterDefaultReason);
		}

		/// <summary>
		/// Drains the requests queued while the window was inactive, dispatching each by isGroup,
		/// then isSpecial, then as a plain item.
		/// </summary>
		protected override void OnShown()
		{
			base.OnShown();
			foreach (var data in PlayDatas)
			{
				if (data.isGroup)
				{
					FlyGroupEffect(data.items, data.startPos, data.endPos, data.onAnyFlyEnd, data.onAllFlyEnd, data.animID);
				}
				else if (data.isSpecial)
				{
					FlySpecialEffect(data.category, data.itemID, data.itemAmount, data.startPos, data.endPos, data.onAnyFlyEnd, data.onAllFlyEnd);
				}
				else
				{
					FlyEffect(data.itemID, data.itemAmount, data.startPos, data.endPos, data.onAnyFlyEnd, data.onAllFlyEnd, data.animID);
				}
			}

			PlayDatas.Clear();
		}

		private bool OnFilterDefaultReason(int resID, int amount, string reason)
		{
			return IsFilterReason(reason);
		}
		
		/// <summary>
		/// Pumps the pool every tick, so waiting instances are shown and missing ones are created
		/// one step at a time.
		/// </summary>
		void IUpdate.Update(float dt)
		{
			Pool.Update();
		}

		/// <summary>
		/// A widget keeps its own UIResourceFlyAnimConfig if its node has one and only otherwise
		/// takes the window-wide config. Dictionary.Add throws if a category is registered twice.
		/// </summary>
		private void AddCategory(int category, GameObject go)
		{
			var wg = new UIResourceFlyCategory(go)
			{
				Category = category,
				Pool = Pool
			};
			wg.TrySetAnimConfig(mFlyAnimConfig);
			wg.Show();
			Categories.Add(category, wg);
			Pool.Register(category, wg.GoFlyRoot);
		}
		private void FlyEffect(int itemID, long itemAmount, FlyPositionData? startPos = null, FlyPositionData? endPos = null,
			Action onAnyFlyEnd = null, Action onAllFlyEnd = null, string animID = null)
		{
			// A config ID with no registered widget falls back to the generic item widget.
			var cfgID = ItemUtils.GetItemCfgID(itemID);
			var uiResourceFly = Categories.GetValueOrDefault(cfgID) ?? Categories[ITEM_CATEGORY];
			var beginPos = ParsePosition(startPos) ?? uiResourceFly.FlyRootTransform.position;
			var finishPos = ParsePosition(endPos) ?? GetEndPosition(uiResourceFly.Category);
			// Generic items show one icon per unit, clamped to 1 to 10 (amount 3 gives 3, amount
			// 50 gives 10). Other categories show one icon per 100, clamped to 5 to 10 (amount 350
			// gives 3, raised to 5; amount 2000 gives 20, capped at 10).
			var count = uiResourceFly.Category == ITEM_CATEGORY
				? Mathf.Clamp((int)itemAmount, 1, 10)
				: Mathf.Clamp((int)(itemAmount / 100), 5, 10);
			uiResourceFly.Fly(beginPos, finishPos, count, itemID, itemAmount, onAnyFlyEnd, onAllFlyEnd, animID);
		}

		private void FlySpecialEffect(int category, int itemID, long itemAmount, FlyPositionData? startPos,
			FlyPositionData? endPos, Action onAnyFlyEnd, Action onAllFlyEnd)
		{
			// Unlike FlyEffect there is no fallback widget, so an unregistered category logs an
			// error and flies nothing.
			if (!Categories.TryGetValue(category, out var uiResourceFly))
			{
				D.I?.ErrorFormat("FlyEffect: category {0} not found", category);
				return;
			}

			var beginPos = ParsePosition(startPos) ?? uiResourceFly.FlyRootTransform.position;
			var finishPos = ParsePosition(endPos) ?? GetEndPosition(uiResourceFly.Category);
			// The count is the amount itself clamped to 1 to 10, so a gain of 25 shows 10 icons
			// and an amount of 0 still shows 1.
			var count = Mathf.Clamp((int)itemAmount, 1, 10);
			uiResourceFly.Fly(beginPos, finishPos, count, itemID, itemAmount, onAnyFlyEnd, onAllFlyEnd, null);
		}

		private void FlyGroupEffect(List<(int id, long amount)> items, FlyPositionData? startPos = null, FlyPositionData? endPos = null,
			Action onAnyFlyEnd = null, Action onAllFlyEnd = null, string animID = null)
		{
			if (!Categories.TryGetValue(GROUP_ITEM, out var uiResourceFly))
			{
				D.I?.ErrorFormat("FlyEffect: category {0} not found", GROUP_ITEM);
				return;
			}
			
			var beginPos = ParsePosition(startPos) ?? uiResourceFly.FlyRootTransform.position;
			var finishPos = ParsePosition(endPos) ?? GetEndPosition(uiResourceFly.Category);
			uiResourceFly.FlyGroup(beginPos, finishPos, items, onAnyFlyEnd, onAllFlyEnd, animID);
		}
		/// <summary>
		/// Returns null when no data is given, so callers can fall back with ??. A world-space
		/// point is mapped through the main camera to a canvas-local point, which
		/// RectTransform.TransformPoint turns into this window's world space.
		/// </summary>
		private Vector3? ParsePosition(FlyPositionData? positionData)
		{
			Vector3? parsedPosition = null;
			if (positionData.HasValue)
			{
				if (positionData.Value.isWorldSpace)
				{
					Vector2 localPosition = UIHelper.WorldToUIPoint(Canvas, positionData.Value.pos, G.MainCamera);
					parsedPosition = RectTransform.TransformPoint(localPosition);
				}
				else
				{
					parsedPosition = positionData.Value.pos;
				}
			}

			return parsedPosition;
		}
	}
}
