using UnityEngine;
using TorvoLor.Framework;
using TorvoLor.Framework.Adventure;

/// <summary>
/// The game's controller on the game object: finds the game's own parts beside it, loads levels
/// and ends the game. The game starts in the menu.
/// </summary>
public class Game : BaseGameController
{
	public static new Game Instance;

	public AdventureInventory inventory;
	public InterfaceManager interfaceManager;
	public SequencePlayer sequencePlayer;
	public SaveGameManager saveGameManager;
	public Messenger messenger;

	private LevelConnection _connection;

	/// <summary>
	/// The grid of the level that is loaded now.
	/// </summary>
	public LevelGrid levelGrid
	{
		get { return FindObjectOfType<LevelGrid>(); }
	}

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		inventory = GetComponentInChildren<AdventureInventory>();
		interfaceManager = GetComponentInChildren<InterfaceManager>();
		sequencePlayer = GetComponentInChildren<SequencePlayer>();
		saveGameManager = GetComponentInChildren<SaveGameManager>();
		messenger = GetComponentInChildren<Messenger>();
	}

	public void EndGame()
	{
		state = GameState.Ended;
	}

	/// <summary>
	/// Loads the connection's level; the hero then stands at its entry and the game runs again.
	/// </summary>
	public void Load(LevelConnection connection)
	{
		_connection = connection;
		state = GameState.Loading;
		Application.LoadLevel(connection.level);
	}

	/// <summary>
	/// The hero of a new level, found anew, walks on that level's grid.
	/// </summary>
	private void OnLevelWasLoaded(int levelIndex)
	{
		GameObject hero = GameObject.FindGameObjectWithTag("Player");
		if (hero != null)
		{
			hero.GetComponent<Actor>().target.SetPathField(levelGrid);
		}

		if (_connection == null)
		{
			return;
		}

		GameObject entry = GameObject.Find(_connection.entry);
		if (hero != null && entry != null)
		{
			hero.transform.position = entry.transform.position;
		}

		_connection = null;
		state = GameState.Running;
	}
}
