/*
 * Interface manager that tints the scene fader with fadeInColor on Awake. On each game state
 * change it switches its state machine to a new interface state for that game state.
 */
using UnityEngine;
using TorvoLor.Framework;

public class InterfaceManager : BaseInterfaceManager
{	
	public Color fadeInColor = new Color(0f, 0f, 0f, 0f);
	public Texture2D menuIcon;

	protected override void Awake()
	{
		base.Awake();
	    sceneFader.guiColor = fadeInColor;
	}
	
	protected override void OnGameStateChanged(GameState newState)
	{
		switch (newState) {
	    case GameState.Running :
			stateMachine.SwitchTo(new InterfaceStateRunning());
			break;
		case GameState.Paused :
			stateMachine.SwitchTo(new InterfaceStatePaused());
			break;
		case GameState.Menu :
			stateMachine.SwitchTo(new InterfaceStateMenu());
			break;
		case GameState.Ended :
			// Ended and Sequence both use InterfaceStateEmpty, and any state not listed here
			// leaves the current interface state in place.
			stateMachine.SwitchTo(new InterfaceStateEmpty());
			break;
		case GameState.Loading :
			stateMachine.SwitchTo(new InterfaceStateLoading());
			break;
		case GameState.Sequence :
			stateMachine.SwitchTo(new InterfaceStateEmpty());
			break;
		default :
			break;
		}
	}	
}
