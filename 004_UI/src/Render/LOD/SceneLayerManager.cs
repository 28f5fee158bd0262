/*
 * Keeps a registry of scene layers by name and a separate list of wanted active names. Names can
 * be requested before their layer registers. AddLayer then applies the current state to the new
 * layer. LOD gear changes drive the active set through SetLOD. Instance is set in Awake and
 * cleared in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameCommon.Pool;
using GARBEZO;

namespace Render.LOD
{
	public class SceneLayerManager : MonoBehaviour, ILODSubscriber
	{
		public static SceneLayerManager Instance { get; private set; }

		private void Awake()
		{
			Instance = this;
		}

		private void OnDestroy()
		{
			Instance = null;
		}

		/// <summary>
		/// Every ISceneLayer component on each non-null root is registered. The pooled list is
		/// returned when each iteration's scope ends.
		/// </summary>
		private void Start()
		{
			foreach (var rootGO in layerRoots)
			{
				if (rootGO == null)
					continue;

				using var _ = ListPool<ISceneLayer>.Get(out var tempList);
				rootGO.GetComponents(tempList);
				foreach (var layer in tempList)
				{
					AddLayer(layer);
				}
			}
		}

		void ILODSubscriber.SetLOD(int gear, LODConfig config)
		{
			var gearConfig = config.GetGearConfig(gear);
			if (gearConfig != null)
				ChangeActiveLayer(gearConfig.activateLayerNames);
		}

		/// <summary>
		/// Updates the active set to match layerNames. For example, going from active [A, B] to
		/// requested [B, C] deactivates A, activates C and leaves B untouched. Only registered
		/// layers receive calls, but unregistered names are still tracked. Activations run before
		/// deactivations.
		/// </summary>
		public void ChangeActiveLayer(IReadOnlyList<string> layerNames)
		{
			using var _1 = ListPool<string>.Get(out var layersToBeActivated);
			using var _2 = ListPool<string>.Get(out var layersToBeDeactivated);

			for (var i = ActivatedLayerNames.Count - 1; i >= 0; i--)
			{
				var name = ActivatedLayerNames[i];
				if (!layerNames.Contains(name))
				{
					ActivatedLayerNames.RemoveAt(i);
					if (Layers.ContainsKey(name))
						layersToBeDeactivated.Add(name);
				}
			}

			foreach (var name in layerNames)
			{
				if (!ActivatedLayerNames.Contains(name))
				{
					ActivatedLayerNames.Add(name);
					if (Layers.ContainsKey(name))
						layersToBeActivated.Add(name);
				}
			}

			foreach (var layerName in layersToBeActivated)
				Layers[layerName].Activate();

			foreach (var layerName in layersToBeDeactivated)
				Layers[layerName].Deactivate();
		}

		public void AddLayer(ISceneLayer layer)
		{
			// On a duplicate name, the error is reported and the first layer stays registered.
			if (Layers.TryAdd(layer.LayerName, layer))
			{
				if (ActivatedLayerNames.Contains(layer.LayerName))
					layer.Activate();
				else
					layer.Deactivate();
			}
			else
			{
				D.I?.ErrorFormat("Layer {0} already exists", layer.LayerName);
			}
		}

		public void RemoveLayer(ISceneLayer layer)
		{
			// Deactivate is called only when the removed layer was wanted active.
			if (Layers.Remove(layer.LayerName) && ActivatedLayerNames.Contains(layer.LayerName))
				layer.Deactivate();
		}

		public bool IsLayerActivated(ISceneLayer layer)
		{
			return Layers.ContainsKey(layer.LayerName) && ActivatedLayerNames.Contains(layer.LayerName);
		}

		public ISceneLayer GetLayer(string layerName)
		{
			return Layers.GetValueOrDefault(layerName);
		}

		[SerializeField]
		private GameObject[] layerRoots = Array.Empty<GameObject>();

		private readonly Dictionary<string, ISceneLayer> Layers = new Dictionary<string, ISceneLayer>();
		private readonly List<string> ActivatedLayerNames = new List<string>();
	}
}
