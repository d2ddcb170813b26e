namespace TorvoLor.Framework
{
	/// <summary>
	/// A Custom node that acts at once, while the story player walks past it.
	/// </summary>
	public interface IStoryCrafterInstantAction : IStoryCrafterAction
	{
		void Execute(StoryItem storyItem);
	}
}
