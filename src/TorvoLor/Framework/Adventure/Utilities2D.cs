using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	public static class Utilities2D
	{
		/// <summary>
		/// The transform of the collider under the pointer on these layers, or null.
		/// </summary>
		public static Transform GetHitFromPointerOnLayers(string[] layers)
		{
			if (Camera.main == null)
			{
				return null;
			}

			Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D hit = Physics2D.OverlapPoint(point, LayerMask.GetMask(layers));
			return hit != null ? hit.transform : null;
		}
	}
}
