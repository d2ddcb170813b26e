/*
 * Story action that returns a yes or no answer for a story item instead of performing an effect,
 * as HasItemAction does.
 */
using TorvoLor.Framework;

public interface IStoryCrafterCheck : IStoryCrafterAction
{
	bool Check(StoryItem storyItem);
}
