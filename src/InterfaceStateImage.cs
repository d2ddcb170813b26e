using UnityEngine;

/// <summary>
/// An image from Resources drawn over the whole screen: it fades in when entered, and out after
/// FadeOut.
/// </summary>
public class InterfaceStateImage : IState
{
	private string _imageName;
	private float _fadeTime;
	private Texture2D _image;
	private FadingTimer _timer;
	private bool _fadingOut;

	public InterfaceStateImage(string imageName, float fadeTime)
	{
		_imageName = imageName;
		_fadeTime = fadeTime;
	}

	public void Enter()
	{
		_image = Resources.Load<Texture2D>(_imageName);
		_timer = new FadingTimer(_fadeTime, 1f, 0f);
	}

	public void FadeOut()
	{
		_timer = new FadingTimer(_fadeTime, 0f, 1f);
		_fadingOut = true;
	}

	public bool HasFadedOut()
	{
		return _fadingOut && _timer.progress <= 0f;
	}

	public void Update()
	{
		_timer.Update();
	}

	public void OnGUI()
	{
		GUI.color = new Color(1f, 1f, 1f, _timer.progress);
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), _image);
		GUI.color = Color.white;
	}

	public void Exit()
	{
	}
}
