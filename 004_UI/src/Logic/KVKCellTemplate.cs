namespace Logic
{
    public static class KVKCellTemplate
    {
        /// <summary>
        /// Kinds of a KvK map cell (CKVKCellTemplate's Type) that ExpdMeta tells apart. The code
        /// gives no values and nothing declares a counterpart; they are distinct, in order.
        /// </summary>
        public enum CellDataType
        {
            WonderFish = 1,
            Throne,
        }
    }
}
