using UnityEngine;
using TorvoLor.Framework;

/// <summary>
/// The main menu: start the game or quit. Over the paused menu, Back goes back to it.
/// </summary>
public class InterfaceStateMenu : InterfaceStateButtons
{
	public InterfaceStateMenu()
	{
		AddTitle("MenuTitle");
		AddButton("StartGame", () => Game.Instance.state = GameState.Running);
		AddButton("Quit", Application.Quit);
		AddEscapeHandler(() => {
			if (Game.Instance.interfaceManager.stateMachine.hasMultipleStates)
				Game.Instance.interfaceManager.stateMachine.Pop();
		});
	}
}
