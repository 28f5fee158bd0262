/*
 * Gives a name to a serialized list of GameObjects that are switched on or off together when this
 * layer is activated or deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Render.LOD
{
	public class SceneLayerGameObjects : MonoBehaviour, ISceneLayer
	{
		public string LayerName => layerName;

		public void Activate()
		{
			gameObjects.ForEach(go => go.SetActive(true));
		}

		public void Deactivate()
		{
			gameObjects.ForEach(go => go.SetActive(false));
		}

		[SerializeField]
		private string layerName;
		[SerializeField]
		private List<GameObject> gameObjects = new();
	}
}
