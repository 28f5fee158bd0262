namespace UnityEngine.UI
{
    /// <summary>
    /// Optional interface for LoopScrollRect items to know when accessible/visible. 
    /// </summary>
    public interface ILoopItemVisible
    {
        // Set the item Accessible, usually canvasGroup.alpha to 1.
        void Show();

        // Set the item Inaccessible, usually canvasGroup.alpha to 0.
        void Hide();
    }
}
