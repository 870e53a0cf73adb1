namespace PRIREREN
{
	/// <summary>
	/// Values of SaveManager.MissionStats: 0 (no member) is a mission not reached yet, Played one
	/// that can be played, Completed one that was won.
	/// </summary>
	public enum MissionScoreType
	{
		Played = 1,
		Completed = 2
	}
}
