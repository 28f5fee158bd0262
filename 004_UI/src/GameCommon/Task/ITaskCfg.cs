/*
 * Read-only task config fields: id, type, pre-trace mode, count and two parameters.
 */
namespace GameCommon.Task
{
    public interface ITaskCfg
    {
        int ID { get; }
        int TaskType { get; }
        int PreTrace { get; }
        int Count { get; }
        int Parameter1 { get; }
        int Parameter2 { get; }
    }
}
