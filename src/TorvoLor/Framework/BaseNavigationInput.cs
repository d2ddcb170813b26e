using System.Collections.Generic;
using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// Hands menu input to the receiver added last. A direction is sent once when it is taken up,
	/// not again while it is held.
	/// </summary>
	public class BaseNavigationInput : MonoBehaviour
	{
		public enum HorizontalDirection { Left, Center, Right }
		public enum VerticalDirection { Up, Center, Down }

		public float errorMargin = 0.3f;

		private List<INavigationInput> _receivers = new List<INavigationInput>();
		private HorizontalDirection _horizontal = HorizontalDirection.Center;
		private VerticalDirection _vertical = VerticalDirection.Center;

		private INavigationInput receiver
		{
			get { return _receivers.Count > 0 ? _receivers[_receivers.Count - 1] : null; }
		}

		/// <summary>
		/// A receiver that is already there keeps its place.
		/// </summary>
		public void Add(INavigationInput navigationInput)
		{
			if (!_receivers.Contains(navigationInput))
			{
				_receivers.Add(navigationInput);
			}
		}

		public void Remove(INavigationInput navigationInput)
		{
			_receivers.Remove(navigationInput);
		}

		public virtual void Update()
		{
		}

		public void InputEnter()
		{
			if (receiver != null)
			{
				receiver.InputEnter();
			}
		}

		public void InputBack()
		{
			if (receiver != null)
			{
				receiver.InputBack();
			}
		}

		public void SetHorizontalInput(HorizontalDirection direction)
		{
			if (direction == _horizontal)
			{
				return;
			}

			_horizontal = direction;
			if (receiver != null && direction == HorizontalDirection.Left)
			{
				receiver.InputLeft();
			}
			else if (receiver != null && direction == HorizontalDirection.Right)
			{
				receiver.InputRight();
			}
		}

		public void SetVerticalInput(VerticalDirection direction)
		{
			if (direction == _vertical)
			{
				return;
			}

			_vertical = direction;
			if (receiver != null && direction == VerticalDirection.Up)
			{
				receiver.InputUp();
			}
			else if (receiver != null && direction == VerticalDirection.Down)
			{
				receiver.InputDown();
			}
		}
	}
}
