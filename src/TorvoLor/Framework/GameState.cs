namespace TorvoLor.Framework
{
	/// <summary>
	/// BaseGameController starts in Menu; SequencePlayer moves between Sequence and Running.
	/// </summary>
	public enum GameState
	{
		Running,
		Paused,
		Menu,
		Ended,
		Loading,
		Sequence
	}
}
