/*
 * Cutscene event action that shows the image named by the story key as a pushed interface state.
 * It waits for any key, fades the image out, and pops the state once the fade has finished.
 */
using System.Collections;
using UnityEngine;
using TorvoLor.Framework;

[NodeCategory("Cutscene")]
public class ImageAction : IStoryCrafterAction, IStoryCrafterEventAction 
{
	public IEnumerator Execute(StoryItem storyItem)
	{
		
		// anyKeyDown reads presses made in the current frame, so waiting one frame first keeps a
		// press from the starting frame from dismissing the image at once.
		yield return null;			
		_interfaceStateImage = new InterfaceStateImage(storyItem.key, 0.7f);
		Game.Instance.interfaceManager.stateMachine.Push(_interfaceStateImage);
		while (!InputController.anyKeyDown)
			yield return null;
		_interfaceStateImage.FadeOut();
		while (!_interfaceStateImage.HasFadedOut())
			yield return null;
		Game.Instance.interfaceManager.stateMachine.Pop();
	}
	
	InterfaceStateImage _interfaceStateImage;
}
