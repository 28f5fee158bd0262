/*
 * Spawns the two starfish NPC units in the home scene, the acquirer (NpcType 1) and the fisherman
 * (NpcType 2). Their path settings come from the StarfishSettings root object, found once the
 * scene has loaded. When the scene carries PlayerCacheInfoNew data, only the acquirer is created,
 * and only if CheckCanSellStarfish allows it for that player. Without that data, both units follow
 * the StarfishMeta flags and are re-synced on the StarfishNpcInfoChanged event. A unit id of 0
 * means the unit does not exist.
 */
using UnityEngine;
using UI;
using Logic;
using GameCommon.Pool;
using GARBEZO;

namespace Render.Scene
{
	public class StarfishSystem : SceneSystem
	{
		public override bool OnInit()
		{
			// Null here means the scene has no cached player data, which selects the flag-driven
			// path used throughout.
			mPlayerCacheInfo = Scene.GetData<alteria.PlayerCacheInfoNew>();
			return true;
		}

		public override void OnDestroy()
		{
			// The event is unregistered and both units are deleted before the base teardown.
			GetSystem<EventSystem>().UnregisterEvent(this);
			DestroyAcquirer();
			DestroyFisherman();
			base.OnDestroy();
		}

		public override void OnSceneLoaded()
		{
			base.OnSceneLoaded();
			// If the settings object or component is missing, the method returns before
			// registering the event or spawning any unit.
			var go = GetSystem<LocalUnitySceneSystem>().FindRootGameObject("StarfishSettings");
			if (go == null)
			{
				D.I?.ErrorFormat("StarfishSettings not found");
				return;
			}
			mStarfishSettings = go.GetComponent<StarfishSettings>();
			if (mStarfishSettings == null)
			{
				D.I?.ErrorFormat("StarfishSettings component not found");
				return;
			}

			GetSystem<EventSystem>().RegisterEvent(GameEvent.TEventType.StarfishNpcInfoChanged, OnStarfishNpcInfoChanged, this);
			CreateAcquirer();
			CreateFisherman();
		}

		/// <summary>
		/// Does nothing when cached player data exists. Otherwise each unit is created only if its
		/// flag is set and it is not already present, which avoids duplicates. A cleared flag
		/// deletes the unit.
		/// </summary>
		private void OnStarfishNpcInfoChanged()
		{
			if (mPlayerCacheInfo != null)
				return;
			if (G.Player.GetMeta<StarfishMeta>().ExistsAcquirer)
			{
				if (GetSystem<UnitSystem>().GetUnit(mAcquirerUnitID) == null)
					CreateAcquirer();
			}
			else
			{
				DestroyAcquirer();
			}

			if (G.Player.GetMeta<StarfishMeta>().ExistsFisherman)
			{
				if (GetSystem<UnitSystem>().GetUnit(mFishermanUnitID) == null)
					CreateFisherman();
			}
			else
			{
				DestroyFisherman();
			}
		}

		private void CreateAcquirer()
		{
			if (G.Player == null)
				return;
			if (mPlayerCacheInfo == null)
			{
				if (!G.Player.GetMeta<StarfishMeta>().ExistsAcquirer)
					return;
			}
			else
			{
				if (!G.Player.GetMeta<StarfishMeta>().CheckCanSellStarfish(mPlayerCacheInfo.playerID))
					return;
			}

			using var _ = ListPool<UnitComp>.Get(out var comps);
			comps.Add(new DisplayComp { DisplayKey = GameCommon.Cfg.CConstCfg.Instance.StarfishSellNPC, Name = "starfish_acquirer" });
			comps.Add(new MovementComp());
			comps.Add(new StarfishNpcComp { NpcType = 1/*收购者*/, PlayerCacheInfo = mPlayerCacheInfo, PathSetting = mStarfishSettings.sellNpcSetting });
			var unit = GetSystem<UnitSystem>().CreateUnit((int)alteria.UnitType.NPC, comps);
			if (unit != null)
				mAcquirerUnitID = unit.ID;
		}

		private void DestroyAcquirer()
		{
			if (mAcquirerUnitID != 0)
			{
				GetSystem<UnitSystem>().DeleteUnit(mAcquirerUnitID);
				mAcquirerUnitID = 0;
			}
		}

		private void CreateFisherman()
		{
			if (mPlayerCacheInfo != null)
				return;
			// With no player, the null-conditional gives null, which is not false, so creation
			// continues.
			if (G.Player?.GetMeta<StarfishMeta>().ExistsFisherman == false)
				return;

			using var _ = ListPool<UnitComp>.Get(out var comps);
			comps.Add(new DisplayComp { DisplayKey = GameCommon.Cfg.CConstCfg.Instance.StarfishBuyNPC, Name = "starfish_fisherman" });
			comps.Add(new MovementComp());
			comps.Add(new StarfishNpcComp { NpcType = 2, PathSetting = mStarfishSettings.buyNpcSetting });
			var unit = GetSystem<UnitSystem>().CreateUnit((int)alteria.UnitType.NPC, comps);
			if (unit != null)
				mFishermanUnitID = unit.ID;
		}

		private void DestroyFisherman()
		{
			if (mFishermanUnitID != 0)
			{
				GetSystem<UnitSystem>().DeleteUnit(mFishermanUnitID);
				mFishermanUnitID = 0;
			}
		}

		private alteria.PlayerCacheInfoNew mPlayerCacheInfo;
		private StarfishSettings mStarfishSettings;
		/// <summary>
		/// Both ids are reset to 0 after deletion, which makes the destroy methods safe to repeat.
		/// </summary>
		private long mAcquirerUnitID = 0;
		private long mFishermanUnitID = 0;
	}
}
