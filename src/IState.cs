/*
 * A state with enter, per-frame update, GUI and exit hooks, used by a state machine.
 */
using UnityEngine;

public interface IState
{
	void Enter();
	void OnGUI();
	void Update();
	void Exit();	
}
