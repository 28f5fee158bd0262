/*
 * Union red-dot tip kinds: Help is 0, Apply is 1 and Invite is 2.
 */
namespace GameCommon.Const
{
    public static class UnionRedTip
    {
        public const int Help = 0;
        public const int Apply = 1;
        public const int Invite = 2;
    }
}
