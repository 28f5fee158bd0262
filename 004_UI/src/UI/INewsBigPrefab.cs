/*
 * Abstract subclass of UINewsPrefab that adds no members; both rank news widgets derive from it.
 */
namespace UI
{
    public abstract class INewsBigPrefab : UINewsPrefab
    {
    }
}
