/*
 * Story action that loads an AudioClip from Resources at the path given in the key and plays it
 * through the game's audio manager.
 */
using UnityEngine;
using TorvoLor.Framework;

[NodeCategory("Scene", "Cutscene")]
public class SoundAction : IStoryCrafterAction, IStoryCrafterInstantAction
{
	public void Execute(StoryItem storyItem)
	{
		AudioClip sound = Resources.Load<AudioClip>(storyItem.key);
		Game.Instance.audioManager.Play(sound, 1f);
	}
}
