/*
 * Story action that loads the LevelConnection asset named by the content from the LevelConnections
 * Resources folder and passes it to Game.Instance.Load.
 */
using UnityEngine;
using TorvoLor.Framework;

[NodeCategory("Scene")]
public class TeleportAction : IStoryCrafterAction, IStoryCrafterInstantAction
{	
	public void Execute(StoryItem storyItem)
	{
		LevelConnection connection = GetLevelConnectionByName(storyItem.content);
		Game.Instance.Load(connection);
	}
	
	LevelConnection GetLevelConnectionByName(string content)
	{
		// The content is appended to the folder prefix, so a content of "Cave" loads
		// "LevelConnections/Cave".
		return Resources.Load<LevelConnection>("LevelConnections/" + content);
	}
}
