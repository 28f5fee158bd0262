/*
 * Contravariant sink: an IDataTaker of a base type can stand where one of a derived type is
 * expected.
 */
namespace GARBEZO.DataPipe
{
    public interface IDataTaker<in T>
    {
        void Take(T data);
    }
}
