using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// A clickable area on the Input layer that stands for the usables in sceneItems.
	/// </summary>
	public class ActionTouchable : MonoBehaviour
	{
		public UsableList sceneItems = new UsableList();
	}
}
