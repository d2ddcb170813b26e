using UnityEngine;

namespace TorvoLor.Framework.Adventure
{
	/// <summary>
	/// Someone who walks: to a target along a path on the level grid, or for one frame in a
	/// direction that the player holds. Nobody walks while the game is paused.
	/// </summary>
	public class Actor : MonoBehaviour
	{
		public float speed = 3f;
		public ActorTarget target = new ActorTarget();

		private Vector2 _movement;

		public Vector2 position2D
		{
			get { return transform.position; }
		}

		/// <summary>
		/// Walking and running are the same pace here.
		/// </summary>
		public void SetTarget(Transform targetTransform, bool run)
		{
			SetTarget(targetTransform.position, 0.1f, run);
		}

		public void SetTarget(Vector2 position, float reach, bool run)
		{
			target.Set(position2D, position, reach);
		}

		public void SetMovement(Vector2 movement)
		{
			target.DisableTarget();
			_movement = movement;
		}

		public void HaltMovement()
		{
			target.DisableTarget();
			_movement = Vector2.zero;
		}

		private void Update()
		{
			if (BaseGameController.isPaused)
			{
				return;
			}

			Vector2 position = position2D;
			if (_movement != Vector2.zero)
			{
				Vector2 next = position + _movement.normalized * speed * Time.deltaTime;
				position = target.CanStand(next) ? next : position;
				_movement = Vector2.zero;
			}
			else if (!target.isReached)
			{
				position = target.Walk(position, speed * Time.deltaTime);
			}

			transform.position = new Vector3(position.x, position.y, transform.position.z);
		}
	}
}
