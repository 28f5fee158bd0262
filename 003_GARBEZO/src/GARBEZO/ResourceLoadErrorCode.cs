/*
 * Codes for failed resource loads; UNKNOWN is fixed at 0, so a default-initialized value reads as
 * UNKNOWN.
 */
namespace GARBEZO
{
    public enum ResourceLoadErrorCode
    {
        UNKNOWN = 0,
        ASSET_PATH_EMPTY = 1,
        ASSET_NOT_FOUND = 2,
        ASSET_TYPE_NOT_MATCH = 3,
        ASSET_OBJECT_NULL = 4,
        ASSET_REQUEST_NULL = 5,
        ASSET_BUNDLE_NULL = 6,
    }
}
