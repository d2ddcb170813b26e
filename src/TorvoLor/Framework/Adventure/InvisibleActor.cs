using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// Marks an actor that is not seen: it goes straight to where the player points instead of
	/// walking there.
	/// </summary>
	public class InvisibleActor : MonoBehaviour
	{
	}
}
