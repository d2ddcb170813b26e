using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// Counts down its seconds with the frames' time.
	/// </summary>
	public class Timer
	{
		private float _duration;
		private float _timeLeft;

		public Timer(float seconds)
		{
			_duration = seconds;
			_timeLeft = seconds;
		}

		public bool hasEnded
		{
			get { return _timeLeft <= 0f; }
		}

		public void Update()
		{
			_timeLeft -= Time.deltaTime;
		}

		public void Reset()
		{
			_timeLeft = _duration;
		}
	}
}
