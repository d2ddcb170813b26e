// Plain stand-in for the Unity engine's 2D physics (UnityEngine): box colliders, layers and point
// queries. Nothing moves or collides; Engine.cs sends the trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Component
	{
		public bool isTrigger;
		public Vector2 offset;

		internal abstract Rect area { get; }

		public bool OverlapPoint(Vector2 point)
		{
			return area.Contains(point);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		/// <summary>World rect, origin bottom left.</summary>
		internal override Rect area
		{
			get
			{
				Vector3 position = transform.position;
				return new Rect(position.x + offset.x - size.x * 0.5f, position.y + offset.y - size.y * 0.5f, size.x, size.y);
			}
		}
	}

	public static class Physics2D
	{
		/// <summary>The collider added last wins where several hold the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			return ActiveColliders().Reverse().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point));
		}

		internal static IEnumerable<Collider2D> ActiveColliders()
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>());
		}
	}

	public struct LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Input" };

		public static int NameToLayer(string layerName)
		{
			return System.Array.IndexOf(layers, layerName);
		}

		public static int GetMask(params string[] layerNames)
		{
			return layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (mask, l) => mask | (1 << l));
		}
	}
}
