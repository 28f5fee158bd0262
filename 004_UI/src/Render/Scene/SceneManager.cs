/*
 * Keeps live scenes by ID, drives their creation and removal, and forwards fixed, normal and late
 * update calls to every scene that finished creation.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Collections;

namespace Render.Scene
{
    public class SceneManager
    {
        private readonly GARBEZO.Collections.OrderedDictionary<long, Scene> Scenes = new();
        private readonly GameCommon.Updater Updater = new();

        /// <summary>
        /// An existing ID returns that scene, ignoring builder and data. Any failure removes the
        /// half-built scene and yields null.
        /// </summary>
        public Scene CreateScene(long id, ISceneBuilder builder, SceneData data)
        {
            var scene = GetScene(id);
            if (scene != null)
            {
                D.I?.ErrorFormat("scene {0} already exist", id);
                return scene;
            }

            try
            {
                scene = new Scene(id);
                // Registered before Build, so GetScene finds it during build and init, and the
                // catch block's RemoveScene can clean it up.
                Scenes.Add(id, scene);

                builder.Build(scene);

                if (!scene.InitFromData(data))
                {
                    throw new Exception("InitFromData failed");
                }

                // Covers a scene destroyed during init while InitFromData still reported success.
                if (scene.IsDestroyed)
                {
                    throw new Exception("Already destroyed");
                }

                // With a loader, loading is left to it. Without one, the scene counts as loaded at
                // once.
                if (scene.TryGetSystem(out ISceneLoader loader))
                {
                    loader.AllowSceneActivation = true;
                    //场景加载完成将会调用OnSceneLoaded
                }
                else
                {
                    scene.OnSceneLoaded();
                }

                Updater.Add(scene);

                D.I?.DebugFormat("create scene [{0}:{1}]", scene.Name, id);

                return scene;
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("create scene {0}:{1} exception {2}", id, data.Name, e);

                SdkManager.Instance.LogException(e);

                RemoveScene(id);

                return null;
            }
        }

        /// <summary>
        /// Returns false for an unknown ID. The retain flag is set on any loader before Destroy
        /// runs, so teardown can read it.
        /// </summary>
        public bool RemoveScene(long id, bool retainsScene = false)
        {
            if (!Scenes.Remove(id, out var scene))
            {
                return false;
            }

            if (scene.TryGetSystem(out ISceneLoader loader))
            {
                loader.RetainsSceneWhenDestroy = retainsScene;
            }

            Updater.Remove(scene);

            scene.Destroy();

            D.I?.DebugFormat("remove scene [{0}]:{1}] retainScene:{2}", scene.Name, id, retainsScene);

            return true;
        }

        public Scene GetScene(long id)
        {
            Scenes.TryGetValue(id, out var scene);
            return scene;
        }

        public IReadOnlyCollection<Scene> AllScenes => Scenes.Values;

        public void Clear()
        {
            // Keys are copied first because RemoveScene changes Scenes while it is being walked.
            using var _ = GameCommon.Pool.ListPool<long>.Get(out var keyList);

            keyList.AddRange(Scenes.Keys);
            foreach (var id in keyList)
            {
                RemoveScene(id);
            }
        }

        public void FixedUpdate(float deltaTime)
        {
            Updater.FixedUpdate(deltaTime);
        }

        public void Update(float deltaTime)
        {
            Updater.Update(deltaTime);
        }

        public void LateUpdate(float deltaTime)
        {
            Updater.LateUpdate(deltaTime);
        }
    }
}
