/*
 * While active, counts a Timer built with 1f each frame and, each time it ends, resets it and
 * raises isDisabled with this object so a listener can reclaim it. ToggleOn reactivates the object
 * and fires the animator's "reset" trigger; ToggleOff stops the count and deactivates it.
 */
using TorvoLor.Framework;
using UnityEngine;

using Animator = UnityEngine.Animator;
using MonoBehaviour = UnityEngine.MonoBehaviour;

public class AnimationPoolObject : MonoBehaviour, ITogglable
{
	private Animator _animator;
	private Timer _timer;
	private bool _isPooled;
	/// <summary>
	/// Starts true, so the timer counts from the first frame even if ToggleOn is never called.
	/// </summary>
	private bool _isActive = true;

    public event System.Action<ITogglable> isDisabled;

	private void Awake()
	{
		_timer = new Timer(1f);
		_animator = GetComponent<Animator>();
	}

	private void Update()
	{
		if (_isActive)
		{
			_timer.Update();
			if (_timer.hasEnded)
			{
				_timer.Reset();
				if (isDisabled != null) { isDisabled(this); }
			}
		}
	}

	public void ToggleOn()
	{
		gameObject.SetActive(true);
		_isActive = true;
		_animator.SetTrigger("reset");
	}

	public void ToggleOff()
	{
		_isActive = false;
		gameObject.SetActive(false);
	}

	public bool isPooled
	{
		get { return _isPooled; }
		set { _isPooled = value; }
	}
}
