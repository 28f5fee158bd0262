/*
 * Reads the player id, name and pay token from Logic.G; the name and token are empty strings when
 * no player exists.
 */
using GARBEZO;

namespace Helper
{
    public class SdkInfoProvider : ISdkInfoProvider
    {
        public long PlayerId => Logic.G.PlayerID;
        public string PlayerName => Logic.G.Player?.GetMeta<Logic.BasicMeta>().Name ?? "";
        public string PayToken => Logic.G.Player?.GetMeta<Logic.BasicMeta>().PayToken ?? "";
    }
}
