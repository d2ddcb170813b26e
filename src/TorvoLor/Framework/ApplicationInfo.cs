namespace TorvoLor.Framework
{
	/// <summary>
	/// Settings of this build of the game.
	/// </summary>
	public class ApplicationInfo
	{
		public bool usesGamepad;
	}
}
