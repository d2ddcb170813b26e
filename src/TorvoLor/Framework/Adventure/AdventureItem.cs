using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// An item that the hero carries, read from Resources/Items/name: its name and picture.
	/// </summary>
	public class AdventureItem : ScriptableObject
	{
		public Sprite picture;
	}
}
