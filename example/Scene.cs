// The host's part: the scene that the engine's editor would hold, built in code. The game object
// with its parts stays from level to level; each level that a LevelConnection names has a builder.
using UnityEngine;
using TorvoLor.Framework;
using TorvoLor.Framework.Adventure;

public static class Scene
{
	/// <summary>
	/// Empties the engine, builds the game object and steps the first frame, which loads Village.
	/// </summary>
	public static void Start()
	{
		Engine.Reset();
		InControl.InputManager.ActiveDevice.SetDirection(Vector2.zero);
		Application.RegisterLevel("Village", BuildVillage);
		Application.RegisterLevel("Cellar", BuildCellar);
		Application.RegisterLevel("Dream", BuildDream);
		Application.LoadLevel("Village");
		BuildGame();
		Engine.Step();
	}

	/// <summary>
	/// The parts are added while the object is inactive, so that each Awake finds all the others.
	/// </summary>
	static void BuildGame()
	{
		GameObject game = new GameObject("Game");
		game.SetActive(false);
		game.AddComponent<Game>();
		InterfaceManager interfaceManager = game.AddComponent<InterfaceManager>();
		interfaceManager.menuIcon = Resources.Load<Texture2D>("Art/MenuIcon");
		interfaceManager.menuBackground = Resources.Load<Texture2D>("Art/MenuBackground");
		interfaceManager.selectionBackground = Resources.Load<Texture2D>("Art/Selection");
		game.AddComponent<InputController>();
		game.AddComponent<NavigationInput>();
		game.AddComponent<SequencePlayer>();
		game.AddComponent<AudioManager>();
		game.AddComponent<Messenger>();
		game.AddComponent<SaveGameManager>();
		GameObject inventory = Make("Inventory", 0f, 0f, game.transform);
		inventory.AddComponent<AdventureInventory>();
		GameObject bag = Make("Bag", 0f, 0f, inventory.transform);
		bag.layer = LayerMask.NameToLayer("Input");
		bag.AddComponent<SpriteRenderer>();
		bag.AddComponent<InventoryBag>();
		bag.AddComponent<BoxCollider2D>().isTrigger = true;
		game.SetActive(true);
	}

	static void BuildVillage()
	{
		Level(-10f, -6f, 20, 12, -6.5f, -2.5f);
		Make("Rock", -2f, -3f).AddComponent<DynamicObstacle>().size = new Vector2(2f, 5f);
		Usable guard = MakeUsable("Guard", 4.5f, 1.5f, "Guard");
		guard.gameObject.AddComponent<Actor>();
		guard.gameObject.AddComponent<DynamicObstacle>();
		MakeUsable("Well", -6.5f, 3.5f, "Well");
		Usable door = MakeUsable("Door", 8.5f, -3.5f, "Door");
		door.itemName = "Key";
		door.itemSequenceName = "DoorKey";
		Usable lamp = MakeUsable("Lamp", 0.5f, 3.5f, "Lamp");
		lamp.gameObject.AddComponent<FocusObject>().focus = lamp.focus;
		Make("CameraFocus", 2.5f, -1.5f, MakeUsable("Tower", 2.5f, -4.5f, "Tower").transform);
		MakeUsable("Statue", -3.5f, 1.5f, "Statue");
		Make("Ghost", 6.5f, 4.5f).AddComponent<SpriteRenderer>().gameObject.AddComponent<AdventureAnimationController>();
		Make("Crate", -8.5f, -4.5f).AddComponent<SpriteRenderer>();
	}

	static void BuildCellar()
	{
		Level(-6f, -4f, 12, 8, 0f, 0f);
		Make("CellarEntry", -4.5f, -2.5f);
		Make("Barrel", 0.5f, -1f).AddComponent<DynamicObstacle>().size = new Vector2(1f, 6f);
		MakeUsable("Bed", 3.5f, 1.5f, "Bed");
	}

	static void BuildDream()
	{
		Level(-6f, -4f, 12, 8, 0f, 0f).gameObject.AddComponent<InvisibleActor>();
		Make("DreamEntry", -3.5f, 0.5f);
		MakeUsable("Light", 3.5f, 0.5f, "Light");
	}

	/// <summary>
	/// A level's grid, its camera, and its hero, the actor tagged Player.
	/// </summary>
	static Actor Level(float left, float bottom, int width, int height, float heroX, float heroY)
	{
		LevelGrid grid = Make("Grid", 0f, 0f).AddComponent<LevelGrid>();
		grid.origin = new Vector2(left, bottom);
		grid.width = width;
		grid.height = height;
		GameObject hero = Make("Hero", heroX, heroY);
		hero.tag = "Player";
		hero.AddComponent<SpriteRenderer>();
		hero.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		GameObject camera = Make("Camera", heroX, heroY);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(heroX, heroY, -10f);
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraSmoothFollow2D>().target = hero.transform;
		return hero.AddComponent<Actor>();
	}

	/// <summary>
	/// A usable with its reach (a 3 by 3 trigger), a point of action below it, a highlight and a
	/// clickable area on the Input layer.
	/// </summary>
	static Usable MakeUsable(string name, float x, float y, string sequenceName)
	{
		GameObject usableObject = Make(name, x, y);
		usableObject.AddComponent<SpriteRenderer>();
		BoxCollider2D reach = usableObject.AddComponent<BoxCollider2D>();
		reach.isTrigger = true;
		reach.size = new Vector2(3f, 3f);
		Usable usable = usableObject.AddComponent<Usable>();
		usable.sequenceName = sequenceName;
		usable.pointOfAction = Make("PointOfAction", x, y - 1f, usableObject.transform).transform;
		GameObject highlight = Make("Highlight", x, y, usableObject.transform);
		highlight.AddComponent<SpriteRenderer>();
		usable.focus = highlight.AddComponent<FadeInFadeOutSprites>();
		GameObject area = Make("Area", x, y, usableObject.transform);
		area.layer = LayerMask.NameToLayer("Input");
		area.AddComponent<BoxCollider2D>().isTrigger = true;
		area.AddComponent<ActionTouchable>().sceneItems.Add(usable);
		return usable;
	}

	static GameObject Make(string name, float x, float y, Transform parent = null)
	{
		GameObject made = new GameObject(name);
		made.transform.parent = parent;
		made.transform.position = new Vector3(x, y, 0f);
		return made;
	}
}
