/*
 * Declares an empty public class with no members in the Network namespace.
 */
namespace Network
{
    public class ChannelClient
    {
    }
}
