/*
 * Empty abstract base type for the payload that CustomPointerEventData carries.
 */
namespace UI
{
    public abstract class CustomData
    {
        
    }
}
