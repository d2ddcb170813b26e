using UnityEngine;

/// <summary>
/// Goes from one value to another over a duration, with the frames' time: progress is "from" at
/// the start and "to" once the duration has passed.
/// </summary>
public class FadingTimer
{
	private float _duration;
	private float _to;
	private float _from;
	private float _elapsed;

	public FadingTimer(float duration, float to, float from)
	{
		_duration = duration;
		_to = to;
		_from = from;
	}

	public float progress
	{
		get { return _from + (_to - _from) * Mathf.Clamp01(_elapsed / _duration); }
	}

	public void Update()
	{
		_elapsed += Time.deltaTime;
	}
}
