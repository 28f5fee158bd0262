/*
 * Supplies one read-only custom text string for a task.
 */
namespace GameCommon.Task
{
    public interface ITaskCustomText
    {
        string CustomTaskText { get; }
    }
}
