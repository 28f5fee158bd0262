/*
 * Stores and reads task progress and completion, keyed by task config id plus a unique id, and
 * returns task configs.
 */
using alteria;
namespace GameCommon.Task
{
    public interface ITaskDataProvider
    {
        void SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit, long uniqueId);
        long GetTaskProgress(int taskCfgID, long uniqueId);
        ITaskCfg GetTaskCfg(int taskCfgID);
        bool IsCompleted(int taskCfgID, long uniqueId);
    }
}
