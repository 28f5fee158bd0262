/*
 * A named bundle of a service container and a variable store, read by a scene through its
 * GetService and GetData methods.
 */
using Services.Container;
using Services.DataNode;

namespace Render.Scene
{
    public class SceneData
    {
        public string Name { get; }

        public ServiceContainer Services { get; } = new();

        public Variables Datas { get; } = new();

        public SceneData(string name)
        {
            Name = name;
        }
    }
}
