using System.Collections;

namespace TorvoLor.Framework
{
	/// <summary>
	/// A Custom node that stops the story player: the game runs it as a coroutine, then goes on.
	/// </summary>
	public interface IStoryCrafterEventAction : IStoryCrafterAction
	{
		IEnumerator Execute(StoryItem storyItem);
	}
}
