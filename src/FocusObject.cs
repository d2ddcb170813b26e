/*
 * Lets the player use an object while inside its 2D trigger. Entering the trigger sets the focus
 * flag and shows the focus sprites, and leaving clears the flag and hides them. In each frame with
 * focus, a Use press calls the IFocusAction found on this transform in Awake, and nothing happens
 * if none was found.
 */
using UnityEngine;
using TorvoLor.Framework;

public class FocusObject : MonoBehaviour
{
	#region Variables

	public FadeInFadeOutSprites focus;

	IFocusAction actionHandler;
	bool _hasFocus;

	#endregion	
	
	void Awake()
	{		
		actionHandler = transform.GetInterface<IFocusAction>();		
	}
	
	void Update()
	{				
		if (_hasFocus && Input.GetButtonDown("Use")) {
			Action();
		}
	}

	#region Action
	
	public void Action()
	{		
		if (actionHandler != null)
			actionHandler.Action();
	}
	
	#endregion
	
	#region Trigger
	
	void OnTriggerEnter2D(Collider2D coll)
	{	
		_hasFocus = true;
		focus.Show();
	}
	
	void OnTriggerExit2D(Collider2D coll)
	{	
		_hasFocus = false;
		focus.Hide();
	}
	
	#endregion
}
