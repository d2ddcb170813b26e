/*
 * Drives menu navigation each frame after the base update. Submit, Use or device Action1 confirm,
 * while Cancel, Escape or device Action2 go back. The axes set the horizontal and vertical
 * directions.
 */
using UnityEngine;

public class NavigationInput : TorvoLor.Framework.BaseNavigationInput 
{	
	public override void Update()
	{
		base.Update();
		if (Input.GetButtonDown("Submit") || Input.GetButtonDown("Use"))
			InputEnter();			
		if (Input.GetButtonDown("Cancel"))
			InputBack();		
		// Directions and the device buttons are read only while an active InControl device exists.
		if (InControl.InputManager.ActiveDevice != null) {
			InControl.InputDevice device = InControl.InputManager.ActiveDevice;					
			float horizontal = Input.GetAxis("Horizontal");
			float vertical = Input.GetAxis("Vertical");
			// The device direction replaces the keyboard axes only in frames where it has changed.
			if (device != null && device.Direction.HasChanged) {
				horizontal = device.Direction.Vector.x;
				vertical = device.Direction.Vector.y;
			}			  
			// Right and Up need a value above errorMargin, while Left and Down need one below
			// -0.3; anything in between is Center, so a horizontal value of -0.2 gives Center.
			if (horizontal > errorMargin) 
				SetHorizontalInput(HorizontalDirection.Right);
			else if (horizontal < -0.3f)
				SetHorizontalInput(HorizontalDirection.Left);
			else 
				SetHorizontalInput(HorizontalDirection.Center);
			
			if (vertical > errorMargin)   
				SetVerticalInput(VerticalDirection.Up);
			else if (vertical < -0.3f)
				SetVerticalInput(VerticalDirection.Down);
			else 
				SetVerticalInput(VerticalDirection.Center);
			
			if (device.Action1.WasPressed)
				InputEnter();
			if (Input.GetKeyDown(KeyCode.Escape) || device.Action2.WasPressed)
				InputBack();
		}
	}
}
