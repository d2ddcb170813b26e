using System.Collections.Generic;

namespace TorvoLor.Framework
{
	/// <summary>
	/// One choice of a Multi node: the next node that needs the game, and the Set and one-shot Check
	/// nodes met on the way there.
	/// </summary>
	public class StoryChoice
	{
		public StoryItem storyItem;
		public List<StoryItem> executionList = new List<StoryItem>();
	}
}
