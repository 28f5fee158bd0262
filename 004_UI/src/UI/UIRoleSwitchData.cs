/*
 * Carries one entry of the role-switch list: the item type, the player's id, name, level text and
 * server, head and frame config ids, custom head address, and a forbidden time.
 */
namespace UI
{
    public class UIRoleSwitchData : UIData
    {
        public RoleSwitchItemType ItemType { get; set; }
        public long PlayerId { get; set; }
        public string PlayerName { get; set; }
        public string PlayerLevel { get; set; }
        public int ServerId { get; set; }
        public int PlayerHeadCfgId { get; set; }
        public int PlayerHeadFrameCfgId { get; set; }
        public string CustomHeadUrl { get; set; }
        public long ForbiddenTime { get; set; }
    }
}
