using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// Moves its object, the camera, toward the target each frame, keeping its own depth.
	/// </summary>
	public class CameraSmoothFollow2D : MonoBehaviour
	{
		public Transform target;
		public float smoothing = 5f;

		private void Update()
		{
			if (target == null)
			{
				return;
			}

			Vector3 goal = new Vector3(target.position.x, target.position.y, transform.position.z);
			transform.position = Vector3.Lerp(transform.position, goal, smoothing * Time.deltaTime);
		}
	}
}
