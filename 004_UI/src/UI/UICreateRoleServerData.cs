/*
 * Describes one server entry in the role-creation server list. CompareTo puts recommended servers
 * ahead of the others. Within each group it puts higher ServerId first.
 */
namespace UI
{
    public class UICreateRoleServerData : UIData, System.IComparable<UICreateRoleServerData>
    {
        public int ServerId { get; set; }
        public string ServerName { get; set; }
        public alteria.ServerStatus ServerState { get; set; }
        public alteria.PlayerNumsState PlayerNumsState { get; set; }
        public bool IsRecommend { get; set; }
        
        public int CompareTo(UICreateRoleServerData other)
        {
            if (this.IsRecommend && !other.IsRecommend)
            {
                return -1;
            }
            if (!this.IsRecommend && other.IsRecommend)
            {
                return 1;
            }
            // With both entries equally recommended, the larger id comes first: ids 5 and 3 put 5
            // ahead.
            if (this.ServerId >= other.ServerId)
            {
                return -1;
            }
            return 1;
        }
    }
}
