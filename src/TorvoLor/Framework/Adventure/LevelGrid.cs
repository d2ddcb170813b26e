using System;
using System.Collections.Generic;
using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// The walkable cells of a level: width by height square cells from origin, its bottom left
	/// corner. A path steps from cell to cell by GridDirection; a cell under a DynamicObstacle is
	/// blocked.
	/// </summary>
	public class LevelGrid : MonoBehaviour
	{
		private static readonly int[] _stepX = { 0, 1, 0, -1 };
		private static readonly int[] _stepY = { 1, 0, -1, 0 };

		public Vector2 origin;
		public int width = 20;
		public int height = 12;
		public float cellSize = 1f;

		public bool IsWalkable(Vector2 point)
		{
			return IsWalkable(CellX(point), CellY(point));
		}

		/// <summary>
		/// The centres of the cells on a shortest way, then the goal itself; null when the goal or the
		/// start lies off the grid or no way leads there.
		/// </summary>
		public List<Vector2> FindPath(Vector2 from, Vector2 to)
		{
			int start = CellX(from) + CellY(from) * width;
			int goal = CellX(to) + CellY(to) * width;
			if (!IsWalkable(CellX(to), CellY(to)) || !IsInside(CellX(from), CellY(from)))
			{
				return null;
			}

			Dictionary<int, int> cameFrom = new Dictionary<int, int> { { start, start } };
			Queue<int> open = new Queue<int>();
			open.Enqueue(start);
			while (open.Count > 0 && !cameFrom.ContainsKey(goal))
			{
				int cell = open.Dequeue();
				foreach (GridDirection direction in Enum.GetValues(typeof(GridDirection)))
				{
					int x = cell % width + _stepX[(int)direction];
					int y = cell / width + _stepY[(int)direction];
					if (IsWalkable(x, y) && !cameFrom.ContainsKey(x + y * width))
					{
						cameFrom[x + y * width] = cell;
						open.Enqueue(x + y * width);
					}
				}
			}

			if (!cameFrom.ContainsKey(goal))
			{
				return null;
			}

			List<Vector2> path = new List<Vector2> { to };
			for (int cell = cameFrom[goal]; cell != start; cell = cameFrom[cell])
			{
				path.Insert(0, origin + new Vector2(cell % width + 0.5f, cell / width + 0.5f) * cellSize);
			}

			return path;
		}

		private int CellX(Vector2 point)
		{
			return (int)Math.Floor((point.x - origin.x) / cellSize);
		}

		private int CellY(Vector2 point)
		{
			return (int)Math.Floor((point.y - origin.y) / cellSize);
		}

		private bool IsInside(int x, int y)
		{
			return x >= 0 && y >= 0 && x < width && y < height;
		}

		private bool IsWalkable(int x, int y)
		{
			return IsInside(x, y) && !DynamicObstacle.Blocks(origin + new Vector2(x + 0.5f, y + 0.5f) * cellSize);
		}
	}
}
