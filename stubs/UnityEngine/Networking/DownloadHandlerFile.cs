// Stand-in for Unity's UnityEngine.Networking.DownloadHandlerFile (the engine is the host and is not rebuilt here):
// writes the body to a file.
using System.IO;

namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string m_Path;

        public DownloadHandlerFile(string path) { m_Path = path; }

        internal override void ReceiveBody(byte[] body)
        {
            var dir = Path.GetDirectoryName(m_Path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(m_Path, body);
        }

        public override byte[] data => null;
        public override string text => null;
    }
}
