/*
 * Keeps this object on the ground plane y = 0, at the point where the main camera's forward ray
 * meets it, repositioning once per frame at PostLateUpdate while enabled, in edit mode too. The
 * loop is tied to a CancellationTokenSource created in OnEnable and cancelled in OnDisable.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Utils
{
    [ExecuteAlways]
    [DisallowMultipleComponent]
    public class LocateToViewCenter : MonoBehaviour
    {
        private Transform mTransform;
        private CancellationTokenSource mCts;
        
        private void Start()
        {
            mTransform = transform;
        }
    
        private void OnEnable()
        {
            mCts ??= new CancellationTokenSource();
            LocateAsync(mCts.Token).Forget();
        }

        private void OnDisable()
        {
            if (mCts != null)
            {
                var cts = mCts;
                mCts = null;
                cts.Cancel();
                cts.Dispose();
            }
        }

        private async UniTaskVoid LocateAsync(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                await UniTask.Yield(PlayerLoopTiming.PostLateUpdate, cancellationToken);
                Locate();
            }
        }

        private void Locate()
        {
            // mTransform is set in Start, which can come after OnEnable, so early ticks return
            // here.
            if (Logic.G.MainCamera == null || mTransform == null)
            {
                return;
            }
            
            var cameraTrans = Logic.G.MainCamera.transform;
            var plane = new Plane(Vector3.up, Vector3.zero);
            var ray = new Ray(cameraTrans.position, cameraTrans.forward);
            // Raycast fails when the camera looks parallel to or away from the plane, and the
            // object then stays put. Example: a camera at (0,10,-10) facing down at 45° gives
            // enter ≈ 14.14 and moves the object to (0,0,0).
            if (plane.Raycast(ray, out var enter))
            {
                var collidePos = ray.GetPoint(enter);
                mTransform.position = collidePos;
            }
        }
    }
}
