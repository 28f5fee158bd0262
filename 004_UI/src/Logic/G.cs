/*
 * Static global state for the client: the current player, server, scene, city and timer, plus
 * lazily found or created camera and scene-root objects. Setting Player keeps PlayerID in step;
 * setting it to null also clears ServerID and cancels the token from
 * GetCancellationTokenOnPlayerDestroyed. Many read-only properties come from the City unit when
 * one is set, and otherwise from player meta, with 0, false or null when there is no player. Init
 * must run before Timer is used.
 */
using System;
using UnityEngine;
using GameCommon;
using Map;

namespace Logic
{
	public static class G
	{
		private static Camera sMainCamera;
		private static GameObject sUnitRoot;
		private static Transform sNormalRoot;
		private static ClientPlayer sPlayer;
		/// <summary>
		/// Created lazily, and shared by every caller until Player is set to null.
		/// </summary>
		private static System.Threading.CancellationTokenSource sCtsWithPlayer;

		// Time factors the item overview names: ms per second, seconds per minute, hours per day.
		public const int NUMBER_1000 = 1000;
		public const int NUMBER_60 = 60;
		public const int NUMBER_24 = 24;

		public static ClientPlayer Player
		{
			get => sPlayer;
			set
			{
				sPlayer = value;
				PlayerID = value?.ID ?? 0;
				if (value == null)
				{
					ServerID = 0;

					var oldCts = sCtsWithPlayer;
					if (oldCts != null)
					{
						// The field is cleared before Cancel, so a callback that asks for a new
						// token during cancellation gets a fresh source instead of the cancelled
						// one.
						sCtsWithPlayer = null;
						oldCts.Cancel();
						oldCts.Dispose();
					}
				}
			}
		}
		
		public static bool IsCrossing => Player?.GetMeta<SceneMeta>().IsCrossing ?? false;
		public static bool IsInKvkWonder => Player?.GetMeta<SceneMeta>().IsInKvkWonder ?? false;
		public static int CrossServerID => Player?.GetMeta<SceneMeta>().CrossServerID ?? 0;
		public static long CrossActivityID => Player?.GetMeta<SceneMeta>().CrossActivityID ?? 0;
		public static long PlayerID { get; private set; }
		public static int ServerID { get; set; }
		public static ClientBoot Boot { get; set; }
		public static long CurSceneID { get; set; }
		public static Scene CurScene { get; set; }

		public static Scene ExpdScene
		{
			get
			{
				// No player or ExpdSceneID 0 means no expedition, so null is returned without
				// asking the scene module.
				long expdSceneID = Player?.GetMeta<ExpdMeta>().ExpdSceneID ?? 0;
				if (expdSceneID == 0)
				{
					return null;
				}
				return GetScene(expdSceneID, true);
			}
		}

		public static Scene GetScene(long sceneID, bool checkLoading = false)
		{
			return GameApp.I.GetModule<MapSceneModule>().GetScene(sceneID, checkLoading);
		}

		/// <summary>
		/// Example: with no CurScene and a player in KvK this yields "KvKMap"; with no player it
		/// yields "WorldMap".
		/// </summary>
		public static string CurSceneName => CurScene?.SceneConfig.SceneName ?? (Player?.GetMeta<SceneMeta>().IsInKvK == true ? "KvKMap" : "WorldMap");
		public static long CityID { get; set; }
		public static Unit City { get; set; }

		/// <summary>
		/// The live City unit takes precedence; scene meta is the fallback while no City is set.
		/// </summary>
		public static Vector3 CityPosition =>
			City != null ? City.Position : (Player?.GetMeta<SceneMeta>()?.Position ?? Vector3.zero);

		public static bool InProtectStage =>
			City != null ? City.GetComponent<CityComp>().InProtectStage : (Player?.GetMeta<SceneMeta>()?.InProtectStage ?? false);

		public static bool IsSelfCity(long unitID)
		{
			// With no City, the right side is a null long?, so the comparison is false for every
			// unitID.
			return unitID == City?.ID;
		}

		public static bool InMap => City != null;
		public static alteria.SeaAreaFlag CurSeaArea => Player?.GetMeta<BasicMeta>().SeaArea ?? alteria.SeaAreaFlag.None;

		public static void Init()
		{
			Timer = new GameCommon.Timer.TimerManager();
			TaskUtility.Init();
		}

		public static void DeInit()
		{
			Timer?.Destroy();
		}
		
		public static bool IsPublish { get; private set; }
		public static bool IsServer { get; private set; }
		public static GameCommon.Timer.TimerManager Timer { get; private set; }

		public static Camera MainCamera
		{
			get
			{
				// The Unity null check also catches a destroyed camera, which is then looked up
				// again by tag.
				if (sMainCamera != null)
				{
					return sMainCamera;
				}

				GameObject mainCameraGo = GameObject.FindWithTag("MainCamera");
				if (mainCameraGo != null)
				{
					sMainCamera = mainCameraGo.GetComponent<Camera>();
				}

				return sMainCamera;
			}
		}

		public static Transform NormalRoot
		{
			get
			{
				if (sNormalRoot != null)
				{
					return sNormalRoot;
				}

				var normalRoot = new GameObject()
				{
					name = "NormalRoot",
				};
				// The created root persists across scene loads; it is rebuilt if it has been
				// destroyed.
				UnityEngine.Object.DontDestroyOnLoad(normalRoot);
				sNormalRoot = normalRoot.transform;
				return sNormalRoot;
			}
		}

		public static GameObject UnitRoot
		{
			get
			{
				if (sUnitRoot == null)
				{
					// GameObject.Find returns only active objects; if none is found, a persistent
					// root is created.
					sUnitRoot = GameObject.Find("UnitRoot");
					if (sUnitRoot == null)
					{
						sUnitRoot = new GameObject("UnitRoot");
						UnityEngine.Object.DontDestroyOnLoad(sUnitRoot);
					}
				}

				return sUnitRoot;
			}
		}

		public static GameObject GetUnitRoot(int unitType)
		{
			var root = UnitRoot.transform.Find(GameCommon.Const.CUnitType.TypeNameOf(unitType));
			if (root == null)
			{
				// A missing per-type child is created under UnitRoot, named by
				// CUnitType.TypeNameOf, so later calls find it.
				root = new GameObject(GameCommon.Const.CUnitType.TypeNameOf(unitType))
				{
					transform =
					{
						parent = UnitRoot.transform,
					}
				}.transform;
			}

			return root.gameObject;
		}

		public static System.Threading.CancellationToken GetCancellationTokenOnPlayerDestroyed()
		{
			sCtsWithPlayer ??= new System.Threading.CancellationTokenSource();
			return sCtsWithPlayer.Token;
		}

	}
}
