/*
 * Story event action that pauses the story for the number of seconds in the content, read through
 * contentAsFloat.
 */
using UnityEngine;
using System.Collections;
using TorvoLor.Framework;

[NodeCategory("Cutscene")]
public class WaitAction : IStoryCrafterAction, IStoryCrafterEventAction 
{
	public IEnumerator Execute(StoryItem storyItem)
	{
		yield return new WaitForSeconds(storyItem.contentAsFloat);
	}
}
