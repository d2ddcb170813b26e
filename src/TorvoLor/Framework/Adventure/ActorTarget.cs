using System.Collections.Generic;
using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// Where an actor walks to: the path there on its level grid (a straight line without one) and
	/// how near counts as reached.
	/// </summary>
	public class ActorTarget
	{
		private LevelGrid _grid;
		private List<Vector2> _path = new List<Vector2>();
		private float _reach;
		private bool _isReached = true;

		public bool isReached
		{
			get { return _isReached; }
		}

		public void SetPathField(LevelGrid grid)
		{
			_grid = grid;
		}

		/// <summary>
		/// A goal that cannot be reached leaves the actor standing.
		/// </summary>
		public void Set(Vector2 from, Vector2 to, float reach)
		{
			_reach = reach;
			_path = _grid != null ? _grid.FindPath(from, to) : new List<Vector2> { to };
			_isReached = _path == null;
			if (_path == null)
			{
				_path = new List<Vector2>();
			}
		}

		public void DisableTarget()
		{
			_path.Clear();
			_isReached = true;
		}

		public bool CanStand(Vector2 point)
		{
			return _grid == null || _grid.IsWalkable(point);
		}

		/// <summary>
		/// The position after walking a distance along the path; the target is reached within reach of
		/// the goal.
		/// </summary>
		public Vector2 Walk(Vector2 position, float distance)
		{
			while (_path.Count > 0 && !(_path.Count == 1 && Vector2.Distance(position, _path[0]) <= _reach))
			{
				Vector2 next = Vector2.MoveTowards(position, _path[0], distance);
				distance -= Vector2.Distance(position, next);
				position = next;
				if (position != _path[0])
				{
					return position;
				}

				_path.RemoveAt(0);
			}

			DisableTarget();
			return position;
		}
	}
}
