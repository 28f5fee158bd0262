/*
 * Read-only type, config id, value and id of one entry.
 */
namespace Logic
{
    public interface IIDVal
    {
        public int Typ { get; }
        public long CfgID { get; }
        public long Val { get; }
        public long ID { get; }
    }
}
