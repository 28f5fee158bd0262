namespace UnityEngine.UI
{
    /// <summary>
    /// An interface that allows <see cref="LoopScrollRect"/> to automatically calculate 
    /// the layout dimensions of items, given the padding of the scroll view.
    /// </summary>
    public interface ILoopLayoutAdapter
    {
        /// <summary>
        /// The spacing between items in the layout.
        /// </summary>
        Vector2 ContentSpacing { get; }

        /// <summary>
        /// The padding between the contents and the left edge of the scroll view.
        /// </summary>
        float ContentLeftPadding { get; }

        /// <summary>
        /// The padding between the contents and the right edge of the scroll view.
        /// </summary>
        float ContentRightPadding { get; }

        /// <summary>
        /// The padding between the contents and the top edge of the scroll view.
        /// </summary>
        float ContentTopPadding { get; }

        /// <summary>
        /// The padding between the contents and the bottom edge of the scroll view.
        /// </summary>
        float ContentBottomPadding { get; }

        /// <summary>
        /// The constraint count of the layout, used for horizontal or vertical layout.
        /// </summary>
        int ContentConstraintCount { get; }

        /// <summary>
        /// Get the size of an item in the layout along a specific axis.
        /// </summary>
        /// <param name="item">The item to calculate the size of.</param>
        /// <param name="axis">The axis to calculate the size along (0 for x-axis, 1 for y-axis).</param>
        /// <returns>The size of the item along the specified axis.</returns>
        float GetSize(RectTransform item, int axis);

        /// <summary>
        /// Calculates the minimum and maximum padding along a specific axis based off
        /// of the items in the layout.
        /// 
        /// The min padding is the left padding for the x-axis and the bottom padding
        /// for the y-axis and the max padding is the right padding for the x-axis and 
        /// the top padding for the y-axis.
        /// </summary>
        /// <param name="axis">The axis (0 for x-axis, 1 for y-axis)</param>
        /// <param name="minPadding">The minimum padding of the layout.</param>
        /// <param name="maxPadding">The maximum padding of the layout.</param>
        void Padding(int axis, out float minPadding, out float maxPadding);
    }
}
