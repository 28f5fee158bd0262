/*
 * Copies a screen rectangle into a Texture2D and shows it on the GARBEZORawImage on this object.
 * CaptureScreen creates the texture on first use at that rect's size and reads pixels into it.
 * CaptureScreenUI recomputes the rect from symmetric margins, recreates the texture if the size
 * changed, writes a JPG to persistentDataPath and returns its bytes. The texture is destroyed with
 * the component.
 */
using System.IO;
using UnityEngine;

namespace GARBEZO.UI
{
    [RequireComponent(typeof(GARBEZORawImage))]
    public class UICapture : MonoBehaviour
    {
        private GARBEZORawImage m_TargetImage; //用来显示的图片
        private Texture2D m_Texture2D;

        void OnDestroy()
        {
            if (m_Texture2D != null)
            {
                Destroy(m_Texture2D);
            }
        }

        public void CaptureScreen(Rect rect)
        {
            CaptureFrame(rect);
        }

        void CaptureFrame(Rect rect)
        {
            // The texture size is set by the rect it was created with. Later, larger rects read into
            // the same texture.
            if (m_Texture2D == null)
            {
                m_TargetImage = GetComponent<GARBEZORawImage>();
                m_Texture2D = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
                m_Texture2D.filterMode = FilterMode.Bilinear;
            }

            // ReadPixels copies from the current render target, and Apply uploads the result so
            // the RawImage shows it.
            m_Texture2D.ReadPixels(rect, 0, 0);
            m_Texture2D.Apply();

            m_TargetImage.texture = m_Texture2D;
        }

        /// <summary>
        /// <Summary> 截图 (截UI完成后调用)
        /// </Summary>
        public byte[] CaptureScreenUI(Rect rect, out string fileName)
        {
            // rect.x and rect.y act as symmetric margins: a screen 1080 wide with x = 40 gives a
            // width of 1000. It expects CaptureScreen to have run first, since that creates
            // m_Texture2D and finds m_TargetImage.
            rect.width = Screen.width - rect.x * 2;
            rect.height = Screen.height - rect.y * 2;

            if (m_Texture2D.width != (int)rect.width || m_Texture2D.height != (int)rect.height)
            {
                Destroy(m_Texture2D);
                m_Texture2D = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
                m_Texture2D.filterMode = FilterMode.Bilinear;
                m_TargetImage.texture = m_Texture2D;
            }
            m_Texture2D.ReadPixels(rect, 0, 0);
            m_Texture2D.Apply();
            return SaveImage(out fileName);
        }

        private byte[] SaveImage(out string fileName)
        {
            byte[] bytes = m_Texture2D.EncodeToJPG();
            // The file name is fixed, so each capture overwrites the previous file.
            fileName = Application.persistentDataPath + "/ScreenShot.jpg";
            File.WriteAllBytes(fileName, bytes);
            return bytes;
        }
    }
}
