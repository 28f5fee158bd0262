// Stand-in for the DOTween plug-in's DG.Tweening.Core.DOSetter<T>.
namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}
