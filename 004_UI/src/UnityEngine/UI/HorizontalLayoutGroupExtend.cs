/*
 * Lays children out horizontally, then raises each one by how far it sits from the middle.
 */
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroupExtend : HorizontalLayoutGroup
    {
        [SerializeField]private float verticalOffset = 10;
        public override void SetLayoutHorizontal()
        {
            base.SetLayoutHorizontal();
        }

        public override void SetLayoutVertical()
        {
            base.SetLayoutVertical();

            var childCount = rectChildren.Count;
            // Middle index: with 5 children it is 2.0, so child 0 moves up 20 and child 2 stays
            // put; with 4 children the offsets are 15, 5, 5, 15.
            float index = (childCount - 1) / 2.0f;
            for (int i = 0; i < childCount; i++)
            {
                var trans = (Transform)rectChildren[i];
                float offsetIndex = Mathf.Abs(i - index);
                trans.localPosition += new Vector3(0.0f, offsetIndex*verticalOffset, 0.0f);
            }
        }
    }
}
