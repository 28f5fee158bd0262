/*
 * Abstract subclass of UINewsPrefab that adds no members of its own.
 */
namespace UI
{
    public abstract class INewsMiniPrefab : UINewsPrefab
    {
    }
}
