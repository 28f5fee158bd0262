/*
 * Holds position, rotation and scale as plain values with no Unity scene object behind them;
 * right, up and forward rotate the unit axes by the stored rotation. DataImportComp carries one
 * such transform and must implement Read, while Write does nothing unless overridden.
 */
using System.IO;
using UnityEngine;

namespace Extend
{
    public class Transform
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 scale { get; set; }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public override string ToString()
        {
            return $"[Extend.Transform] pos:{position} rot:{rotation}";
        }
    }

    public abstract class DataImportComp
    {
        public Transform transform = new Transform();
        public abstract void Read(Stream stream);
        public virtual void Write(Stream stream) { }
    }
}
