/*
 * Story check that passes when the game inventory holds the item named by the story item's
 * content.
 */
using TorvoLor.Framework;

[NodeCategory("Items")]
public class HasItemAction : IStoryCrafterAction, IStoryCrafterCheck
{
	public bool Check(StoryItem item)
	{
		return Game.Instance.inventory.HasItem(item.content);	
	}
}
