// Stand-in for the DOTween plug-in's DG.Tweening.LoopType.
namespace DG.Tweening
{
    public enum LoopType
    {
        // Each loop starts again from the start.
        Restart,
        // Every other loop runs backwards.
        Yoyo,
        // Each loop goes on from where the last one ended (run as Restart by the stand-in).
        Incremental
    }
}
