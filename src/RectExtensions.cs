using UnityEngine;

public static class RectExtensions
{
	/// <summary>
	/// The rect grown by the amount on every side.
	/// </summary>
	public static Rect Expand(this Rect rect, float amount)
	{
		return new Rect(rect.x - amount, rect.y - amount, rect.width + amount * 2f, rect.height + amount * 2f);
	}
}
