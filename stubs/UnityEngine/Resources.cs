// Stand-in for Unity's UnityEngine.Resources (the engine is the host and is not rebuilt here; reads <project>/Assets/Resources/<path>.<ext>: text and bytes files as TextAsset; art is not shipped, so a texture or sprite loads as a blank placeholder, and other assets (prefabs, sounds...) as null).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(Texture) || systemTypeInstance == typeof(Texture2D))
                return new Texture2D(4, 4) { name = Path.GetFileName(path) };
            if (systemTypeInstance == typeof(Sprite))
            {
                var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
                sprite.name = Path.GetFileName(path);
                return sprite;
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            var full = Path.Combine(Application.dataPath, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path));
        }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var request = new ResourceRequest(Load(path, type));
            StandIn.Engine.PostToMainThread(request.Complete);
            return request;
        }
        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            StandIn.Engine.PostToMainThread(op.Complete);
            return op;
        }
    }
}
