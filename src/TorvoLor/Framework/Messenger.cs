using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// Shows one message at a time at the bottom of the screen for a few seconds.
	/// </summary>
	public class Messenger : MonoBehaviour
	{
		public float duration = 3f;

		private string _text;
		private float _timeLeft;

		public void Message(string text)
		{
			_text = text;
			_timeLeft = duration;
		}

		private void Update()
		{
			_timeLeft -= Time.deltaTime;
		}

		private void OnGUI()
		{
			if (_timeLeft > 0f)
			{
				GUI.Label(new Rect(0f, Screen.height - 60f, Screen.width, 40f), _text);
			}
		}
	}
}
