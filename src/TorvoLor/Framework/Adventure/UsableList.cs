using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// Usables, nearest first once sorted. With showFocus on, the first one is highlighted.
	/// </summary>
	public class UsableList
	{
		private List<UsableBase> _usables = new List<UsableBase>();
		private bool _showFocus;

		public bool hasObjects
		{
			get { return _usables.Count > 0; }
		}

		/// <summary>
		/// Turned off, it clears only the highlights it set, so one under the pointer stays.
		/// </summary>
		public bool showFocus
		{
			get { return _showFocus; }
			set
			{
				for (int i = 0; i < _usables.Count && (value || _showFocus); i++)
				{
					if (value && i == 0)
						_usables[i].Focus();
					else
						_usables[i].DeFocus();
				}

				_showFocus = value;
			}
		}

		public void Add(UsableBase usable)
		{
			if (!_usables.Contains(usable))
			{
				_usables.Add(usable);
			}
		}

		public void Remove(UsableBase usable)
		{
			if (_showFocus)
			{
				usable.DeFocus();
			}

			_usables.Remove(usable);
		}

		public bool Contains(UsableBase usable)
		{
			return _usables.Contains(usable);
		}

		public void Clear()
		{
			_usables.Clear();
		}

		public void SortByNearest(Vector2 position)
		{
			_usables = _usables.OrderBy(u => Vector2.Distance(u.position2D, position)).ToList();
		}

		public Usable GetUsable()
		{
			return _usables.OfType<Usable>().FirstOrDefault();
		}

		public IUsableWithItem GetUsableWithItem(AdventureItem item)
		{
			return _usables.OfType<IUsableWithItem>().FirstOrDefault(u => u.TakesItem(item));
		}
	}
}
