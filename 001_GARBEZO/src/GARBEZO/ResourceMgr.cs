using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Cysharp.Threading.Tasks;
using GARBEZO.ResourceManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GARBEZO
{
    /// <summary>
    /// Loads the game's assets by their project path ("Assets/Res/..."). The bundles of LoadType Asset
    /// are read here from the project's data folder (the parent of Application.dataPath); loaded
    /// objects are kept until Unload, or until every owner they were loaded for has let them go
    /// (UnloadAssets, or the owner destroyed and Collect). Art that the project does not ship
    /// (prefabs, materials, shaders, sprites, textures) loads as a blank placeholder of its type.
    /// </summary>
    public static class ResourceMgr
    {
        static readonly Dictionary<string, Asset> sLoaded = new();
        static readonly Dictionary<Object, HashSet<string>> sOwners = new();

        /// <summary>
        /// Every loaded asset by its path.
        /// </summary>
        public static IReadOnlyDictionary<string, Asset> AllAssets => sLoaded;

        /// <summary>
        /// The quality variant whose bundles are used, empty for none.
        /// </summary>
        public static string UsingVariant { get; set; } = string.Empty;

        public static AssetType LoadType { get; set; } = AssetType.Asset;

        /// <summary>
        /// The CDN root that remote bundles are fetched from.
        /// </summary>
        public static string RootPath { get; set; } = string.Empty;

        /// <summary>
        /// Seconds of failed patch pulls after which the boot treats the CDN as offline.
        /// </summary>
        public static float PullPatchOverSpendTimeInS { get; set; } = 480f;

        /// <summary>
        /// The file of an asset path on this machine.
        /// </summary>
        public static string GetFullPath(string assetPath)
        {
            var root = Path.GetDirectoryName(Application.dataPath.TrimEnd('/', '\\'));
            return Path.Combine(root ?? string.Empty, assetPath);
        }

        /// <summary>
        /// Whether the asset can be loaded; with localOnly, whether it is on this machine without
        /// a download.
        /// </summary>
        public static bool Exists(string assetPath, bool localOnly = false)
        {
            return !string.IsNullOrEmpty(assetPath) && File.Exists(GetFullPath(assetPath));
        }

        /// <summary>
        /// A read stream over a text asset's bytes, or null when the asset does not exist.
        /// </summary>
        public static Stream LoadTextUnmanagedStream(string assetPath)
        {
            if (!Exists(assetPath))
            {
                D.I?.ErrorFormat("ResourceMgr: asset not found: {0}", assetPath);
                return null;
            }
            return new FileStream(GetFullPath(assetPath), FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public static async UniTask<Stream> LoadTextUnmanagedStreamAsync(string assetPath)
        {
            await UniTask.Yield();
            return LoadTextUnmanagedStream(assetPath);
        }

        public static byte[] LoadTextBytes(string assetPath)
        {
            if (!Exists(assetPath))
            {
                D.I?.ErrorFormat("ResourceMgr: asset not found: {0}", assetPath);
                return null;
            }
            return File.ReadAllBytes(GetFullPath(assetPath));
        }

        public static async UniTask<byte[]> LoadTextBytesAsync(string assetPath)
        {
            await UniTask.Yield();
            return LoadTextBytes(assetPath);
        }

        /// <summary>
        /// A settings asset; its file holds the asset's fields as JSON (a prefab it references by
        /// its path). Null when it is missing.
        /// </summary>
        public static T LoadScriptableObject<T>(string assetPath) where T : ScriptableObject
        {
            return LoadScriptableObject(assetPath, typeof(T)) as T;
        }

        /// <summary>
        /// A settings asset loaded for owner: it stays loaded while owner holds it.
        /// </summary>
        public static T LoadScriptableObject<T>(Object owner, string assetPath) where T : ScriptableObject
        {
            BindAsset(owner, assetPath);
            return LoadScriptableObject<T>(assetPath);
        }

        static ScriptableObject LoadScriptableObject(string assetPath, Type type)
        {
            if (sLoaded.TryGetValue(assetPath ?? string.Empty, out var loaded) && type.IsInstanceOfType(loaded.asset))
            {
                return (ScriptableObject)loaded.asset;
            }
            if (!Exists(assetPath))
            {
                return null;
            }
            var asset = ScriptableObject.CreateInstance(type);
            try
            {
                Overwrite(Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(GetFullPath(assetPath))), asset, null);
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("ResourceMgr: cannot read {0}: {1}", assetPath, e.Message);
                return null;
            }
            sLoaded[assetPath] = new Asset(assetPath, asset);
            return asset;
        }

        /// <summary>
        /// A text or settings asset; keepLoaded holds it until Unload even when owner goes away.
        /// </summary>
        public static T LoadAsset<T>(string assetPath, Object owner = null, bool keepLoaded = false) where T : Object
        {
            if (sLoaded.TryGetValue(assetPath ?? string.Empty, out var loaded) && loaded.asset is T cached)
            {
                return cached;
            }
            Object asset = null;
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                asset = LoadScriptableObject(assetPath, typeof(T));
            }
            else if (typeof(T) == typeof(TextAsset) && Exists(assetPath))
            {
                asset = new TextAsset(File.ReadAllText(GetFullPath(assetPath)));
            }
            if (asset == null)
            {
                D.I?.ErrorFormat("ResourceMgr: cannot load {0} as {1}", assetPath, typeof(T).Name);
                return null;
            }
            sLoaded[assetPath] = new Asset(assetPath, asset);
            return (T)asset;
        }

        public static async UniTask<T> LoadResourceAsync<T>(string assetPath, Action<T> onLoaded = null,
            bool keepLoaded = false) where T : Object
        {
            await UniTask.Yield();
            var asset = LoadAsset<T>(assetPath, null, keepLoaded);
            onLoaded?.Invoke(asset);
            return asset;
        }

        public static void Unload(string assetPath)
        {
            if (!string.IsNullOrEmpty(assetPath))
            {
                sLoaded.Remove(assetPath);
            }
        }

        /// <summary>
        /// Ties the asset to owner: it stays loaded while owner holds it.
        /// </summary>
        public static void BindAsset(Object owner, string assetPath)
        {
            if (owner is null || string.IsNullOrEmpty(assetPath))
            {
                return;
            }
            if (!sOwners.TryGetValue(owner, out var paths))
            {
                sOwners[owner] = paths = new HashSet<string>();
            }
            paths.Add(assetPath);
        }

        /// <summary>
        /// Lets go of every asset loaded for owner; those no other owner holds are unloaded.
        /// </summary>
        public static void UnloadAssets(Object owner)
        {
            if (owner is null || !sOwners.Remove(owner, out var paths))
            {
                return;
            }
            foreach (var path in paths)
            {
                if (!IsHeld(path))
                {
                    Unload(path);
                }
            }
        }

        /// <summary>
        /// Lets go of the assets whose owners have been destroyed.
        /// </summary>
        public static void Collect()
        {
            var dead = new List<Object>();
            foreach (var owner in sOwners.Keys)
            {
                if (owner == null)
                {
                    dead.Add(owner);
                }
            }
            foreach (var owner in dead)
            {
                UnloadAssets(owner);
            }
        }

        static bool IsHeld(string assetPath)
        {
            foreach (var paths in sOwners.Values)
            {
                if (paths.Contains(assetPath))
                {
                    return true;
                }
            }
            return false;
        }

        static T LoadArt<T>(Object owner, string assetPath, Func<T> placeholder) where T : Object
        {
            BindAsset(owner, assetPath);
            if (sLoaded.TryGetValue(assetPath ?? string.Empty, out var loaded) && loaded.asset is T cached)
            {
                return cached;
            }
            var asset = placeholder();
            if (asset == null)
            {
                return null;
            }
            asset.name = Path.GetFileNameWithoutExtension(assetPath ?? string.Empty);
            if (!string.IsNullOrEmpty(assetPath))
            {
                sLoaded[assetPath] = new Asset(assetPath, asset);
            }
            return asset;
        }

        static Texture2D BlankTexture() => new Texture2D(4, 4);

        /// <summary>
        /// The owner may be any object, as the march lines' manager passes itself; only an engine
        /// object holds the material, any other leaves it loaded until Unload.
        /// </summary>
        public static Material LoadMaterial(object owner, string assetPath)
        {
            return LoadArt(owner as Object, assetPath, () => new Material(Shader.Find("Hidden/Blank")));
        }

        public static ShaderVariantCollection LoadShaderVariantCollection(string assetPath)
        {
            return LoadArt(null, assetPath, () => new ShaderVariantCollection());
        }

        public static async UniTask<Material> LoadMaterialAsync(Object owner, string assetPath)
        {
            await UniTask.Yield();
            return LoadMaterial(owner, assetPath);
        }

        public static async UniTask<Shader> LoadShaderAsync(Object owner, string assetPath)
        {
            await UniTask.Yield();
            return LoadArt(owner, assetPath, () => Shader.Find(Path.GetFileNameWithoutExtension(assetPath ?? string.Empty)));
        }

        /// <summary>
        /// The shader at assetPath, kept until Unload.
        /// </summary>
        public static Shader LoadShader(this string assetPath)
        {
            return LoadArt(null, assetPath, () => Shader.Find(Path.GetFileNameWithoutExtension(assetPath ?? string.Empty)));
        }

        /// <summary>
        /// Starts loading the scene at assetPath and hands the engine's operation to wrapper; unless
        /// wrapper allows activation, the scene waits at 0.9 until the caller allows it. Ends once
        /// the load has started.
        /// </summary>
        public static async UniTask LoadSceneAsync(string assetPath, LoadSceneMode mode, LoadSceneWrapper wrapper)
        {
            await UniTask.Yield();
            var op = SceneManager.LoadSceneAsync(assetPath, mode);
            op.allowSceneActivation = wrapper.AllowSceneActivation;
            wrapper.AsyncOperation = op;
        }

        public static async UniTask UnloadSceneAsync(string assetPath)
        {
            await SceneManager.UnloadSceneAsync(assetPath);
        }

        public static async UniTask<Sprite> LoadSpriteAsync(Object owner, string assetPath, CancellationToken cancellationToken = default)
        {
            await UniTask.Yield(cancellationToken);
            return LoadArt(owner, assetPath, () => Sprite.Create(BlankTexture(), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)));
        }

        /// <summary>
        /// A new instance of the prefab at assetPath; framingInstantiate spreads the instantiation
        /// over frames. No prefab's art ships: the instance is the engine's blank placeholder. A
        /// prefab whose settings a screen needs ships in its plainest form, the JSON of its
        /// components' serialized fields by "Type" or "node/path:Type" (a type of the game or the engine).
        /// </summary>
        public static async UniTask<GameObject> LoadGameObjectAsync(string assetPath, bool framingInstantiate = false)
        {
            await UniTask.Yield();
            var instance = UnityEngine.StandIn.Placeholder.Mark(new GameObject(Path.GetFileNameWithoutExtension(assetPath ?? string.Empty)), assetPath);
            if (Exists(assetPath))
            {
                // As a prefab's components are given their fields before they awake, the instance is
                // inactive while its settings are applied.
                instance.SetActive(false);
                foreach (var (key, fields) in Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(GetFullPath(assetPath))))
                {
                    var colon = key.LastIndexOf(':');
                    var node = colon < 0 ? instance.transform : instance.transform.Find(key.Substring(0, colon));
                    Type type = null;
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        type ??= assembly.GetType(key.Substring(colon + 1));
                    }
                    Overwrite((Newtonsoft.Json.Linq.JObject)fields, node.gameObject.GetComponent(type), instance.transform);
                }
                instance.SetActive(true);
            }
            BindAsset(instance, assetPath);
            return instance;
        }

        /// <summary>
        /// Sets the serialized fields of target from their JSON; a reference to an engine object is
        /// written as a string: a node path below root (the node, or its component of the field's
        /// type), or the path of a prefab ("Assets/..."), which loads as a blank placeholder.
        /// </summary>
        static void Overwrite(Newtonsoft.Json.Linq.JObject fields, object target, Transform root)
        {
            foreach (var property in new List<Newtonsoft.Json.Linq.JProperty>(fields.Properties()))
            {
                System.Reflection.FieldInfo field = null;
                for (var type = target.GetType(); field == null && type != null; type = type.BaseType)
                {
                    field = type.GetField(property.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                }
                if (field == null || !typeof(Object).IsAssignableFrom(field.FieldType) || property.Value.Type != Newtonsoft.Json.Linq.JTokenType.String)
                {
                    continue;
                }
                var path = (string)property.Value;
                var node = path.StartsWith("Assets/")
                    ? LoadArt(null, path, () => UnityEngine.StandIn.Placeholder.Mark(new GameObject(), path))
                    : root.Find(path).gameObject;
                field.SetValue(target, field.FieldType.IsAssignableFrom(typeof(GameObject)) ? node : node.GetComponent(field.FieldType));
                property.Remove();
            }
            JsonUtility.FromJsonOverwrite(fields.ToString(), target);
        }

        /// <summary>
        /// Shows the sprite at assetPath in image, loaded for owner.
        /// </summary>
        public static void LoadImage(Image image, Object owner, string assetPath, bool setNativeSize = false)
        {
            LoadSpriteAsync(owner, assetPath).ContinueWith(sprite =>
            {
                if (image == null)
                {
                    return;
                }
                image.sprite = sprite;
                if (setNativeSize)
                {
                    image.SetNativeSize();
                }
            }).Forget();
        }

        /// <summary>
        /// Shows the texture at assetPath in rawImage, loaded for owner.
        /// </summary>
        public static void LoadRawImage(RawImage rawImage, Object owner, string assetPath, bool setNativeSize = false)
        {
            var texture = LoadArt(owner, assetPath, BlankTexture);
            if (rawImage == null)
            {
                return;
            }
            rawImage.texture = texture;
            if (setNativeSize)
            {
                rawImage.SetNativeSize();
            }
        }
    }
}
