using UnityEngine;

/// <summary>
/// While the game runs: the menu icon in the top right corner pauses it. The pointer on the icon
/// is captured, so that a click there does not also reach the game.
/// </summary>
public class InterfaceStateRunning : IState
{
	private static Rect iconRect
	{
		get { return new Rect(Screen.width - 74f, 10f, 64f, 64f); }
	}

	public void Enter()
	{
	}

	public void Update()
	{
		Vector3 pointer = Input.mousePosition;
		Game.Instance.interfaceManager.capturedInput = iconRect.Contains(new Vector2(pointer.x, Screen.height - pointer.y));
	}

	public void OnGUI()
	{
		if (GUI.Button(iconRect, Game.Instance.interfaceManager.menuIcon))
		{
			Game.Instance.audioManager.PlayButtonSound();
			Game.Instance.Pause();
		}
	}

	public void Exit()
	{
		Game.Instance.interfaceManager.capturedInput = false;
	}
}
