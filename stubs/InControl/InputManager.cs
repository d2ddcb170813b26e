// Plain stand-in for the InControl gamepad library, which can't be had here: one device, never
// null, with nothing pressed until the host presses it. Presses last one frame; the stick is held.
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		public static readonly InputDevice ActiveDevice = new InputDevice();
	}

	public class InputControl
	{
		public bool WasPressed;
	}

	public class TwoAxisInputControl
	{
		public Vector2 Vector;
		public bool HasChanged;

		public static implicit operator Vector2(TwoAxisInputControl control)
		{
			return control.Vector;
		}
	}

	public class InputDevice
	{
		public readonly InputControl Action1 = new InputControl();
		public readonly InputControl Action2 = new InputControl();
		public readonly TwoAxisInputControl Direction = new TwoAxisInputControl();
		public bool MenuWasPressed;

		public InputControl AnyButton
		{
			get { return new InputControl { WasPressed = Action1.WasPressed || Action2.WasPressed || MenuWasPressed }; }
		}

		/// <summary>Host: Action1, Action2 or Menu down for the next frame.</summary>
		public void Press(string control)
		{
			Action1.WasPressed |= control == "Action1";
			Action2.WasPressed |= control == "Action2";
			MenuWasPressed |= control == "Menu";
		}

		/// <summary>Host: the stick held at a direction.</summary>
		public void SetDirection(Vector2 direction)
		{
			Direction.HasChanged = direction != Direction.Vector;
			Direction.Vector = direction;
		}

		/// <summary>Host: after each frame.</summary>
		public void EndFrame()
		{
			Action1.WasPressed = Action2.WasPressed = MenuWasPressed = Direction.HasChanged = false;
		}
	}
}
