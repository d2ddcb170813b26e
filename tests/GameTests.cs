/*
 * Plays the example scene end to end through Host with keys, pad presses, axes and clicks,
 * checking game state, drawn GUI text, played sounds, hero and camera positions, highlight alphas
 * and the inventory. Host.Start() also clicks Start so the game is running, while
 * Host.Start(false) leaves it in the menu. The path and usable tests instead build a LevelGrid or
 * a UsableList after Engine.Reset and test them apart from the scene.
 */
using System.Collections.Generic;
using System.Linq;
using TorvoLor.Framework;
using TorvoLor.Framework.Adventure;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void TheGameStartsInTheMenuAndItsStartButtonRunsIt()
	{
		Game game = Host.Start(false);
		Assert.Equal(GameState.Menu, game.state);
		Assert.True(Host.Drawn("The Village") && Host.Drawn("Start game"));
		// ClickButton clicks the centre of the drawn button's rect and steps one frame; the state
		// is read after one more frame.
		Host.ClickButton("Start game");
		Host.Frames(1);
		Assert.Equal(GameState.Running, game.state);
		Assert.True(Host.Drawn("MenuIcon"));
	}

	[Fact]
	public void EscapePopsAStatePushedOverThePausedOneThenResumesAndTheIconPausesWithoutWalking()
	{
		Game game = Host.Start();
		Host.Key("Escape");
		Assert.Equal(GameState.Paused, game.state);
		Host.Frames(1);
		// Main menu pushes a second interface state over the paused one, so the next Escape pops
		// it and leaves the game paused, and only the Escape after that resumes.
		Host.ClickButton("Main menu");
		Assert.True(game.interfaceManager.stateMachine.hasMultipleStates);
		Host.Key("Escape");
		Assert.Equal(GameState.Paused, game.state);
		Assert.False(game.interfaceManager.stateMachine.hasMultipleStates);
		Host.Key("Escape");
		Assert.Equal(GameState.Running, game.state);

		Vector3 start = Host.Hero.transform.position;
		// The hero's position is unchanged 20 frames after the icon click, so that click pauses
		// the game without becoming a walk target.
		Host.ClickButton("MenuIcon");
		Host.Frames(20);
		Assert.Equal(GameState.Paused, game.state);
		Assert.Equal(start, Host.Hero.transform.position);
	}

	[Fact]
	public void MenusWrapRunTheHighlightedButtonGoBackAndPlayTheButtonSound()
	{
		Game game = Host.Start(false);
		// This menu is built directly, outside the scene. Up from its first button wraps to the
		// last and Down wraps back, so Enter runs the first button and the game starts.
		InterfaceStateMenu menu = new InterfaceStateMenu();
		menu.InputUp();
		menu.InputDown();
		menu.InputEnter();
		Assert.Equal(GameState.Running, game.state);

		Host.Key("Escape");
		Host.Frames(1);
		Host.ClickButton("Main menu");
		// Host.sounds records each clip name played, so the last entry is the button's sound.
		Assert.Equal("Button", Host.sounds.Last());
		Host.Key("Cancel");
		Assert.False(game.interfaceManager.stateMachine.hasMultipleStates);
		// Cancel has already popped the main menu, so Up again wraps from the first button to the
		// last, which the assert shows quits.
		menu.InputUp();
		menu.InputEnter();
		Assert.True(Application.isQuitting);
	}

	/// <summary>
	/// Records each navigation call by name, so the order a receiver got them in can be compared.
	/// </summary>
	class Receiver : INavigationInput
	{
		public readonly List<string> calls = new List<string>();
		public void InputUp() { calls.Add("Up"); }
		public void InputDown() { calls.Add("Down"); }
		public void InputLeft() { calls.Add("Left"); }
		public void InputRight() { calls.Add("Right"); }
		public void InputEnter() { calls.Add("Enter"); }
		public void InputBack() { calls.Add("Back"); }
	}

	[Fact]
	public void NavigationReachesTheLastReceiverOnceADirection()
	{
		Game game = Host.Start(false);
		Receiver first = new Receiver(), last = new Receiver();
		game.navigationInput.Add(first);
		game.navigationInput.Add(last);
		// Although first is added again after last, the asserts expect every call at last and none
		// at first.
		game.navigationInput.Add(first);
		// Submit and Use each give Enter, while Cancel and Escape each give Back, which accounts
		// for the first four expected calls.
		foreach (string key in new[] { "Submit", "Use", "Cancel", "Escape" })
			Host.Key(key);
		Input.SetAxis("Horizontal", 1f);
		// The axis is held for three frames but yields a single Right, one call per direction.
		Host.Frames(3);
		Input.SetAxis("Horizontal", 0f);
		Input.SetAxis("Vertical", -1f);
		Host.Frames(1);
		Input.SetAxis("Vertical", 0f);
		// One diagonal pad direction of (-1, 1) gives Left followed by Up.
		InControl.InputManager.ActiveDevice.SetDirection(new Vector2(-1f, 1f));
		Host.Frames(1);
		Assert.Equal(new[] { "Enter", "Enter", "Back", "Back", "Right", "Down", "Left", "Up" }, last.calls);
		Assert.Empty(first.calls);
	}

	[Fact]
	public void AClickWalksAroundTheObstacleWithTheCameraAndTheUsableUnderThePointerIsHighlighted()
	{
		Host.Start();
		Host.ClickOn(GameObject.Find("Crate"));
		Assert.Equal("Movement", Host.sounds.Last());
		// For 120 frames the loop checks that the hero never stands in the rock's box, x between
		// -3 and -1 with y below -0.5, on the way to (0.5, -3.5).
		Input.Click(0, Camera.main.WorldToScreenPoint(new Vector3(0.5f, -3.5f)));
		for (int i = 0; i < 120; i++)
		{
			Host.Frames(1);
			Vector3 hero = Host.Hero.transform.position;
			Assert.False(hero.x > -3f && hero.x < -1f && hero.y < -0.5f, "walked through the rock at " + hero);
		}
		Assert.True(Vector2.Distance(Host.Hero.transform.position, new Vector2(0.5f, -3.5f)) <= 0.5f);
		// The hero must end within 0.5 of the clicked point and the camera within 0.1 of the hero.
		Assert.True(Vector2.Distance(Camera.main.transform.position, Host.Hero.transform.position) < 0.1f);

		Host.PointAt(GameObject.Find("Well"));
		Assert.Equal(1f, Host.Highlight("Well"));
		Host.PointAt(GameObject.Find("Lamp"));
		// Pointing at the lamp raises its highlight alpha to 1 and drops the well's back to 0.
		Assert.Equal(new[] { 0f, 1f }, new[] { Host.Highlight("Well"), Host.Highlight("Lamp") });
	}

	[Fact]
	public void AClickedUsableIsUsedOnArrivalOrAtOnceInReach()
	{
		Game game = Host.Start();
		Host.ClickOn(GameObject.Find("Well"));
		// Five frames after the click the hero is still walking, so the state is still Running; by
		// frame 45 the well is in reach and used.
		Host.Frames(5);
		Assert.Equal(GameState.Running, game.state);
		Host.Frames(40);
		Assert.Equal(GameState.Sequence, game.state);
		// Skip(1) drops the first recorded sound, which was played before the well click.
		Assert.Equal(new[] { "Movement", "Use" }, Host.sounds.Skip(1));
		Host.Key("Submit");
		// The hero still stands by the well, so a click on it enters Sequence in the same frame.
		Host.ClickOn(GameObject.Find("Well"));
		Assert.Equal(GameState.Sequence, game.state);
	}

	[Fact]
	public void AUsedCharacterPlaysItsStoryOnScreenWithChoicesAndTheGameRunsAfter()
	{
		Game game = Host.Start();
		Host.ClickOn(GameObject.Find("Guard"));
		Host.Frames(120);
		Assert.Equal(GameState.Sequence, game.state);
		Host.Frames(10);
		Assert.True(Host.Drawn("Guard") && Host.Drawn("You have 5 gold."));
		// A click anywhere advances past the first text to the choice node, whose question and
		// options are drawn.
		Host.Click(100, 100);
		Host.Frames(1);
		Assert.True(Host.Drawn("Do you want the key to the door?") && Host.Drawn("No, thanks."));
		Host.ClickButton("Yes, please.");
		Assert.Equal(GameState.Running, game.state);
		Assert.True(game.inventory.HasItem("Key"));
	}

	[Fact]
	public void TheBagOpensEmptyWithAMessageAndASelectedItemIsWalkedToTheUsableThatTakesIt()
	{
		Game game = Host.Start();
		// (50, 550) in GUI coordinates is the bag button; a second click there closes it.
		Host.Click(50, 550);
		Assert.True(game.inventory.isOpen && Host.Drawn("Your bag is empty."));
		Host.Click(50, 550);
		Assert.False(game.inventory.isOpen);

		game.inventory.Add("Key");
		Host.Click(50, 550);
		Host.Frames(1);
		Assert.False(Host.Cursor("Key").enabled);
		// The item's cursor stays disabled until the item at (110, 550) is clicked and selected.
		Host.Click(110, 550);
		Assert.Equal("Key", game.inventory.selectedItem.name);
		Assert.True(Host.Cursor("Key").enabled);
		Host.ClickOn(GameObject.Find("Door"));
		// Clicking the door clears the selection at once, and the line that the key fits is drawn
		// only after the 200 frames of walking.
		Assert.Null(game.inventory.selectedItem);
		Host.Frames(200);
		Assert.True(Host.Drawn("The key fits."));
	}

	[Fact]
	public void TheGamepadMovesTheHeroUsesTheNearestUsableAndAppliesTheSelectedItem()
	{
		Game game = Host.Start();
		Host.Key("Inventory");
		Assert.True(game.inventory.isOpen);
		Host.Key("Inventory");
		Assert.False(game.inventory.isOpen);

		Input.SetAxis("Vertical", 1f);
		Host.Frames(40);
		Input.SetAxis("Vertical", 0f);
		// Holding Vertical for 40 frames and settling for 10 moves the hero above y = 2, where the
		// well is the highlighted usable.
		Host.Frames(10);
		Assert.True(Host.Hero.transform.position.y > 2f);
		Assert.Equal(1f, Host.Highlight("Well"));
		Host.Key("Use");
		Assert.Equal(GameState.Sequence, game.state);
		Host.Key("Use");

		game.inventory.Add("Key");
		Host.Hero.transform.position = new Vector3(8.5f, -4.5f);
		// The hero is placed by the door and two frames pass before the pad presses; Action2 opens
		// the bag with the key's cursor shown, and Action1 applies the key.
		Host.Frames(2);
		Host.Pad("Action2");
		Assert.True(Host.Cursor("Key").enabled);
		Host.Pad("Action1");
		Assert.False(game.inventory.isOpen);
		// The closed inventory no longer takes menu navigation.
		Input.SetAxis("Horizontal", 1f);
		Host.Frames(1);
		Input.SetAxis("Horizontal", 0f);
		Assert.Null(game.inventory.selectedItem);
		Assert.True(Host.Drawn("The key fits."));
	}

	[Fact]
	public void TheSchemeFollowsTheLastInputShowsTheCursorForTheMouseOnlyAndDropsAPendingUse()
	{
		Game game = Host.Start();
		// With a touch count of 1 the click counts as touch input and the cursor is hidden.
		Input.touchCount = 1;
		Host.Click(300, 300);
		Assert.Equal(InputScheme.Touch, game.inputController.inputScheme);
		Assert.False(Screen.showCursor);
		Host.ClickOn(GameObject.Find("Well"));
		Assert.Equal(InputScheme.Mouse, game.inputController.inputScheme);
		Assert.True(Screen.showCursor);
		Host.Frames(5);
		// The pad press during the walk to the well switches to GamepadOrKeyboard and drops the
		// pending use: 60 frames later the game is still Running and the hero is still below y =
		// 0.
		Host.Pad("Action1");
		Assert.Equal(InputScheme.GamepadOrKeyboard, game.inputController.inputScheme);
		Assert.False(Screen.showCursor);
		Host.Frames(60);
		Assert.Equal(GameState.Running, game.state);
		Assert.True(Host.Hero.transform.position.y < 0f);
	}

	[Fact]
	public void AnInvisibleActorJumpsToTheClickedSpot()
	{
		Host.Start();
		Application.LoadLevel("Dream");
		Host.Frames(1);
		Input.Click(0, Camera.main.WorldToScreenPoint(new Vector3(2f, 1f)));
		Host.Frames(1);
		// In Dream the hero is placed on the clicked spot after a single frame rather than walking
		// there.
		Assert.Equal(new Vector3(2f, 1f), Host.Hero.transform.position);
	}

	[Fact]
	public void AFocusObjectIsHighlightedWhileSomethingIsInItsTriggerAndUseRunsItsAction()
	{
		Host.Start();
		Host.Hero.transform.position = new Vector3(0.5f, 2.5f);
		// Ten frames let the lamp's trigger notice the hero before the highlight is read; after
		// moving away, the alpha is back to 0.
		Host.Frames(10);
		Assert.Equal(1f, Host.Highlight("Lamp"));
		Host.Key("Use");
		Assert.Equal("Lamp", Host.sounds.Last());
		Host.Hero.transform.position = new Vector3(-6.5f, -2.5f);
		Host.Frames(10);
		Assert.Equal(0f, Host.Highlight("Lamp"));
	}

	[Fact]
	public void APathStepsAroundBlockedCellsAndAnEnclosedGoalHasNone()
	{
		Engine.Reset();
		// A 5 by 5 grid. The wall, centred at (2.5, 2) and sized 1 by 4, blocks the cells of
		// column 2 from row 0 to row 3, leaving row 4 open.
		LevelGrid grid = new GameObject("Grid").AddComponent<LevelGrid>();
		grid.width = 5;
		grid.height = 5;
		GameObject wall = new GameObject("Wall");
		wall.transform.position = new Vector3(2.5f, 2f);
		wall.AddComponent<DynamicObstacle>().size = new Vector2(1f, 4f);
		List<Vector2> path = grid.FindPath(new Vector2(0.5f, 0.5f), new Vector2(4.5f, 0.5f));
		Vector2 previous = new Vector2(0.5f, 0.5f);
		foreach (Vector2 step in path)
		{
			Assert.True(grid.IsWalkable(step));
			// Each step must be walkable and exactly one cell from the last, so the path never
			// moves diagonally.
			Assert.Equal(1f, Vector2.Distance(previous, step), 3);
			previous = step;
		}
		// The path leaves out the start and includes the goal: 2 steps right, 4 up, 4 down and 2
		// right make 12. With the wall disabled it is 4 steps straight right.
		Assert.Equal(12, path.Count);
		// The goal (2.5, 1.5) lies in a blocked cell, so FindPath returns null.
		Assert.Null(grid.FindPath(new Vector2(0.5f, 0.5f), new Vector2(2.5f, 1.5f)));
		wall.GetComponent<DynamicObstacle>().DisableObstacle();
		Assert.Equal(4, grid.FindPath(new Vector2(0.5f, 0.5f), new Vector2(4.5f, 0.5f)).Count);
	}

	[Fact]
	public void UsablesSortNearestFirstAndTheNearestTakingTheItemIsFound()
	{
		Engine.Reset();
		UsableList list = new UsableList();
		// Usables at x = 5, 1 and 3, where the ones at 5 and 3 take the Key.
		Usable[] usables = new[] { 5f, 1f, 3f }.Select(x => {
			GameObject usableObject = new GameObject("U" + x);
			usableObject.transform.position = new Vector3(x, 0f);
			return usableObject.AddComponent<Usable>();
		}).ToArray();
		usables[0].itemName = usables[2].itemName = "Key";
		foreach (Usable usable in usables)
			list.Add(usable);
		list.SortByNearest(Vector2.zero);
		// Sorted from the origin the order is x = 1, 3, 5, so the nearest is at 1 and the nearest
		// taking Key is at 3; sorted from x = 6, the nearest taking Key is at 5.
		Assert.Same(usables[1], list.GetUsable());
		AdventureItem key = ScriptableObject.CreateInstance<AdventureItem>();
		key.name = "Key";
		Assert.Same(usables[2], list.GetUsableWithItem(key));
		list.SortByNearest(new Vector2(6f, 0f));
		Assert.Same(usables[0], list.GetUsableWithItem(key));
		key.name = "Coin";
		Assert.Null(list.GetUsableWithItem(key));
	}
}
