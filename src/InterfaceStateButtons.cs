/*
 * Base for menu states that lay out a title and a column or row of labelled buttons with Unity's
 * immediate-mode GUI, and answer both clicks and directional navigation input. Subclasses fill the
 * buttons, title and escape handler through the protected Add methods. Enter registers the state
 * with the game controller's navigation input and Exit removes it, so the two must be paired.
 * OnGUI centres the block on the screen or on _drawBounds, draws the title, then hands off to
 * DrawButtons. The drawing code and the Input methods share _selected, and a click or InputEnter
 * invokes the matching action.
 */
using System;
using UnityEngine;

public class InterfaceStateButtons : TorvoLor.Framework.INavigationInput, IState {

	private FadingTimer _timer;
	/// <summary>
	/// Parallel to _buttonActions: index i of both lists belongs to the same button, and AddButton
	/// keeps them in step.
	/// </summary>
	private System.Collections.Generic.List<string> _buttonNames = new System.Collections.Generic.List<string>();
	private System.Collections.Generic.List<Action> _buttonActions = new System.Collections.Generic.List<Action>();
	private string _titleString = string.Empty;
	private string _titleKey;
	private bool _hasTitle;
	protected bool _drawBackground = true;
	/// <summary>
	/// -1 means nothing is highlighted; Enter sets 0 only under the gamepad or keyboard scheme, and
	/// until then InputEnter does nothing.
	/// </summary>
	protected int _selected = -1;
	protected TorvoLor.Framework.Alignment _alignment = TorvoLor.Framework.Alignment.Vertical;
	private bool _fadeIn;
	private Action _escapeKeyHandler;
	/// <summary>
	/// Given as fractions of the screen, because its centre is multiplied by the screen size; for
	/// example, a centre x of 0.25 on a screen 1920 wide gives 480.
	/// </summary>
	protected Rect? _drawBounds = null;


	protected void AddButton(string buttonNameId, Action buttonHandler) {
		_buttonNames.Add(buttonNameId);
		_buttonActions.Add(buttonHandler);
	}

	protected void AddTitle(string titleId) {
		_titleKey = titleId;
		_hasTitle = true;
	}

	protected void AddRawTitle(string title) {
		_titleString = title;
		_hasTitle = true;
	}

	protected void AddEscapeHandler(Action escapeHandler) {
		_escapeKeyHandler = escapeHandler;
	}

	protected void SetAlignment(TorvoLor.Framework.Alignment newAlignment) {
		_alignment = newAlignment;
	}

	public virtual void Enter() {
		TorvoLor.Framework.BaseGameController.Instance.navigationInput.Add(this);


		if(TorvoLor.Framework.BaseGameController.Instance.inputController.inputScheme == TorvoLor.Framework.InputScheme.GamepadOrKeyboard)
			_selected = 0;

		// A new timer is made on each Enter, and OnGUI uses its progress as the GUI alpha.
		if(_fadeIn)
			_timer = new FadingTimer(0.5f, 1f, 0f);
	}

	public virtual void Update() {
	}

	public virtual void OnGUI() {
		if(_fadeIn) {
			_timer.Update();
			// GUI.color tints everything drawn after it in this pass, including the background and
			// buttons.
			GUI.color = new Color(1.0f, 1.0f, 1.0f, _timer.progress);

		}

		if(_drawBackground)
			TorvoLor.Framework.BaseGameController.Instance.baseInterfaceManager.DrawMenuBackground();

		float xPos = GetXCenter() - TorvoLor.Framework.BaseInterfaceManager.buttonWidth * 0.5f;

		// A horizontal menu takes one row when it has buttons and none when it is empty.
		int rows = _alignment == TorvoLor.Framework.Alignment.Vertical ? _buttonNames.Count : Math.Min(_buttonNames.Count, 1);
		if(_hasTitle)
			rows++;

		// The title counts as one row, and so do all the buttons of a horizontal menu. Rows are
		// buttonHeight tall with half-height gaps, e.g. 4 rows of 40 give 4*40 + 3*20 = 220.
		float totalHeight = rows * TorvoLor.Framework.BaseInterfaceManager.buttonHeight + (rows - 1) * (TorvoLor.Framework.BaseInterfaceManager.buttonHeight * 0.5f);
		float yPos = GetYCenter() - totalHeight * 0.5f;

		if(_hasTitle) {
			// The key is looked up every frame and overwrites any raw title, so AddRawTitle text
			// shows only when no key is set.
			if(_titleKey != null)
				_titleString = TorvoLor.Framework.TextManager.Text(_titleKey);

            // The label is two buttons wide and starts half a button left of the column, so it is
            // centred on the same x.
            GUI.Label(new Rect(xPos - TorvoLor.Framework.BaseInterfaceManager.buttonWidth * 0.5f, yPos,
                TorvoLor.Framework.BaseInterfaceManager.buttonWidth * 2.0f, 
                TorvoLor.Framework.BaseInterfaceManager.buttonHeight),
                _titleString);
			yPos += TorvoLor.Framework.BaseInterfaceManager.buttonHeight * 1.5f;
		}

		// Recomputed so a horizontal row is centred as a whole; for example, 3 buttons of 200 with
		// a margin of 10 are 620 wide, with the left edge at centre minus 310.
		xPos = GetXCenter() - maxWidth * 0.5f;

		DrawButtons(xPos, yPos);
	}

	public virtual void Exit() {
		TorvoLor.Framework.BaseGameController.Instance.navigationInput.Remove(this);
	}

	private float GetXCenter() {
		if(_drawBounds != null)
			return _drawBounds.Value.center.x * Screen.width;
		else
			return Screen.width * 0.5f;
	}

	private float GetYCenter() {
        if (_drawBounds != null)
            return _drawBounds.Value.center.y * Screen.height;
        else
            return Screen.height * 0.5f;
	}

	private float maxWidth {
		get {
			if(_alignment == TorvoLor.Framework.Alignment.Vertical)
				return TorvoLor.Framework.BaseInterfaceManager.buttonWidth;
			else
				return count * TorvoLor.Framework.BaseInterfaceManager.buttonWidth + (count - 1) * TorvoLor.Framework.BaseInterfaceManager.margin;
		}
	}

	private int count {
		get {
			return _buttonNames.Count;
		}
	}

	//Override this to add postfixes to buttons
	protected virtual string GetButtonName(string buttonName) {
		return TorvoLor.Framework.TextManager.Text(buttonName);
	}

	private void DrawButtons(float xPos, float yPos) {
		for(int i = 0; i < _buttonNames.Count; i++) {
			var bounds = new Rect(xPos, yPos, TorvoLor.Framework.BaseInterfaceManager.buttonWidth, TorvoLor.Framework.BaseInterfaceManager.buttonHeight);
			if(_selected == i) {
				// Drawn before the button, over an enlarged rect, so it shows behind it as a
				// highlight.
				var selectBounds = bounds.Expand(8.0f);
				GUI.DrawTexture(selectBounds, TorvoLor.Framework.BaseGameController.Instance.baseInterfaceManager.selectionBackground);
			}
			if(GUI.Button(bounds, GetButtonName(_buttonNames[i]))) {
				if(TorvoLor.Framework.BaseGameController.Instance.audioManager != null)
					TorvoLor.Framework.BaseGameController.Instance.audioManager.PlayButtonSound();

				if(_buttonActions[i] != null)
					_buttonActions[i].Invoke();

				// After a click the rest of the buttons are not drawn this frame, since the action
				// may have changed the menu.
				break;
			}
			// A step of 1.5 button heights matches the half-height gaps counted in totalHeight.
			if(_alignment == TorvoLor.Framework.Alignment.Vertical)
				yPos += TorvoLor.Framework.BaseInterfaceManager.buttonHeight * 1.5f;
			else
				xPos += TorvoLor.Framework.BaseInterfaceManager.buttonWidth + TorvoLor.Framework.BaseInterfaceManager.margin;
		}
	}

	public void InputUp() {
		if(_alignment == TorvoLor.Framework.Alignment.Vertical) {
			// Moves only in vertical menus and wraps: up from 0, or from -1, goes to the last
			// button.
			_selected--;

			if(_selected < 0)
				_selected = _buttonNames.Count - 1;
		}
	}

	public void InputDown() {
		if(_alignment == TorvoLor.Framework.Alignment.Vertical) {
			// Down from -1 selects the first button, and past the last it wraps to 0.
			_selected++;

			if(_selected >= _buttonNames.Count)
				_selected = 0;
		}
	}

	public void InputLeft() {
		if(_alignment == TorvoLor.Framework.Alignment.Horizontal) {
			_selected--;

			if(_selected < 0)
				_selected = _buttonNames.Count - 1;
		}
	}

	public void InputRight() {
		if(_alignment == TorvoLor.Framework.Alignment.Horizontal) {
			_selected++;

			if(_selected >= _buttonNames.Count)
				_selected = 0;
		}
	}

	public void InputEnter() {
		// Runs the selected action without the button sound that a click plays.
		if(_selected >= 0 && _buttonActions[_selected] != null)
			_buttonActions[_selected].Invoke();
	}

	public void InputBack() {
		// Back does nothing unless an escape handler was added.
		if(_escapeKeyHandler != null)
			_escapeKeyHandler.Invoke();
	}
}
