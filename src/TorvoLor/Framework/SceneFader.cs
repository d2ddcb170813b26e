using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// Draws its colour over the whole screen; a clear colour draws nothing.
	/// </summary>
	public class SceneFader
	{
		public Color guiColor = new Color(0f, 0f, 0f, 0f);

		public void OnGUI()
		{
			if (guiColor.a <= 0f)
			{
				return;
			}

			GUI.color = guiColor;
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), Texture2D.whiteTexture);
			GUI.color = Color.white;
		}
	}
}
