/*
 * Story action that starts the sequence named by the story key on the game's sequence player and
 * returns right away.
 */
using UnityEngine;
using TorvoLor.Framework;

[NodeCategory("Logic")]
public class SequenceAction : IStoryCrafterAction, IStoryCrafterInstantAction
{
	public void Execute(StoryItem storyItem)
	{
		Game.Instance.sequencePlayer.Play(storyItem.key);
	}
}
