using System;
using System.Collections.Generic;
using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// Blocks the level grid's cells whose centres lie in a box of its size around it, until
	/// DisableObstacle.
	/// </summary>
	public class DynamicObstacle : MonoBehaviour
	{
		private static readonly List<DynamicObstacle> _obstacles = new List<DynamicObstacle>();

		public Vector2 size = new Vector2(1f, 1f);

		private void Awake()
		{
			_obstacles.Add(this);
		}

		private void OnDestroy()
		{
			_obstacles.Remove(this);
		}

		public void DisableObstacle()
		{
			_obstacles.Remove(this);
		}

		public static bool Blocks(Vector2 point)
		{
			return _obstacles.Exists(o => o.gameObject.activeInHierarchy
				&& Math.Abs(point.x - o.transform.position.x) < o.size.x * 0.5f
				&& Math.Abs(point.y - o.transform.position.y) < o.size.y * 0.5f);
		}
	}
}
