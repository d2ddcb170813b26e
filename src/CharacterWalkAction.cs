/*
 * Story event action that walks a named actor to a named target object and finishes only once the
 * actor's target reports it is reached. Execute runs Walk as a coroutine on the Game instance.
 * Walk resolves both objects, disables any dynamic obstacle on the actor and then hands off to
 * StartWalking, which sets the target and polls it each frame.
 */
using UnityEngine;
using System.Collections;
using TorvoLor.Framework;
using TorvoLor.Framework.Adventure;

[NodeCategory("Scene")]
public class CharacterWalkAction : IStoryCrafterAction, IStoryCrafterEventAction
{
	public IEnumerator Execute(StoryItem storyItem)
	{
		yield return Game.Instance.StartCoroutine(Walk(storyItem.key, storyItem.content));
	}
	
	#region Walking
	
	public static IEnumerator Walk(string actorName, string targetObjectName)
	{
		GameObject actorObject = GameObject.Find(actorName);
		if (actorObject == null) {
			Debug.LogWarning("Actor " + actorName + " not found");
			yield break;
		}
		// The obstacle is disabled before the Actor and target lookups, so it stays disabled even
		// when the walk is abandoned because one of them is missing.
		DynamicObstacle obstacle = actorObject.GetComponentInChildren<DynamicObstacle>();
		if (obstacle != null)
			obstacle.DisableObstacle();
		// The Actor is searched from the root downward, so the key may name any child object of
		// the character.
		Actor actor = actorObject.transform.root.GetComponentInChildren<Actor>();
		if (actor == null) {
			Debug.LogWarning("Actor " + actorName + " not found");		
			yield break;
		}
		
		GameObject targetObject = GameObject.Find(targetObjectName);
		if (targetObject == null) {
			Debug.LogWarning("Target " + targetObjectName + " not found");
			yield break;
		}
		Transform target = targetObject.transform;
		
		yield return Game.Instance.StartCoroutine(StartWalking(actor, target));
	}
	
	static IEnumerator StartWalking(Actor actor, Transform target)
	{
		actor.SetTarget(target, false);
		// The first isReached check happens one frame after SetTarget, not in the same frame.
		yield return null;
		while (!actor.target.isReached)
			yield return null;
	}
	
	#endregion
}
