/*
 * Story action that flips the static SequencePlayer.drawBackground flag, so running it twice
 * restores the original setting.
 */
using UnityEngine;
using TorvoLor.Framework;

[NodeCategory("Cutscene")]
public class ToggleSequenceBackgroundAction : IStoryCrafterAction, IStoryCrafterInstantAction
{
	public void Execute(StoryItem storyItem)
	{
		SequencePlayer.drawBackground = !SequencePlayer.drawBackground;
	}
}
