/*
 * Story action that ends the game at once through Game.Instance.EndGame and ignores the story
 * item.
 */
using TorvoLor.Framework;

[NodeCategory("Cutscene")]
public class EndGameAction : IStoryCrafterAction, IStoryCrafterInstantAction
{		
	public void Execute(StoryItem storyItem)
	{
		Game.Instance.EndGame();
	}
}
