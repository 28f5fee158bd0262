/*
 * Window data carrying a single integer, tryOutHeroID.
 */
#pragma warning disable 0414
#pragma warning disable 0649
#pragma warning disable 0169
namespace UI
{
    public class UITryOutMonsterData : UIData
    {
        public int tryOutHeroID;
    }
}
