namespace TorvoLor.Framework
{
	/// <summary>
	/// Someone who speaks a Text or Multi node, read from FrameworkData/speakers.
	/// </summary>
	public class Speaker
	{
		public int id;
		public string displayName;
		public string portraitId;

		public void Init(int id, string displayName, string portraitId)
		{
			this.id = id;
			this.displayName = displayName;
			this.portraitId = portraitId;
		}
	}
}
