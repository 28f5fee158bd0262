/*
 * Enums tracking whether a pull history request awaits a response, and which kind of pull is
 * requested.
 */
using alteria;
using GameCommon;
using GARBEZO;

namespace Logic
{
	public enum PullHistoryRequestStateEnum
	{
		Standby = 0,
		WaitingResponse,
	}

	public enum PullRequestEnum
	{
		None = 0,
		History,
		New,
	}
}
