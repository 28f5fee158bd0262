/*
 * Slides a queue of UI panels by one panel width or height per call. Every panel in the list moves
 * over ten frames, and then the panel that left view is recycled to the far end of the queue. The
 * list order is the state: index 0 is the visible panel and index 1 is the next to enter. The
 * coroutine holds m_IsSliding for the whole animation, so overlapping calls are ignored. A
 * horizontal change of direction first mirrors the queued panels to the other side of the head.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GARBEZO
{
    public class ContentSlider : MonoBehaviour
    {
        /// <summary>
        /// Order matters: element 0 is treated as the shown panel and the rest as the queue behind
        /// it. The list is rotated in place after each slide.
        /// </summary>
        public List<RectTransform> rectTransforms;

        /// <summary>
        /// Side on which the queued panels sit for horizontal sliding. The default, RightToLeft,
        /// matches panels laid out to the right of the head, because that slide moves everything
        /// toward negative x. Only horizontal slides read or update it.
        /// </summary>
        private SlideDirection m_Direction = SlideDirection.RightToLeft;

        private Coroutine m_Coroutine;

        private bool m_IsSliding = false;

        public GameObject EnabledGameObject
        {
            get
            {
                // The null-conditional makes a null list compare as false, so a null list and an
                // empty list both return null.
                if (rectTransforms?.Count > 0)
                    return rectTransforms[0].gameObject;

                return null;
            }
        }

        public bool IsSliding => m_IsSliding;

        /// <summary>
        /// Returns null for fewer than two panels. Otherwise it returns the object that is last in
        /// the list when the call returns. By then the coroutine has run only its first movement
        /// step and yielded, so the old head has not yet been rotated to the end. A call made while
        /// a slide is running starts nothing but still returns that element.
        /// </summary>
        public GameObject Slide(SlideDirection direction)
        {
            if (rectTransforms == null || rectTransforms.Count < 2)
                return null;

            SlideInternal(direction);

            return rectTransforms[rectTransforms.Count - 1].gameObject;
        }

        private void SlideHorizontal(SlideDirection direction)
        {
            if (direction != m_Direction)
            {
                AdjustDirection();
                // Stored only after mirroring, so a later slide in the same direction leaves the
                // positions alone.
                m_Direction = direction;
            }

            m_Coroutine = StartCoroutine(SlideHorizontal(rectTransforms, 10, direction == SlideDirection.LeftToRight));
        }

        private void SlideVertical(SlideDirection direction)
        {
            m_Coroutine = StartCoroutine(SlideVertical(rectTransforms, 10, direction == SlideDirection.BottomToTop));
        }

        private void SlideInternal(SlideDirection direction)
        {
            if (m_IsSliding)
                return;

            if (m_Coroutine != null)
                StopCoroutine(m_Coroutine);

            if (direction == SlideDirection.LeftToRight || direction == SlideDirection.RightToLeft)
                SlideHorizontal(direction);
            else
                SlideVertical(direction);
        }

        /// <summary>
        /// Adjust the positions to make the list from left to right
        /// </summary>
        private void AdjustDirection()
        {
            RectTransform head = rectTransforms[0];

            // Mirrors each queued panel across the head's x: new x = 2 * head.x - x. With the head
            // at x = 0, a panel at x = 100 moves to x = -100, and y and z are kept.
            for (int i = 1; i < rectTransforms.Count; i++)
            {
                RectTransform rectTransform = rectTransforms[i];
                Vector3 position = rectTransform.position;
                position += new Vector3((head.position.x - position.x) * 2, 0, 0);
                rectTransform.position = position;
            }
        }

        private IEnumerator SlideVertical(List<RectTransform> rects, int frameCount, bool bottomToTop)
        {
            if (rects == null || rects.Count < 2)
                yield break;

            m_IsSliding = true;
            int sign = bottomToTop ? 1 : -1;

            RectTransform head = rects[0];
            // World-space height, because the steps below are added to world positions.
            float distance = RectTransformHelper.GetHeightInWorldSpace(head);

            // Ten frames with a head 600 units tall give 60 units per frame, so the total travel
            // is exactly one head height.
            Vector3 step = new Vector3(0, sign * distance / frameCount, 0);

            RectTransform last = rects[rects.Count - 1];
            // Activates the incoming panel before it starts moving into view.
            rects[1].gameObject.SetActive(true);

            for (int i = 0; i < frameCount; i++)
            {
                foreach (RectTransform item in rects)
                    item.position += step;

                // One step per rendered frame, so the slide lasts ten frames whatever the frame
                // rate.
                yield return null;
            }

            // Places the outgoing head just past the last panel, on the side away from the motion.
            // The gap is half of each panel's height, which puts them edge to edge when pivots are
            // centred.
            head.position = last.position - sign * new Vector3(0, distance / 2 + RectTransformHelper.GetHeightInWorldSpace(last) / 2, 0);
            head.gameObject.SetActive(false);

            // Rotating the list makes the former element 1 the new head, matching what is on
            // screen.
            rects.RemoveAt(0);
            rects.Add(head);

            // Cleared only after the rotation, so Slide calls made during the animation are
            // dropped by SlideInternal.
            m_IsSliding = false;
        }

        private IEnumerator SlideHorizontal(List<RectTransform> rects, int frameCount, bool leftToRight)
        {
            if (rects == null || rects.Count < 2)
                yield break;

            m_IsSliding = true;
            int sign = leftToRight ? 1 : -1;

            RectTransform head = rects[0];
            float distance = RectTransformHelper.GetWidthInWorldSpace(head);

            Vector3 step = new Vector3(sign * distance / frameCount, 0, 0);

            // As in the vertical slide, this activates the second panel, which is the one sliding
            // into view.
            rects[1].gameObject.SetActive(true);

            for (int i = 0; i < frameCount; i++)
            {
                foreach (RectTransform item in rects)
                    item.position += step;

                yield return null;
            }

            RectTransform last = rects[rects.Count - 1];
            // Example: 800-wide panels sliding right to left (sign -1). The head is placed 400 +
            // 400 = 800 units to the right of the last panel, which puts it behind the last panel
            // in the queue.
            head.position = last.position - sign * new Vector3(distance / 2 + RectTransformHelper.GetWidthInWorldSpace(last) / 2, 0, 0);
            head.gameObject.SetActive(false);

            rects.RemoveAt(0);
            rects.Add(head);

            m_IsSliding = false;
        }
    }
}
