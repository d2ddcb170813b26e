/*
 * Story action that adds or removes the inventory item named by the content; the key chooses Get
 * or Remove without regard to case.
 */
using System;
using UnityEngine;
using TorvoLor.Framework;
using TorvoLor.Framework.Adventure;

[NodeCategory("Items")]
public class ItemAction : IStoryCrafterAction, IStoryCrafterInstantAction
{
	public enum ItemActionType
	{
		Get,
		Remove
	}
		
	public void Execute(StoryItem storyItem)
	{
		ItemActionType type = TypeFromString(storyItem.key);
		switch (type) {
		case ItemActionType.Get :
			Game.Instance.inventory.Add(storyItem.content);
			break;
		case ItemActionType.Remove :
			Game.Instance.inventory.Remove(storyItem.content);
			break;
		}
	}
	
	public static ItemActionType TypeFromString(string typeName)
	{
		try {
			// A null, empty or unknown key makes Enum.Parse throw and falls back to Get, so a
			// misspelled Remove key adds the item instead of removing it.
			return (ItemActionType) System.Enum.Parse(typeof(ItemActionType), typeName, true);
		} catch {
			return ItemActionType.Get;		
		} 
	}
}
