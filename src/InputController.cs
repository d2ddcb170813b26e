/*
 * Turns player input into adventure actions. Each frame it chooses the active input scheme from
 * touch, mouse or axis and gamepad activity, then sends pointer clicks or Use presses to usable
 * scene objects, to the inventory, or to movement of the player actor. Scheme detection, the quick
 * save, quick load and pause keys, and focus display run in every game state, but inventory and
 * movement input run only while the game is Running. Usables enter a nearest-first focus list
 * through static delegates set in Awake, and a coroutine re-sorts that list every 0.1 seconds. A
 * clicked usable that is not yet in the list becomes a pending target while the actor walks to it,
 * and AddFocusObject completes the use when that usable arrives.
 */
using UnityEngine;
using System.Collections;
using TorvoLor.Framework;
using TorvoLor.Framework.Adventure;

public class InputController : MonoBehaviour, IInputController
{		
	#region Variables

	[SerializeField] InputScheme _inputScheme;
	
	public Actor actor;
	/// <summary>
	/// Set when the player object has an InvisibleActor component; movement then places the actor
	/// directly instead of sending it along a path.
	/// </summary>
	InvisibleActor _invisibleActor;
	/// <summary>
	/// _targetUsable and _useWithItem together hold the pending interaction: the usable that was
	/// clicked and, for usables that take an item, the item that was selected at click time.
	/// </summary>
	UsableBase _targetUsable;		
	AdventureItem _useWithItem;	
	UsableBase _targetUnderPointer;
	/// <summary>
	/// Setting this defocuses the old target and focuses the new one. Assigning the same value
	/// returns early, so the per-frame assignment from CheckForPointerFocus does not call Focus
	/// again.
	/// </summary>
	UsableBase targetUnderPointer 
	{
		get { return _targetUnderPointer; }
		set 
		{
			if (_targetUnderPointer == value)
				return;
			if (_targetUnderPointer != null)
				_targetUnderPointer.DeFocus();							
			_targetUnderPointer = value;
			if (_targetUnderPointer != null)
				_targetUnderPointer.Focus();
		}
	}
	AdventureInventory _inventory;
	/// <summary>
	/// Usables registered through the standard focus list delegates, kept sorted nearest to the
	/// actor first by AddFocusObject and by the UpdateFocusList coroutine.
	/// </summary>
	UsableList _focusList = new UsableList();
	bool useButtonWasPressed {
		get {
			// Either the keyboard Use button or Action1 on the active InControl device counts as a
			// use press.
			return Input.GetButtonDown("Use") || (InControl.InputManager.ActiveDevice != null && InControl.InputManager.ActiveDevice.Action1.WasPressed);
		}
	}
	public InputScheme inputScheme {
		get {
			return _inputScheme;
		}
	}

    #endregion

	void Awake()
	{
		// The serialized scheme is only a starting value; a gamepad-using application switches it
		// to GamepadOrKeyboard on every platform except the Linux player.
		if (BaseGameController.Instance.applicationInfo.usesGamepad && Application.platform != RuntimePlatform.LinuxPlayer)
			_inputScheme = InputScheme.GamepadOrKeyboard;
		// Assigning the static delegates sends every UsableBase add and remove to this instance,
		// and a later assignment would replace them.
		UsableBase.AddToStandardFocusList = new UsableBase.AddOrRemoveUsableBase(AddFocusObject);
		UsableBase.RemoveFromStandardFocusList = new UsableBase.AddOrRemoveUsableBase(RemoveFocusObject);
		FindActor();
	}

	void Start()
	{				
		// _inventory is assigned only here, so every handler that uses it relies on Start having
		// run.
		_inventory = Game.Instance.inventory; 
		_inventory.SetInputScheme(inputScheme);
		if (actor != null)
			actor.target.SetPathField(Game.Instance.levelGrid);
		// Starts the endless re-sort loop, which runs for as long as this component runs
		// coroutines.
		StartCoroutine(UpdateFocusList());
	}

	void OnLevelWasLoaded(int levelIndex)
	{
		FindActor();
		// After a scene load the player actor is looked up again and the old focus entries are
		// dropped, because Unity destroys the previous scene's objects.
		_focusList.Clear();
	}

	void Update()
	{	
		CheckInputScheme();
		HandleSpecialKeys();
		CheckFocusList();
		// Everything below this check runs only while the game is Running.
		if (Game.Instance.state != GameState.Running)
			return;
		HandleInventoryButton();
		switch (_inputScheme) {
		case InputScheme.Mouse :
			HandleMouseInput();
			break;
		case InputScheme.Touch :
			HandleTouchInput();
			break;
		case InputScheme.GamepadOrKeyboard :
			HandleGamepadAndKeyboardInput();
			break;
		}	                           
	}

	public static bool anyKeyDown {
		get {
			// Static so that other code, such as ImageAction, can wait for any keyboard key, left
			// or right mouse button, Use button, or gamepad button press.
			return Input.anyKeyDown || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetButtonDown("Use") || (InControl.InputManager.ActiveDevice != null && InControl.InputManager.ActiveDevice.AnyButton.WasPressed);
		}
	}

	// Focus

	public void AddFocusObject(UsableBase focusObject)
	{
		if (focusObject == null)
			return;
		_focusList.Add(focusObject);
		// The list is re-sorted at once, so its order is current before the next 0.1-second pass.
		_focusList.SortByNearest(actor.position2D);	
		// If the player clicked this usable earlier while it was outside the list, the pending use
		// or use-with-item runs now.
		if (_targetUsable == focusObject)
			InteractWithTarget();
	}
	
	public void RemoveFocusObject(UsableBase focusObject)
	{
		if (_focusList.Contains(focusObject))
			_focusList.Remove(focusObject);	
	}
		
	void CheckFocusList()
	{
		// List highlighting shows only for gamepad or keyboard while Running, and the pointer
		// target is focused only for mouse while Running. Pausing or switching schemes therefore
		// removes the other kind of highlight.
		if (Game.Instance.state == GameState.Running && inputScheme == InputScheme.GamepadOrKeyboard)
			_focusList.showFocus = true;
		else
			_focusList.showFocus = false;		
		if (Game.Instance.state == GameState.Running && inputScheme == InputScheme.Mouse) {
			if (_targetUnderPointer != null)
				_targetUnderPointer.Focus();
		} else {
			if (_targetUnderPointer != null)
				_targetUnderPointer.DeFocus();
		}
	}

	// Touch Input

	void HandleTouchInput()
	{
		HandlePointerInput();
	}

	// Mouse Input
		
	void HandleMouseInput()
	{
		HandlePointerInput();
	}
	
	#region Handle pointer input
	  
	void HandlePointerInput()
	{
		// Hover focus updates every frame; the rest needs a left mouse press and an actor.
		CheckForPointerFocus();
		if (!Input.GetMouseButtonDown(0) || actor == null)
			return;
		// Clicks that the interface has captured are ignored, so they do not move the actor.
		if (Game.Instance.baseInterfaceManager.capturedInput)
			return;
		// A click on the inventory bag or on an inventory item is consumed there and clears hover
		// focus.
		if (CheckForInventoryItem()) {
			targetUnderPointer = null;
			return;
		}
		// With an item selected, only usables that accept that item are targeted, and the
		// selection is cleared after the click whether or not anything matched. A click on empty
		// space reaches CheckForUsable as null and walks the actor to that point.
		if (_inventory.selectedItem != null) {
			IUsableWithItem targetUsable = GetUsableWithItemAtTarget(_inventory.selectedItem);
			CheckForUsable(targetUsable as UsableBase);
			_inventory.Deselect();
		} else {                        
			CheckForUsable(GetUsableAtTarget());
		}
	}

	#endregion

	// Gamepad and Keyboard Input

	void HandleGamepadAndKeyboardInput()
	{
		// While the inventory is open, Use only applies the selected item to a focus-list usable
		// that accepts it and then closes the inventory; plain use and movement are blocked.
		if (_inventory.isOpen) {	
			if (useButtonWasPressed && _inventory.selectedItem != null) {
				IUsableWithItem usable = _focusList.GetUsableWithItem(_inventory.selectedItem);
				if (usable != null) {
					usable.UseWithItem(_inventory.selectedItem);
					Game.Instance.navigationInput.Remove(_inventory);
					_inventory.Toggle();
				}
			}
			return;
		}
		// Movement is still read after a Use press, so the actor can use and move in the same
		// frame.
		if (useButtonWasPressed && _focusList.hasObjects) {
			Usable usable = _focusList.GetUsable();
			if (usable != null)
				usable.Use();
		} 
		UpdateDirectMovement();
	}

	#region Special Keys

	void HandleSpecialKeys()
	{
		if (Input.GetButtonDown("QuickSave"))
			Game.Instance.saveGameManager.QuickSave();			
		if (Input.GetButtonDown("QuickLoad"))	
			Game.Instance.saveGameManager.QuickLoad();			
		// Escape or the device menu button pauses a running game. While paused, it pops one
		// interface state if several are stacked, and it resumes only from the last state.
		if (Input.GetKeyDown(KeyCode.Escape) || (InControl.InputManager.ActiveDevice != null && InControl.InputManager.ActiveDevice.MenuWasPressed)) {
			if (Game.isRunning) {
				Game.Instance.Pause();
			} else if (Game.isPaused) {
				if (Game.Instance.interfaceManager.stateMachine.hasMultipleStates)
					Game.Instance.interfaceManager.stateMachine.Pop();
				else
					Game.Instance.Resume();
			}
		}
	}

	#endregion

	// Mouse

	#region Get element and handle check everything

	bool CheckForInventoryItem()
	{
		if (!Input.GetMouseButtonDown(0) || actor == null)
			return false;
		InventoryDisplayItem item = GetInventoryItemUnderCursor();
		if (item != null) {
			if (item is InventoryBag) {
				// The empty message appears only when an empty inventory is being opened, but the
				// bag toggles either way.
				if (!_inventory.isOpen && !_inventory.hasItems)
					Game.Instance.messenger.Message(TextManager.Text("InventoryEmpty"));					
				_inventory.Toggle();
			} else {				
				_inventory.Select(item); 					
			}
			// True tells HandlePointerInput that the inventory consumed the click.
			return true;
		}
		return false;
	}

	void CheckForPointerFocus()
	{
		// Hover follows the same rule as clicking, so while an item is selected only usables
		// compatible with it are highlighted.
		if (_inventory.selectedItem != null)
			targetUnderPointer = GetUsableWithItemAtTarget(_inventory.selectedItem) as UsableBase;
		else
			targetUnderPointer = GetUsableAtTarget();
	}
	
	void CheckForUsable(UsableBase usableItem)
	{
		if (usableItem != null) {			
			_targetUsable = usableItem;
			// The selected item is kept only for usables that take items, which tells
			// InteractWithTarget whether to call UseWithItem or Use.
			if (usableItem is IUsableWithItem) 
				_useWithItem = _inventory.selectedItem;
			else
				_useWithItem = null;	
			// A usable already in the focus list is used at once; otherwise the actor walks to its
			// point of action and AddFocusObject finishes the use later.
			if (_focusList.Contains(_targetUsable))
				InteractWithTarget();
			else {
				SetMovementToTarget(usableItem.GetPointOfAction());		
			}
		} else {	
			// A click on nothing usable cancels any pending interaction and walks the actor to the
			// clicked world point.
			DisableTarget();
			SetMovementToTarget();
		}
	}

	void DisableTarget()
	{
		_useWithItem = null;
		_targetUsable = null;
	}

	void SetMovementToTarget()
	{
		// The main camera's world point is converted to a Vector2, which keeps x and y and drops
		// z.
		Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		SetMovementToTarget(mousePos);
	}
	
	void SetMovementToTarget(Vector2 targetPos)
	{
		// An invisible actor is placed at the point directly instead of being sent there by
		// SetTarget; the movement sound plays either way.
		if (_invisibleActor != null) {
			actor.transform.position = targetPos;
		} else 
			actor.SetTarget(targetPos, 0.5f, false);
		Game.Instance.audioManager.MovementCommand();					
	}

	#endregion

	#region Get elements below cursor

	InventoryDisplayItem GetInventoryItemUnderCursor()
	{
		// All three pointer lookups ask Utilities2D for a hit on the Input layer only.
		Transform target = Utilities2D.GetHitFromPointerOnLayers(new string[] {"Input"});
		if (target != null) {		
			InventoryDisplayItem item = target.GetComponent<InventoryDisplayItem>();
			if (item != null) {
				return item;
			}
		} 
		return null;
	}

	Usable GetUsableAtTarget()
	{
		Transform target = Utilities2D.GetHitFromPointerOnLayers(new string[] {"Input"});
		if (target != null) {		
			ActionTouchable touchable = target.GetComponent<ActionTouchable>();
			if (touchable != null) {
				// A hit that has an ActionTouchable resolves to a usable through its sceneItems,
				// while a hit without one returns null just like a miss.
				return touchable.sceneItems.GetUsable();
			}
		} 
		return null;
	}

	IUsableWithItem GetUsableWithItemAtTarget(AdventureItem item)
	{
		Transform target = Utilities2D.GetHitFromPointerOnLayers(new string[] {"Input"});
		if (target != null) {					
			ActionTouchable touchable = target.GetComponent<ActionTouchable>();
			if (touchable != null) {				
				return touchable.sceneItems.GetUsableWithItem(item);
			}
		}
		return null;
	}
	
	#endregion

	#region Update focus list

	IEnumerator UpdateFocusList()
	{
		while (true) {
			// Sorting every 0.1 seconds instead of every frame still keeps the nearest-first order
			// current as the actor moves.
			yield return new WaitForSeconds(0.1f);
			if (actor != null)
				_focusList.SortByNearest(actor.position2D);		
		}
	}

	#endregion

	#region Inventory	

	void HandleInventoryButton()
	{
		// The Inventory button or device Action2 toggles the inventory. Opening adds it to
		// navigation input and closing removes it, and Toggle runs after either change.
		if (Input.GetButtonDown("Inventory") || (InControl.InputManager.ActiveDevice != null && InControl.InputManager.ActiveDevice.Action2.WasPressed)) {
			if (_inventory.isOpen) {				
				Game.Instance.navigationInput.Remove(_inventory);
			} else if (!_inventory.isOpen) {
				Game.Instance.navigationInput.Add(_inventory);
								
				if (!_inventory.hasItems)
					Game.Instance.messenger.Message(TextManager.Text("InventoryEmpty"));	
			}
			_inventory.Toggle();
		}	
	}

	#endregion

	#region Interaction and Reset Target

	void InteractWithTarget()
	{
		// The cast holds because _useWithItem is non-null only when CheckForUsable found the
		// target to be an IUsableWithItem; DisableTarget and SetInputScheme both clear it.
		if (_useWithItem != null) 				
			(_targetUsable as IUsableWithItem).UseWithItem(_useWithItem);			
		else
			_targetUsable.Use();
		// After the use, the pending target is cleared and the actor's target and movement are
		// stopped, so the actor does not keep heading for the point of action.
		DisableTarget();
		actor.target.DisableTarget();
		actor.HaltMovement();
		Game.Instance.audioManager.UseItem();
	}

	#endregion		
	
	#region InputScheme

	void CheckInputScheme()
	{
		// Touch wins over a mouse click, and a mouse click wins over axis or gamepad activity;
		// with no input at all the current scheme stays.
		if (Input.touchCount > 0) {
			SetInputScheme(InputScheme.Touch);
		} else if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && Input.touchCount == 0) {
			SetInputScheme(InputScheme.Mouse);
		} else if ((Input.GetAxis("Horizontal") != 0) || (Input.GetAxis("Vertical") != 0) || (InControl.InputManager.ActiveDevice != null && InControl.InputManager.ActiveDevice.AnyButton.WasPressed))  {
			SetInputScheme(InputScheme.GamepadOrKeyboard);
		}	
	}

	void SetInputScheme(InputScheme newScheme)
	{	
		// Calls for the current scheme return here, so the resets below happen only on a real
		// change.
		if (newScheme == _inputScheme)
			return;
		_inputScheme = newScheme;
		// The open inventory takes navigation input only under gamepad or keyboard, and any other
		// scheme removes it.
		if (_inventory.isOpen && _inputScheme == InputScheme.GamepadOrKeyboard)
			Game.Instance.navigationInput.Add(_inventory);
		else
			Game.Instance.navigationInput.Remove(_inventory);
		_inventory.SetInputScheme(_inputScheme);
		if (_inputScheme == InputScheme.Mouse) {
			// Mouse shows a free cursor, while touch and gamepad or keyboard hide and lock it.
			Screen.lockCursor = false;
			Screen.showCursor = true;
		} else {
			Screen.lockCursor = true;
			Screen.showCursor = false;
		}
		if (_inputScheme == InputScheme.GamepadOrKeyboard)
			targetUnderPointer = null;
		CheckFocusList();
		// The pending target and the actor's path are dropped, so an interaction started under one
		// scheme cannot finish under another.
		_targetUsable = null;
		_useWithItem = null;
		if (actor != null)
			actor.target.DisableTarget();
	}

	#endregion	

	#region Direct Movement
	
	void UpdateDirectMovement()
	{	
		Vector2 vec = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
		// The keyboard axes give the direction unless the active device reports a non-zero
		// direction, which overrides them; a zero vector leaves the actor's movement untouched.
		if (inputScheme == InputScheme.GamepadOrKeyboard && InControl.InputManager.ActiveDevice != null && InControl.InputManager.ActiveDevice.Direction != Vector2.zero)
			vec = InControl.InputManager.ActiveDevice.Direction.Vector;
		if (vec != Vector2.zero)
			actor.SetMovement(vec);				
	}

	#endregion

	#region Actor Finding

	void FindActor()
	{
		// Cleared first so that the old reference does not survive; if no Player-tagged object
		// exists, actor itself keeps its previous value.
		_invisibleActor = null;
		GameObject playerGameObject = GameObject.FindGameObjectWithTag("Player");
		if (playerGameObject != null) {
			actor = playerGameObject.GetComponent<Actor>();
			_invisibleActor = actor.GetComponent<InvisibleActor>();
		}
	}

	#endregion
}
