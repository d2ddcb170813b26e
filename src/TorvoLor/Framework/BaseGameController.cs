using System;
using UnityEngine;

namespace TorvoLor.Framework
{
	/// <summary>
	/// Holds the game state and finds the parts on its own object that the framework reaches
	/// through Instance. The game object stays from level to level.
	/// </summary>
	public class BaseGameController : MonoBehaviour
	{
		public static BaseGameController Instance;

		public event Action<GameState> stateChanged;

		public ApplicationInfo applicationInfo = new ApplicationInfo();
		public GameStateData gameStateData = new GameStateData();
		public AudioManager audioManager;
		public BaseInterfaceManager baseInterfaceManager;
		public IInputController inputController;
		public BaseNavigationInput navigationInput;

		/// <summary>
		/// The starting Menu state raises no event; listeners read it themselves.
		/// </summary>
		private GameState _state = GameState.Menu;

		public static bool isRunning
		{
			get { return Instance != null && Instance.state == GameState.Running; }
		}

		public static bool isPaused
		{
			get { return Instance != null && Instance.state == GameState.Paused; }
		}

		public GameState state
		{
			get { return _state; }
			set
			{
				// Setting the same state raises no event, so listeners see only real changes.
				if (_state == value)
				{
					return;
				}

				_state = value;
				if (stateChanged != null)
				{
					stateChanged(value);
				}
			}
		}

		protected virtual void Awake()
		{
			// The object that wakes last becomes Instance; BaseInterfaceManager's Awake needs it
			// already set.
			Instance = this;
			// Unity keeps only root objects across loads with DontDestroyOnLoad.
			DontDestroyOnLoad(gameObject);
			audioManager = GetComponentInChildren<AudioManager>();
			baseInterfaceManager = GetComponentInChildren<BaseInterfaceManager>();
			inputController = GetComponentInChildren<IInputController>();
			navigationInput = GetComponentInChildren<BaseNavigationInput>();
		}

		public void Pause()
		{
			state = GameState.Paused;
		}

		public void Resume()
		{
			state = GameState.Running;
		}
	}
}
