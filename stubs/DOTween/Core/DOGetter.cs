// Stand-in for the DOTween plug-in's DG.Tweening.Core.DOGetter<T>.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
}
