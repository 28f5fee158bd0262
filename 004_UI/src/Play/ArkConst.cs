/*
 * Int codes for an activity's status and for player ban and unban notifications.
 */
namespace Play
{
	public static class ArkConst
	{
		/// <summary>
		/// Status values are sparse: 0 for no activity, then 4, 5, 7, 9 and 10, with no constant
		/// for the numbers in between.
		/// </summary>
		public const int ARK_ACTIVITY_IS_NONE = 0;
		public const int ARK_ACTIVITY_STATUS_NOT_START = 4;
		public const int ARK_ACTIVITY_STATUS_OPENING = 5;
		public const int ARK_ACTIVITY_STATUS_CANCEL = 7;
		public const int ARK_ACTIVITY_STATUS_OFFLINE = 9;
		public const int ARK_ACTIVITY_STATUS_CLOSED = 10;

		/// <summary>
		/// Notify codes run from 0 to 7 without gaps; 0 also equals ARK_ACTIVITY_IS_NONE, so a bare
		/// 0 cannot tell the two groups apart.
		/// </summary>
		public const int ARK_PLAYER_NOTIFY_BAN_ROLE = 0;             //角色封禁
		public const int ARK_PLAYER_NOTIFY_BAN_UDID = 1;             //设备封禁
		public const int ARK_PLAYER_NOTIFY_UNBAN_ROLE = 2;           //解除角色封禁
		public const int ARK_PLAYER_NOTIFY_UNBAN_UDID = 3;           //解除设备封禁
		public const int ARK_PLAYER_NOTIFY_BAN_ACCOUNT = 4;          //封禁账号
		public const int ARK_PLAYER_NOTIFY_UNBAN_ACCOUNT = 5;        //解除账号封禁
		public const int ARK_PLAYER_NOTIFY_BATCH_BAN_ROLE = 6;       //批量封禁角色
		public const int ARK_PLAYER_NOTIFY_BATCH_BAN_UDID = 7;       //批量封禁设备
	}
}
