/*
 * Removes the scene object named by the story key. If it has an AdventureAnimationController among
 * its children, that controller fades it out and the object is destroyed two seconds later;
 * otherwise it is destroyed at once. An unknown name does nothing.
 */
using UnityEngine;
using TorvoLor.Framework;

[NodeCategory("Scene")]
public class DestroyAction : IStoryCrafterAction, IStoryCrafterInstantAction
{	
	public void Execute(StoryItem storyItem)
	{
		GameObject targetObject = GameObject.Find(storyItem.key);
		if (targetObject != null) {
			AdventureAnimationController controller = targetObject.GetComponentInChildren<AdventureAnimationController>();
			if (controller != null) {
				controller.FadeOut();
				MonoBehaviour.Destroy(targetObject, 2f);
			} else {
				MonoBehaviour.Destroy(targetObject);
			}
		}
	}
}
