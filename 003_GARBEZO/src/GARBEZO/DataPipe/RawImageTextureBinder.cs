/*
 * Shows the texture delivered by the pipe on a RawImage. While enabled it is registered with the
 * pipe, so it gets the current texture at once; on disable it unregisters and blanks the image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GARBEZO.DataPipe
{
    public class RawImageTextureBinder : MonoBehaviour, IDataTaker<Texture>
    {
        [SerializeField]
        RawImage rawImage;
        [SerializeField]
        TexturePipe pipe;

        void OnEnable()
        {
            if (pipe != null)
                pipe.AddTaker(this);
        }
        void OnDisable()
        {
            if (pipe != null)
                pipe.RemoveTaker(this);
            if (rawImage != null)
                rawImage.texture = null;
        }

        void IDataTaker<Texture>.Take(Texture rt)
        {
            if (rawImage != null)
                rawImage.texture = rt;
        }
    }
}
