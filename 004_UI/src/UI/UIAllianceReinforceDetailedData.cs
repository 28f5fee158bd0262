/*
 * Reinforcement detail input: city unit ID, mailbox, and an attacker flag defaulting to true.
 */
using alteria;
using Map;

namespace UI
{
    public class UIAllianceReinforceDetailedData : UIData
    {
        public long cityUnitID;
        public EntityUnitMailBox mailbox;
        public bool isAttacker = true;
    }
}
