// Stand-in for the DOTween plug-in's DG.Tweening.DOTweenAnimation: the inspector-made tween of a GameObject. No inspector data reaches
// the stand-in, so the tween it makes keeps the animation's timing (delay, duration, loops, ease) and moves nothing.
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float delay;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool autoGenerate = true;
        public bool autoPlay = true;
        public bool autoKill = true;
        public Vector3 endValueV3;
        public Tween tween;
        // Called when the tween completes, if hasOnComplete is set.
        public bool hasOnComplete;
        public UnityEvent onComplete;

        void Awake()
        {
            if (autoGenerate) CreateTween(false, autoPlay);
        }

        void OnDestroy()
        {
            DOKill();
        }

        // Makes the tween unless there is a live one (or always, when asked).
        public void CreateTween(bool regenerateIfExists = false, bool andPlay = true)
        {
            if (tween != null && tween.Active)
            {
                if (!regenerateIfExists) return;
                tween.Kill();
            }
            var created = new Tweener(duration, null, f => { });
            created.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType);
            created.AutoKill = autoKill;
            created.id = id;
            created.target = gameObject;
            created.Playing = andPlay;
            created.onComplete = () =>
            {
                if (hasOnComplete) onComplete?.Invoke();
            };
            tween = DOTween.Add(created);
        }

        public void RecreateTween()
        {
            CreateTween(true, autoPlay);
        }

        public void DOPlay()
        {
            tween.Play();
        }

        public void DOPause()
        {
            tween.Pause();
        }

        public void DORewind()
        {
            tween.Rewind();
        }

        public void DORestart()
        {
            tween.Restart();
        }

        public void DOPlayForward()
        {
            tween.PlayForward();
        }

        public void DOPlayBackwards()
        {
            tween.PlayBackwards();
        }

        public void DOKill()
        {
            tween.Kill();
            tween = null;
        }
    }
}
