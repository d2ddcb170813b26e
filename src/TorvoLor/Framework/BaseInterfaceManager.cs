using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// Runs the interface's state machine and scene fader, and changes state with the game.
	/// </summary>
	public abstract class BaseInterfaceManager : MonoBehaviour
	{
		public static float buttonWidth = 200f;
		public static float buttonHeight = 40f;
		public static float margin = 10f;

		public StateMachine stateMachine = new StateMachine();
		public SceneFader sceneFader = new SceneFader();
		public Texture2D menuBackground;
		public Texture2D selectionBackground;
		/// <summary>
		/// True while the pointer is on the interface, so that its click does not reach the game.
		/// </summary>
		public bool capturedInput;

		protected virtual void Awake()
		{
			BaseGameController.Instance.stateChanged += OnGameStateChanged;
			OnGameStateChanged(BaseGameController.Instance.state);
		}

		protected abstract void OnGameStateChanged(GameState newState);

		public void DrawMenuBackground()
		{
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), menuBackground);
		}

		private void Update()
		{
			stateMachine.Update();
		}

		private void OnGUI()
		{
			stateMachine.OnGUI();
			sceneFader.OnGUI();
		}
	}
}
