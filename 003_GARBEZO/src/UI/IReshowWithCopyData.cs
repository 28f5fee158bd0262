/*
 * Try-pattern: returns whether a UIData is available and passes it out through copyData.
 */
namespace UI
{
    public interface IReshowWithCopyData
    {
        bool TryGetReshowData(out UIData copyData);
    }
}
