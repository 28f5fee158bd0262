/*
 * Shows one floating tip: Play finds and caches every DOTween animation under the item's
 * GameObject, activates it, lets the subclass fill it through SetData, then builds and plays each
 * tween. Stop rewinds the tweens and hides the object.
 */
using DG.Tweening;

namespace UI
{
    public abstract class FloatTipsItemBase<TData> : UIWidget, IFloatTipsItem<TData>
    {
        protected DOTweenAnimation[] mAnims;
        
        protected abstract void SetData(TData data);

        public void Play(TData data)
        {
            // Looked up once, on the first Play, so tweens added under the object later are not
            // picked up.
            if (mAnims == null)
                mAnims = base.GameObject.GetComponentsInChildren<DOTweenAnimation>();
            
            base.GameObject.SetActive(true);
            SetData(data);
            foreach (var anim in mAnims)
            {
                anim.CreateTween();
                anim.DOPlay();
            }
        }

        public void Stop()
        {
            foreach (var anim in mAnims)
            {
                anim.DORewind();
            }
            
            base.GameObject.SetActive(false);
        }

        UnityEngine.GameObject IFloatTipsItem<TData>.GameObject
        {
            get => base.GameObject;
            init => base.GameObject = value;
        }
    }
}
