/*
 * A scroll-view cell that shows its position by scrubbing an Animator's scroll state instead of
 * playing it over time. Its content is shown and hidden through the shared context's
 * PrefabInitEvent.
 */
using UnityEngine.UI.Extensions;
using UnityEngine;

namespace UI
{
    public class FancySelectCell : FancyCell<int, SelectContext>
    {
        private static readonly int Scroll = Animator.StringToHash("scroll");

        [SerializeField]
        private Animator animator;
        private float mCurrentPosition;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Play is skipped while the animator is inactive, so enabling the cell re-applies the last
        /// position.
        /// </summary>
        private void OnEnable() { UpdatePosition(mCurrentPosition); }

        public override void UpdateContent(int index)
        {
            Context.PrefabInitEvent?.Show(index, gameObject);
        }

        public override void SetVisible(bool visible)
        {
            base.SetVisible(visible);
            if (!visible)
            {
                Context.PrefabInitEvent?.Hide(gameObject);
            }
        }

        public override void UpdatePosition(float position)
        {
            mCurrentPosition = position;

            if (animator.isActiveAndEnabled)
            {
                animator.Play(Scroll, -1, position);
            }

            // A speed of 0 freezes the pose at the normalized time that Play set.
            animator.speed = 0;
        }
    }
}
