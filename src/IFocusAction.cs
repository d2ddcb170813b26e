/*
 * Single action that FocusObject calls when the player presses Use while focused on its object.
 */
using System;

public interface IFocusAction
{
	void Action();
}
