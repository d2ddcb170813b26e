using UnityEngine;

namespace TorvoLor.Framework
{
	public static class TransformExtensions
	{
		/// <summary>
		/// The first component on the object that implements T, or null.
		/// </summary>
		public static T GetInterface<T>(this Transform transform) where T : class
		{
			return transform.GetComponent<T>();
		}
	}
}
