/*
 * Story action that sends the message named by the content to the object named by the key, and
 * logs a warning when that object is missing.
 */
using UnityEngine;
using TorvoLor.Framework;

[NodeCategory("Scene")]
public class TriggerAction : IStoryCrafterAction, IStoryCrafterInstantAction
{	
	public void Execute(StoryItem storyItem)
	{		
		GameObject targetObject = GameObject.Find(storyItem.key);			
		// SendMessage with default options calls every MonoBehaviour method of that name on the
		// object and reports an error when none of them has it.
		if (targetObject != null)
			targetObject.SendMessage(storyItem.content);
		else
			Debug.LogWarning("TriggerAction: " + storyItem.key + " not found");
	}
}
