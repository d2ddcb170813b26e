using System.Collections.Generic;

namespace TorvoLor.Framework
{
	/// <summary>
	/// What the player has done, kept in save games: the hashes of the objects that were used.
	/// </summary>
	public class GameStateData
	{
		public List<int> wasUsed = new List<int>();
	}
}
