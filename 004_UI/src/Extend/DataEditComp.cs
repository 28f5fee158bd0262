/*
 * Copies this component's Unity position, rotation and local scale into the transform of its
 * DataImportComp payload, then lets the payload write itself to a stream.
 */
using System.IO;
using UnityEngine;

namespace Extend
{
    public abstract class DataEditComp<T> : MonoBehaviour, IDataEditComp where T : DataImportComp, new()
    {
        [DataExportFilename]
        public static string ExportFilename { get { return typeof(T).Name; } }

        public T data = new T();

        public void Write(Stream stream)
        {
            var t = this.transform;
            data.transform.position = t.position;
            data.transform.rotation = t.rotation;
            data.transform.scale = t.localScale;
            data.Write(stream);
        }
    }
}
