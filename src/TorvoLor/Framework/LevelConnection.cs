using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// A way into a level, read from Resources/LevelConnections/name: the level and the name of the
	/// object there where the hero enters.
	/// </summary>
	public class LevelConnection : ScriptableObject
	{
		public string level;
		public string entry;
	}
}
