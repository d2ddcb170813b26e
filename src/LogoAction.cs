/*
 * Cutscene event action that shows the image named by the key as a pushed interface state for two
 * seconds. It then fades the image out and pops the state when the fade completes; unlike
 * ImageAction, it needs no key press.
 */
using System.Collections;
using UnityEngine;
using TorvoLor.Framework;

[NodeCategory("Cutscene")]
public class LogoAction : IStoryCrafterAction, IStoryCrafterEventAction
{
	InterfaceStateImage _interfaceStateImage; 
	public IEnumerator Execute(StoryItem storyItem)
	{
		yield return null;			
		_interfaceStateImage = new InterfaceStateImage(storyItem.key, 0.7f);
		Game.Instance.interfaceManager.stateMachine.Push(_interfaceStateImage);
		yield return new WaitForSeconds(2f);
		_interfaceStateImage.FadeOut();
		while (!_interfaceStateImage.HasFadedOut())
			yield return null;		
		Game.Instance.interfaceManager.stateMachine.Pop();
	}
}
