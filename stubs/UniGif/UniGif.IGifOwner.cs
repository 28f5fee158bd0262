// Stand-in for the UniGif plug-in's UniGif.IGifOwner: what receives the frames of a GIF being decoded.
public static partial class UniGif
{
    public interface IGifOwner
    {
        void OnBeginDecode(int frameCount);

        void AddFrame(int frame, GifTexture gifTexture);

        void OnEndDecode();
    }
}
